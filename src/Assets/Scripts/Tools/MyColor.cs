/*
 * Defines the palette: named colors built from 0–255 channels, ColorSet bundles of background,
 * node, line and mover colors, and static current colors that ResetColor overwrites. ResetColor
 * uses black and white when Level.noColor is set. Otherwise it takes a set from the 3D or 2D list,
 * and the first 2D set is used while Level.firstColoredLevel holds.
 */
using UnityEngine;

public struct ColorSet {
    public Color bg;
    public Color bg2;
    public Color node;
    public Color line;
    public Color mover;
    public ColorSet(Color bg, Color bg2, Color node, Color line, Color mover) {
        this.bg = bg;
        this.bg2 = bg2;
        this.node = node;
        this.line = line;
        this.mover = mover;
    }
    /// <summary>
    /// Short form: bg2 repeats bg, line repeats node, and mover is MyColor.white.
    /// </summary>
    public ColorSet(Color bg, Color node) {
        this.bg = bg;
        this.bg2 = bg;
        this.node = node;
        this.line = node;
        this.mover = MyColor.white;
    }
    /// <summary>
    /// Same as the two-color form, but with a separate second background.
    /// </summary>
    public ColorSet(Color bg, Color bg2, Color node) {
        this.bg = bg;
        this.bg2 = bg2;
        this.node = node;
        this.line = node;
        this.mover = MyColor.white;
    }
}
public class MyColor {
    // 底色

    public static Color cyan = RGB(60, 150, 150);
    public static Color blue = RGB(60, 170, 235);
    public static Color orange = RGB(190, 135, 60);
    public static Color yellow = RGB(200, 180, 100);
    public static Color red = RGB(255, 80, 80);
    public static Color green = RGB(20, 210, 160);
    public static Color purple = RGB(190, 90, 160);
    public static Color pink = RGB(255, 160, 160);
    public static Color brown = RGB(180, 140, 100);

    public static Color gray = RGB(80, 80, 80);
    public static Color black = RGB(50, 50, 50);
    public static Color darkBlack = RGB(32, 32, 32);
    public static Color lightGray = RGB(225, 225, 225);
    public static Color white = RGB(245, 245, 245);


    /// <summary>
    /// Scales 0–255 channels to Unity's 0–1 range with alpha 1, so RGB(255, 80, 80) gives about (1,
    /// 0.31, 0.31).
    /// </summary>
    public static Color RGB(int r, int g, int b) {
        return new Color(r / 255f, g / 255f, b / 255f);
    }

    /// <summary>
    /// This set is also the last entry of colorSet2D, so a pick from the 2D list can come out black
    /// and white.
    /// </summary>
    public static ColorSet blackWhiteColorSet = new ColorSet(black, black, lightGray, lightGray, white);

    public static ColorSet[] colorSet2D = new ColorSet[] { 
        new ColorSet(RGB(40, 70, 95), RGB(240, 160, 75)),
        new ColorSet(RGB(88, 46, 136), RGB(174, 174, 40)),
        new ColorSet(RGB(170, 130, 0), RGB(30, 30, 30)),
        new ColorSet(RGB(40, 80, 60), lightGray),
        new ColorSet(RGB(180, 53, 74), lightGray),
        
        blackWhiteColorSet,
    };
    public static ColorSet[] colorSet3D = new ColorSet[] {
        new ColorSet(RGB(30, 30, 30), RGB(120, 120, 120), RGB(80, 160, 90)),
        new ColorSet(RGB(100, 125, 60), RGB(220, 220, 150), RGB(60, 100, 200)),
        new ColorSet(RGB(168, 192, 158), RGB(101, 152, 114), RGB(231, 75, 70)),
        new ColorSet(RGB(125, 55, 165), RGB(60, 30, 80), RGB(225, 225, 225)),
        
        new ColorSet(cyan, blue, orange, orange, white),
    };

    /// <summary>
    /// The current colors are black and white until ResetColor copies a set into them.
    /// </summary>
    public static Color bg = black;
    public static Color bg2 = black;
    public static Color node = white;
    public static Color line = white;
    public static Color mover = white;

    public static void ResetColor(bool is3D) {
        // Black and white is the fallback and is kept only when Level.noColor is true.
        var target = blackWhiteColorSet;
        if (!Level.noColor) {
            if (is3D) {
                target = ExpandArray.RandomGet(colorSet3D);
            } else {
                if (Level.firstColoredLevel) {
                    target = colorSet2D[0];
                } else {
                    target = ExpandArray.RandomGet(colorSet2D);
                }
            }
        }
        bg = target.bg;
        bg2 = target.bg2;
        node = target.node;
        line = target.line;
        mover = target.mover;
    }
}
