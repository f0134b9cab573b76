/*
 * Tests on the XZ plane whether a point lies inside a polygon, ignoring Y, by counting the polygon
 * edges that cross a ray cast from the point toward +X.
 */
using UnityEngine;
using System.Collections.Generic;

public class GeometryLib
{
	/// <summary>
	/// XZ 평면에서 다각형 안에 있냐 확인
	/// </summary>
	public static bool IsInsidePolygon_2D(Vector3 point, List<Vector3> polygon)
	{
		if (polygon.Count < 3)
		{
			return false;
		}

		List<Vector3> normalized_polygon = new List<Vector3>();
		int colCnt = 0;

		for(int i = 0; i < polygon.Count; i++)
		{
			// Shifting each vertex by the point puts the ray on z = 0, starting at the origin.
			normalized_polygon.Add(polygon[i] - point);
		}

		for(int i = 0; i < normalized_polygon.Count; i++)
		{
			if((normalized_polygon[i].z == 0 && normalized_polygon[(i + 1) % normalized_polygon.Count].z != 0)
			   || (normalized_polygon[i].z * normalized_polygon[(i + 1) % normalized_polygon.Count].z < 0))
			{
				// This holds when the edge meets z = 0 at x ≥ 0. For a square around the point,
				// only its right edge counts, so the count is 1, which is odd and means inside.
				if(normalized_polygon[i].x >= (normalized_polygon[i].z * (normalized_polygon[(i + 1) % normalized_polygon.Count].x - normalized_polygon[i].x) / (normalized_polygon[(i + 1) % normalized_polygon.Count].z - normalized_polygon[i].z)))
				{
					colCnt++;
				}
			}
		}

		if(colCnt % 2 != 0)
		{
			return true;
		}
		return false;
	}
}
