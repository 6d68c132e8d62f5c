// Stand-in for Unity's LineUtility: written for this project from its callers; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class LineUtility
    {
        /// <summary>
        /// Ramer-Douglas-Peucker: keeps the end points and every point that lies farther than
        /// tolerance from the segment between the points kept around it.
        /// </summary>
        public static void Simplify(List<Vector2> points, float tolerance, List<Vector2> simplifiedPoints)
        {
            simplifiedPoints.Clear();
            int count = points.Count;
            if (count < 3)
            {
                simplifiedPoints.AddRange(points);
                return;
            }

            bool[] keep = new bool[count];
            keep[0] = keep[count - 1] = true;
            Stack<(int, int)> spans = new Stack<(int, int)>();
            spans.Push((0, count - 1));
            while (spans.Count > 0)
            {
                (int first, int last) = spans.Pop();
                int farthest = -1;
                float maxDistance = tolerance;
                for (int i = first + 1; i < last; i++)
                {
                    float distance = DistanceToSegment(points[i], points[first], points[last]);
                    if (distance > maxDistance)
                    {
                        maxDistance = distance;
                        farthest = i;
                    }
                }
                if (farthest < 0)
                    continue;
                keep[farthest] = true;
                spans.Push((first, farthest));
                spans.Push((farthest, last));
            }

            for (int i = 0; i < count; i++)
                if (keep[i])
                    simplifiedPoints.Add(points[i]);
        }

        private static float DistanceToSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            float dx = b.x - a.x, dy = b.y - a.y;
            float lengthSq = dx * dx + dy * dy;
            float t = lengthSq > 0f ? Math.Clamp(((p.x - a.x) * dx + (p.y - a.y) * dy) / lengthSq, 0f, 1f) : 0f;
            float ex = p.x - (a.x + t * dx), ey = p.y - (a.y + t * dy);
            return MathF.Sqrt(ex * ex + ey * ey);
        }
    }
}
