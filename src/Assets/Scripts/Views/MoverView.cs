/*
 * Declares a View subtype with no members of its own, so it behaves as a plain View.
 */
using UnityEngine;

public class MoverView : View {
}
