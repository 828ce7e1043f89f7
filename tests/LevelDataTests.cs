using UnityEngine;
using Xunit;

public class LevelDataTests {
	[Fact]
	public void EveryLevelBuildsAGraphWithASteeredPath() {
		foreach (string id in Data.all["level"].Ids) {
			Host.Clear();
			Graph.now = Graph.Generate(id);
			GraphView view = new GameObject().AddComponent<GraphView>();
			view.Config(Graph.now);
			Assert.True(view.prototypeUnitView != null, "level " + id);
			int nodes = 0;
			foreach (Transform child in view.prototypeUnitView.transform) {
				if (child.GetComponent<NodeView>() != null) nodes++;
			}
			Assert.True(nodes >= 2, "level " + id);
		}
		Host.Clear();
	}
}
