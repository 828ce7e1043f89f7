/*
 * Parses comma-separated text assets from Resources into one dictionary per row, keyed by the
 * header names, and parses slash-separated vectors. ReadFileToFileContent builds on
 * ReadFileToArray to pair rows with their ids in file order, and the Print methods log either
 * shape. Exist lets a caller check for the asset first, because the readers use the loaded asset
 * without a null check.
 */
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ids keeps the row order while lineDict maps each id to its row; a repeated id shows up twice in
/// Ids, but only its last row stays in lineDict.
/// </summary>
public struct FileContent {
    public string[] Ids;
    public Dictionary<string, Dictionary<string, string>> lineDict;
    public FileContent(string[] Ids, Dictionary<string, Dictionary<string, string>> lineDict) {
        this.Ids = Ids;
        this.lineDict = lineDict;
    }
}
public class File {
    public static bool Exist(string fileName) {
        if (Resources.Load(fileName, typeof(TextAsset)) == null) { return false; }
        return true;
    }
    public static Dictionary<string, string>[] ReadFileToArray(string fileName) {
        var t = Resources.Load(fileName, typeof(TextAsset)) as TextAsset;
        // Trimming drops trailing newlines so no empty last row appears; rows are split on every
        // comma, so a value cannot itself contain one.
        var lines = t.text.Trim().Split('\n');
        var list = new List<Dictionary<string, string>>();
        var labels = lines[0].Split(',');

        // first line holds the column names
        if (lines.Length < 2) { return list.ToArray(); }

        for (var i = 1; i < lines.Length; i++) {
            if (lines[i].Trim() == string.Empty) { continue; }
            // Without an Id column the line number is the id, so the first data row gets "1"; with
            // one, header "Id,Name" and row "a,b" give {Name: b, Id: a}.
            var id = i.ToString();
            var values = lines[i].Split(',');
            var dict = new Dictionary<string, string>();
            for (var j = 0; j < values.Length; j++) {
                if (labels[j] == "Id") { id = values[j]; } else {
                    dict[labels[j]] = values[j];
                }
            }
            dict["Id"] = id;
            list.Add(dict);
        }
        return list.ToArray();
    }
    public static FileContent ReadFileToFileContent(string fileName) {
        var dictArray = ReadFileToArray(fileName);
        var ids = new List<string>();
        var lineDict = new Dictionary<string, Dictionary<string, string>>();
        for (var i = 0; i < dictArray.Length; i++) {
            var dict = dictArray[i];
            var id = i.ToString();
            if (dict.ContainsKey("Id")) { id = dict["Id"]; }
            lineDict[id] = dict;
            ids.Add(id);
        }
        return new FileContent(ids.ToArray(), lineDict);
    }
    public static void PrintFileArray(Dictionary<string, string>[] contents) {
        foreach (var content in contents) {
            foreach (var pair in content) {
                Debug.Log(pair.Key + ": " + pair.Value);
            }
        }
    }
    public static void PrintFileDict(Dictionary<string, Dictionary<string, string>> contentDict) {
        foreach (var pair in contentDict) {
            var id = pair.Key; var item = pair.Value;
            Debug.Log(id);
            foreach (var pair2 in item) { Debug.Log(pair2.Key + ": " + pair2.Value); }
        }
    }
    /// <summary>
    /// Splits on '/' and fills x, y, z in order with invariant-culture parsing, so "1.5/2" gives
    /// (1.5, 2, 0); extra parts are ignored and an empty or non-numeric part throws.
    /// </summary>
    public static Vector3 StringToVector3(string str) {
        var a = str.Split('/');
        float x = 0; float y = 0; float z = 0;
        if (a.Length >= 1) { x = float.Parse(a[0], CultureInfo.InvariantCulture); }
        if (a.Length >= 2) { y = float.Parse(a[1], CultureInfo.InvariantCulture); }
        if (a.Length >= 3) { z = float.Parse(a[2], CultureInfo.InvariantCulture); }
        return new Vector3(x, y, z);
    }
}
