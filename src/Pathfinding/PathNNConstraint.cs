/*
 * Narrows nearest-node searches: SetStart limits later matches to the start node's area, or turns
 * the area check off when there is no start node.
 */
namespace Pathfinding {
	/** Nearest node constraint to only allow nodes that are traversable with the specified settings and
	  * will also enfore constraints for start nodes if applied to them */
	public class PathNNConstraint : NNConstraint {
		public static PathNNConstraint Default {
			get {
				return new PathNNConstraint {constrainArea = true};
			}
		}

		public virtual void SetStart (Node node) {
			if ( node != null ) {
				area = node.area;
			} else {
				constrainArea = false;
			}
		}
	}
}
