/*
 * Tracks level progress: idx is the current level, playedIdx is the highest level played, and
 * maxIdx is the last index in the "level" table. Indices maxIdx+1 and maxIdx+2 stand for random
 * and zen play. LoadLevelIdxInfo loads maxIdx first because LoadIdx clamps against it. Progress is
 * stored in PlayerPrefs by Save.
 */
using UnityEngine;

public class Level {

	public static string Id = string.Empty;

	public static int maxIdx;
	public static int oldMaxIdx;
	public static int playedIdx;
	public static int idx;

	/// <summary>
	/// BasicGameCompleted turns true once playedIdx reaches this value.
	/// </summary>
	public static int basicGameMaxIdx = 99;

	public static void LoadLevelIdxInfo() {
		maxIdx = LoadMaxIdx();
		oldMaxIdx = LoadOldMaxIdx();
		playedIdx = LoadPlayedIdx();
		idx = LoadIdx();
		// When the table has grown, an idx beyond the old end is pulled back to the first unplayed
		// level. For example, with old 29, new 39 and idx 31: playedIdx 20 gives idx 21, and
		// playedIdx 29 gives idx 30.
		CheckUpdate();
	}

	public static int LoadMaxIdx() {
		return Data.all["level"].Ids.Length - 1;
	}

	public static int LoadOldMaxIdx() {
		if(PlayerPrefs.HasKey("Level.oldMaxIdx")) {
			return PlayerPrefs.GetInt("Level.oldMaxIdx");
		} else {
			return 0;
		}
	}

	public static int LoadPlayedIdx() {
		if(PlayerPrefs.HasKey("Level.playedIdx")) {
			return PlayerPrefs.GetInt("Level.playedIdx");
		} else {
			// -1 means nothing has been played, which makes playedIdx + 1 = 0 the first playable
			// index.
			return -1;
		}
	}

	public static int LoadIdx() {
		int loadedIdx = 0;
		if(PlayerPrefs.HasKey("Level.idx")) {
			loadedIdx = PlayerPrefs.GetInt("Level.idx");
		}
		
		if(loadedIdx < 0) {
			loadedIdx = 0;
		}
		
		if(loadedIdx > maxIdx + 2) {
			loadedIdx = maxIdx + 2;
		}

		return loadedIdx;
	}

	public static void CheckUpdate() {
		if(maxIdx > oldMaxIdx) {
			if(idx > oldMaxIdx) {
				if(playedIdx < oldMaxIdx) {
					idx = playedIdx + 1;
				} else {
					idx = oldMaxIdx + 1;
				}
			}
			oldMaxIdx = maxIdx;
			Save();
		}
	}

	public static void Save() {
		PlayerPrefs.SetInt("Level.idx", idx);
		PlayerPrefs.SetInt("Level.playedIdx", playedIdx);
		PlayerPrefs.SetInt("Level.oldMaxIdx", oldMaxIdx);
		PlayerPrefs.Save();
	}

	#region Special Types of Level

	public static bool noColor {
		get {
			return idx <= 9;
		}
	}

	public static bool rotatableWhenFinished {
		get {
			return idx >= 20;
		}
	}

	public static bool firstColoredLevel {
		get {
			return idx == 10;
		}
	}

	public static bool hideDialog {
		get {
			return idx >= 4;
		}
	}

	public static bool isRandom {
		get {
			return IsRandom(idx);
		}
	}

	public static bool isZen {
		get {
			return IsZen(idx);
		}
	}

	#endregion

	public static void ChangeTo(int newIdx) {
		idx = newIdx;
		Save();
	}

	public static void UpdatePlayedIdx() {
		if(playedIdx < idx) {
			playedIdx = idx;
		}
		// The clamp keeps random and zen indices from counting as played levels.
		if(playedIdx > maxIdx) {
			playedIdx = maxIdx;
		}
		Save();
	}

	public static void ChangeBy(int amount) {
		ChangeTo(IdxOffsetBy(idx, amount));
	}

	/// <summary>
	/// Clamps the result to 0..maxIdx+2. Before completion, the result cannot pass playedIdx+1.
	/// </summary>
	public static int IdxOffsetBy(int curIdx, int amount) {
		int newIdx = curIdx + amount;

		if(newIdx < 0) {
			newIdx = 0;
		}
		if(newIdx > maxIdx + 2) {
			newIdx = maxIdx + 2;
		}

		if(BasicGameCompleted) {
			// After completion, a jump into the unplayed gap snaps forward to random play or back.
			// For example, with maxIdx 120 and playedIdx 100, moving up to 103 becomes 121, and
			// moving down from 121 to 120 becomes 102.
			if(newIdx > playedIdx + 2 && newIdx < maxIdx + 1) {
				if(amount > 0) {
					newIdx = maxIdx + 1;
				} else {
					newIdx = playedIdx + 2;
				}
			}
		} else {
			if(newIdx > playedIdx + 1) {
				newIdx = playedIdx + 1;
			}
		}

		return newIdx;
	}

    public static void LoadLevelId() {
    	string[] Ids = Data.all["level"].Ids;

		if(IsRandom(idx)) {
			Id = ExpandArray.RandomGet<string>(Ids);
		} else {
			Id = Ids[idx];
		}
	}
	
	public static bool IsRandom(int checkIdx) {
		return checkIdx == maxIdx + 1;
	}

	public static bool IsZen(int checkIdx) {
		return checkIdx == maxIdx + 2;
	}

	public static bool IsNotLastLevel(int checkIdx) {
		if(BasicGameCompleted) {
			return checkIdx < maxIdx + 2;
		} else {
			return checkIdx < playedIdx + 1;
		}
	}

	public static bool BasicGameCompleted {
		get {
			return playedIdx >= basicGameMaxIdx;
		}
	}

	public static bool IsNotPlayable(int checkIdx) {
		if(BasicGameCompleted) {
			return checkIdx > playedIdx + 1 && !(checkIdx > maxIdx);
		} else {
			return checkIdx > playedIdx + 1;
		}
	}
}
