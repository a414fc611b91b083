/*
 * Static helpers that draw a polygonal circle or an arrow with gizmo lines.
 */
using UnityEngine;

namespace PigeonCoopToolkit.Utillities
{
	/// <summary>
	/// Class for drawing circles and arrows as gizmos on-screen.
	/// </summary>
	public static class GizmosExtra
	{
		public static void GizmosDrawCircle(Vector3 position, Vector3 up, float size, int divisions)
		{
			// The first point is up*size rotated 90° about X; each step turns it by 360/divisions
			// about up, so 4 divisions draw a square.
			Vector3 upOffsetVector = Quaternion.Euler(90, 0, 0) * (up * size);
			for (int i = 0; i < divisions; ++i)
			{
				var newOffset = Quaternion.AngleAxis(360f/divisions, up) * upOffsetVector;
				Gizmos.DrawLine(position + upOffsetVector, position + newOffset);

				upOffsetVector = newOffset;
			}
		}

		public static void GizmosDrawArrow(Vector3 from, Vector3 to, float arrowSize)
		{
			Gizmos.DrawLine(from, to);
			Vector3 direction = (to - from);
			direction = direction.normalized * arrowSize;
			// Both head strokes point back from the tip, turned ±45° about Z, so the head always
			// lies in the XY plane.
			Gizmos.DrawLine(to,to - Quaternion.Euler(0, 0, 45) * direction);
			Gizmos.DrawLine(to, to - Quaternion.Euler(0, 0, -45) * direction);
		}
	}
}
