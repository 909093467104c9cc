/*
 * Blends two rectangles field by field: t of 0.5 gives the rectangle halfway from a to b.
 */
using UnityEngine;

public static partial class Interpolation
{
	public static void Interpolate(out Rect dest, Rect a, Rect b, double t)
	{
		dest = new Rect(
			Mathf.Lerp(a.x, b.x, (float)t),
			Mathf.Lerp(a.y, b.y, (float)t),
			Mathf.Lerp(a.width, b.width, (float)t),
			Mathf.Lerp(a.height, b.height, (float)t));
	}
}
