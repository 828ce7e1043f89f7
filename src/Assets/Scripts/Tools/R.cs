/*
 * Integer helpers over Unity's Random.Range, whose upper bound is excluded; Bingo(n) hits with
 * chance 1 in n and PM gives 1 or −1.
 */
using UnityEngine;

public class R {
    public static int Range(int a, int b) {
        return Random.Range(a, b);
    }
    public static int Range(int b) {
        return Range(0, b);
    }
    public static bool Bingo2() {
        return Bingo(2);
    }
    public static bool Bingo(int n) {
        return (Range(n) == 0);
    }
    public static int PM() {
        return Bingo2() ? 1 : -1;
    }
}
