/*
 * Holds the result of a graph line or ray test as public fields that the caller fills in.
 */
using UnityEngine;

namespace Pathfinding {
	/** Contains hit information from a graph raycast/linecast/whatever */
	public class GraphHitInfo {
		/** Start position of the ray/line */
		public Vector3 origin;

		/** First point where the ray/linecast hit, will be set to Vector3.zero if nothing was hit (unused) */
		public Vector3 point;

		/** Node which contained the edge which was hit (normally null, unused) */
		public Node node;

		/** Tangent at the hit position projected to world space. If the graph is flat, this tangent will be the same as the #tangent value. */
		public Vector3 tangentOrigin;

		/** Direction from the origin of the hit to the end of the ray/line on the plane of intersection defined by the graph partitioning */
		public Vector3 tangent;

		/** True if something was hit, false otherwise (unused) */
		public bool success = false;
		
		/** Distance to the point */
		public float distance {
			get {
				// This is computed on every read, so origin (0,0,0) and point (3,4,0) give 5; with
				// point left at zero it is just the length of origin.
				return (point-origin).magnitude;
			}
		}

		/** Initializes all variables */
		public GraphHitInfo () {}

		/** Sets the point value.
		 * Other variables are initialized to Vector3.zero, null or false.
		 */
		public GraphHitInfo (Vector3 point) {
			this.point = point;
		}
	}
}
