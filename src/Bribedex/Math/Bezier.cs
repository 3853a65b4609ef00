using UnityEngine;

namespace Bribedex.Math
{
	public static class Bezier
	{
	    /// <summary>
	    /// Point at t (0..1) on the cubic curve from p0 to p3 with control points p1 and p2; t 0
	    /// gives p0 and t 1 gives p3.
	    /// </summary>
	    public static Vector3 CubicBezier(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	    {
	        float u = 1f - t;
	        float uu = u * u;
	        float tt = t * t;
	        return (uu * u) * p0 + (3f * uu * t) * p1 + (3f * u * tt) * p2 + (tt * t) * p3;
	    }
	}
}
