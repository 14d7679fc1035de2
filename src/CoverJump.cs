using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The path a cover jump takes: each node leads to the next, and the last has no nextNode.
/// </summary>
public class CoverJump : MonoBehaviour {

    public List<Node> Nodes = new List<Node>();

    [System.Serializable]
    public class Node {
        public Transform thisNode;
        public Transform nextNode;
    }
}
