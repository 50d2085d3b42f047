/*
 * Small support types for route-finding: a progress value with text, a pair of tag bit masks, and
 * per-thread data that bundles an index, the AstarPath, node run data and a lock object.
 */
using System;
#pragma warning disable
using System.Threading;
using UnityEngine;

namespace Pathfinding
{
    ///Included for future proofing, not currently used
    public struct Progress
    {
        public float progress;
        public string description;

        public Progress(float p, string d)
        {
            this.progress = p;
            this.description = d;
        }
    }

    [System.Serializable]
    public class TagMask
    {
        public int tagsChange = 0;
        public int tagsSet = 0;

        public TagMask()
        {
        }

        public TagMask(int change, int set)
        {
            tagsChange = change;
            tagsSet = set;
        }

        public void SetValues(object boxedTagMask)
        {
            // This throws InvalidCastException if the argument is not a TagMask.
            TagMask o = (TagMask)boxedTagMask;
            this.tagsChange = o.tagsChange;
            this.tagsSet = o.tagsSet;
        }

        public override string ToString()
        {
            // Each mask is printed in base 2 on its own line, so masks 5 and 2 print as 101 and
            // 10.
            return string.Empty + Convert.ToString(tagsChange, 2) + "\n" + Convert.ToString(tagsSet, 2);
        }
    }

    /** Holds data for a thread.
     * \astarpro
     */
    public struct PathThreadInfo
    {
        public int threadIndex;
        public AstarPath astar;
        public NodeRunData runData;

        private object _lock;

        public PathThreadInfo(int index, AstarPath astar, NodeRunData runData)
        {
            threadIndex = index;
            this.astar = astar;
            this.runData = runData;
            // The lock is a reference, so copies of this struct share it; a default-constructed
            // value has a null lock.
            this._lock = new object();
        }

        public object Lock
        {
            get
            {
                return this._lock;
            }
        }
    }
}
