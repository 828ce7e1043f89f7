/*
 * Plays every level in data order, checking each opens with its own id and reaches the ending
 * status, then clears the host.
 */
using UnityEngine;
using Xunit;

public class LevelDataTests {
	[Fact]
	public void EveryLevelPlaysToItsEnd() {
		string[] ids = Data.all["level"].Ids;
		for (int idx = 0; idx < ids.Length; idx++) {
			JobTests.Open(idx, idx);
			Assert.Equal(ids[idx], Level.Id);
			JobTests.StartPlay();
			JobTests.PlayToEnd();
			Assert.True(Status.now == StatusType.ending, "level " + ids[idx] + " is at " + Status.now);
		}
		Host.Clear();
	}
}
