/*
 * Holds the interface language, loaded from PlayerPrefs when the class initializes and written
 * back whenever it changes. Every interface text is a property that picks the Chinese or English
 * string from isChinese on each read. Because of that, text read after SetLanguage or
 * ChangeLanguage comes out in the new language without further calls. A second stored flag records
 * whether a language has been chosen.
 */
using UnityEngine;

public class Language {
    /// <summary>
    /// Both flags default to false when their key is absent, so a first launch is English and
    /// undetermined.
    /// </summary>
    public static bool isChinese = LoadIsChinese();
    public static bool determined = LoadDetermined();
    private static bool LoadIsChinese() {
        if (PlayerPrefs.HasKey("Language.isChinese")) {
            return PlayerPrefs.GetInt("Language.isChinese") == 1;
        } else {
            return false;
        }
    }
    public static void SetLanguage(bool toChinese) {
        isChinese = toChinese;
        // Stored as 1 or 0 because PlayerPrefs has no bool type; Save writes it at once instead of
        // waiting for the application to quit.
        PlayerPrefs.SetInt("Language.isChinese", isChinese ? 1 : 0);
        PlayerPrefs.Save();
    }
    public static void ChangeLanguage() {
        SetLanguage(!isChinese);
    }
    private static bool LoadDetermined() {
        if (PlayerPrefs.HasKey("Language.determined")) {
            return PlayerPrefs.GetInt("Language.determined") == 1;
        } else {
            return false;
        }
    }
    /// <summary>
    /// Only ever stores 1; nothing in this class clears the flag.
    /// </summary>
    public static void Determine() {
        PlayerPrefs.SetInt("Language.determined", 1);
        PlayerPrefs.Save();
    }
    public static string ChineseString = "简体中文";
    public static string EnglishString = "English";
    public static string Credits {
        get {
            return isChinese ?
            "版本：1.00      开发者：Elrera" :
            "Version 1.00      Developer: Elrera";
        }
    }
    public static string Start {
        get {
            return isChinese ?
            "点任意处开始" :
            "Tap anywhere to start";
        }
    }
    public static string RandomLevel {
        get {
            return isChinese ?
            "我暂时没有\n新想法了\n我们随机看看\n画过的东西吧\n后面还有一个特殊关\n可从暂停菜单选择" :
            "I don't have\nany new thoughts now.\nWe can randomly review\nwhat we've drawn.\nThere is one more special level.\nIt can be entered from pause menu.";
        }
    }
    public static string ZenLevel {
        get {
            return isChinese ?
            "我随意生成\n一些图形\n不知道会是\n什么样的\n随缘吧" :
            "I casually\ngenerate something.\nI don't know\nwhat will it look like.\nI call this zen.";
        }
    }
    public static string Win {
        get {
            return isChinese ?
            "完成了！\n谢谢！\n双击屏幕继续" :
            "We've done it!\nThank you!\nDouble tap to continue.";
        }
    }
    public static string Exit {
        get {
            return isChinese ?
            "退出" :
            "Exit";
        }
    }
    /// <summary>
    /// Restart and Sound return the same symbol in both languages.
    /// </summary>
    public static string Restart {
        get {
            return "↻";
        }
    }
    public static string Random {
        get {
            return isChinese ?
            "随机" :
            "Random";
        }
    }
    public static string Warning {
        get {
            return isChinese ?
            "玩的时候\n请注意休息\n并放松您的眼睛\n\n点击继续" :
            "Please take a break\nand relax your eyes\nafter playing for a while.\n\nTap to continue";
        }
    }
    public static string Zen {
        get {
            return isChinese ?
            "随缘" :
            "Zen";
        }
    }
    /// <summary>
    /// Names the language ChangeLanguage would switch to: "En" while Chinese is active, and the
    /// Chinese label otherwise.
    /// </summary>
    public static string AnotherLanguage {
        get {
            return isChinese ?
            "En" : "中文";
        }
    }
    public static string Sound {
        get {
            return "♬";
        }
    }
    public static string Resume {
        get {
            return isChinese ?
            "返回游戏" :
            "Resume";
        }
    }
}
