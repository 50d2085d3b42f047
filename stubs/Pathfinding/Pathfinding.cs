/*
 * Stand-in for the A* Pathfinding Project's data types that the game's Pathfinding files and
 * PathWalker name: the path result, its callback, graph nodes with their area, the nearest-node
 * constraint, per-thread run data and the AstarPath scene object.
 */
using UnityEngine;

public class AstarPath : MonoBehaviour {
}

namespace Pathfinding {
	public delegate void OnPathDelegate(Path p);

	public class Path {
		public bool error;
		public Vector3[] vectorPath;
	}

	public class Node {
		public int area;
	}

	public class NodeRunData {
	}

	public class NNConstraint {
		public int area;
		public bool constrainArea;
	}
}
