// Stand-in for Unity's ad service (UnityEngine.Advertisements): not the service. It shows no ad; Show writes one line.
using System;

namespace UnityEngine.Advertisements {
	public static class Advertisement {
		static string gameId;

		public static void Initialize(string id, bool testMode) { gameId = id; }

		public static bool IsReady() { return gameId != null; }

		public static void Show() { Console.WriteLine("An ad was shown (" + gameId + ")"); }
	}
}
