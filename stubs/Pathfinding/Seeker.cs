// Stand-in for the pathfinding package (not the package itself): a breadth-first search over a
// grid of one-unit cells at the start's height, four neighbours a cell, where a step is blocked
// by a solid collider tagged Wall lying between the two cell centres.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    public class Path
    {
        public bool error;
        public List<Vector3> vectorPath = new List<Vector3>();
    }

    public class Seeker : MonoBehaviour
    {
        public int maxSearchedCells = 4096;

        static readonly Vector3[] steps = { Vector3.forward, Vector3.right, Vector3.back, Vector3.left };

        /// <summary>
        /// Searches at once and hands the callback the path: the exact start, the centres of the
        /// cells between, and the exact end; error when no route is found within the bound.
        /// </summary>
        public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
        {
            Path p = new Path();
            Vector3 first = Cell(start, start.y), last = Cell(end, start.y);
            var cameFrom = new Dictionary<Vector3, Vector3> { { first, first } };
            var open = new Queue<Vector3>();
            open.Enqueue(first);
            bool found = false;
            while (open.Count > 0 && cameFrom.Count < maxSearchedCells)
            {
                Vector3 cell = open.Dequeue();
                if (cell == last) { found = true; break; }
                foreach (Vector3 step in steps)
                {
                    Vector3 next = Cell(cell + step, start.y);
                    if (cameFrom.ContainsKey(next) || Blocked(cell, next)) continue;
                    cameFrom[next] = cell;
                    open.Enqueue(next);
                }
            }
            if (!found)
            {
                p.error = true;
            }
            else
            {
                var cells = new List<Vector3>();
                for (Vector3 c = cameFrom[last]; c != first; c = cameFrom[c]) cells.Insert(0, c);
                p.vectorPath.Add(start);
                p.vectorPath.AddRange(cells);
                p.vectorPath.Add(end);
            }
            callback?.Invoke(p);
            return p;
        }

        static Vector3 Cell(Vector3 v, float height) => new Vector3(Mathf.Round(v.x), height, Mathf.Round(v.z));

        static bool Blocked(Vector3 from, Vector3 to)
        {
            foreach (RaycastHit hit in Physics.RaycastAll(from, to - from, Vector3.Distance(from, to), -1))
                if (!hit.collider.isTrigger && hit.collider.CompareTag("Wall")) return true;
            return false;
        }
    }
}
