/*
 * Builds the scene view of a Graph. Config copies the graph's point type, line type and 3D flag
 * into static fields that other views read, such as View.SetTransparent reading is3D. It then
 * creates a root UnitView under this view and configures it from the graph's root unit. Change and
 * UpdateGraph act only once a prototype unit view has been picked up.
 */
using UnityEngine;

public class GraphView : View {
    public static PointType pointType;
    public static LineType lineType;
    public static bool is3D;
    public static UnitView candidatePrototypeUnitView = null;

    public UnitView rootUnitView;
    public UnitView prototypeUnitView;
    
    public void Config(Graph graph) {
        // Cleared first so the check below only sees a candidate set while rootUnitView.Config
        // runs; if none is set, prototypeUnitView keeps its earlier value.
        candidatePrototypeUnitView = null;
        pointType = graph.pointType;
        lineType = graph.lineType;
        is3D = graph.is3D;

        gameObject.name = "Graph";
        rootUnitView = new GameObject().AddComponent<UnitView>();
        rootUnitView.AddTo(this);
        rootUnitView.Config(graph.rootUnit);

        if (candidatePrototypeUnitView != null) {
            prototypeUnitView = candidatePrototypeUnitView;
        }
    }

    public bool Change() {
        if (prototypeUnitView != null) {
            return prototypeUnitView.ChangePrototype();
        } else return false;
    }

    public void UpdateGraph() {
        if (prototypeUnitView != null) {
            rootUnitView.UpdateUnit(prototypeUnitView.UpdatePrototype());
        }
    }

    public void UpdateAutoAnimations() {
        if (rootUnitView != null) {
            rootUnitView.UpdateAutoAnimations();
        }
    }
}
