/*
 * Stand-in for the A* Pathfinding Project's Seeker: the ground here is open, so a path is the
 * straight segment from start to end, handed to the callback on the next frame as the real
 * Seeker does once its search is done.
 */
using System.Collections;
using Pathfinding;
using UnityEngine;

public class Seeker : MonoBehaviour {
	public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback) {
		Path p = new Path();
		p.vectorPath = new Vector3[] { start, end };
		StartCoroutine(ReturnPath(p, callback));
		return p;
	}

	private IEnumerator ReturnPath(Path p, OnPathDelegate callback) {
		yield return null;
		callback(p);
	}
}
