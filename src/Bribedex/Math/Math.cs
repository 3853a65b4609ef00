/*
 * Linear interpolation for floats, Vector2 and Vector3 that does not clamp progress, so values
 * outside 0 to 1 extrapolate past the ends.
 */
using System;
using UnityEngine;

namespace Bribedex.Math
{
	public class Math
	{
	    /// <summary>
	    /// Example: start 0, end 10, progress 1.5 gives 15, and progress -0.5 gives -5.
	    /// </summary>
	    public static float UnclampedLerp(float start, float end, float progress)
	    {
	        return ((end - start) * progress + start);
	    }

	    public static Vector2 UnclampedLerp(Vector2 start, Vector2 end, float progress)
	    {
	        return ((end - start) * progress + start);
	    }

	    public static Vector3 UnclampedLerp(Vector3 start, Vector3 end, float progress)
	    {
	        return ((end - start) * progress + start);
	    }
	}
}
