/*
 * Stores a node's type and arc center, copied from a Node by Config.
 */
using UnityEngine;

public class NodeView : View {

    public NodeType type;
    public Vector3 arcCenter = Vector3.zero;

    public void Config(Node node) {
        type = node.type;
        arcCenter = node.arcCenter;
    }
}
