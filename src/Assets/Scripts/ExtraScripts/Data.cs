/*
 * When the class is first used, it reads every file listed in Data/allData into a dictionary keyed
 * by file name. A repeated name keeps the last file read.
 */
using System.Collections.Generic;

public class Data {
	public static Dictionary<string, FileContent> all = ReadBooks();

	static Dictionary<string, FileContent> ReadBooks(){
		Dictionary<string, FileContent> dict = new Dictionary<string, FileContent> ();

		Dictionary<string, string>[] allData = File.ReadFileToArray ("Data/allData");
		foreach (Dictionary<string, string> data in allData) {
			string fileName = data["fileName"] ?? string.Empty;
			
			dict [fileName] = File.ReadFileToFileContent ("Data/" + fileName);
		}

		return dict;
	}
}
