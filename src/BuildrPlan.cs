using System;
using System.Collections.Generic;

/// <summary>
/// The ground plan: the points of every footprint and the volumes raised on them. Volumes that
/// stand side by side share the points of their common facade.
/// </summary>
public class BuildrPlan
{
	public List<BuildrPoint> points = new List<BuildrPoint> ();
	public List<BuildrVolume> volumes = new List<BuildrVolume> ();

	public int numberOfVolumes {
		get { return volumes.Count; }
	}

	/// <summary>
	/// The floor a facade of volume starts from: the floor count of the tallest other volume that
	/// shares both of the facade's points, as the facade is hidden behind it up to there, else 0.
	/// </summary>
	public int GetFacadeFloorHeight (int volume, int pointA, int pointB)
	{
		int floors = 0;
		for (int v = 0; v < volumes.Count; v++) {
			if (v != volume && volumes [v].points.Contains (pointA) && volumes [v].points.Contains (pointB)) {
				floors = Math.Max (floors, volumes [v].numberOfFloors);
			}
		}
		return floors;
	}

	/// <summary>
	/// Triangulates the footprint of volume by clipping ears, so a concave footprint works too.
	/// The indices are into the volume's own points and wind clockwise seen from above, so the
	/// triangles face up.
	/// </summary>
	public int[] GetTrianglesBySectorBase (int volume)
	{
		List<int> sector = volumes [volume].points;
		List<int> remaining = new List<int> ();
		float area = 0;
		for (int i = 0; i < sector.Count; i++) {
			remaining.Add (i);
			area += Turn (sector, 0, i, (i + 1) % sector.Count);
		}
		//+1 when the footprint runs anticlockwise seen from above
		float winding = Math.Sign (area);

		List<int> triangles = new List<int> ();
		bool clipped = true;
		while (remaining.Count > 2 && clipped) {
			clipped = false;
			for (int r = 0, c = remaining.Count; r < c && !clipped; r++) {
				int a = remaining [(r + c - 1) % c];
				int b = remaining [r];
				int n = remaining [(r + 1) % c];
				float turn = winding * Turn (sector, a, b, n);
				if (turn < 0) {
					//a reflex corner is never an ear
					continue;
				}
				clipped = true;
				foreach (int p in remaining) {
					if (winding * Turn (sector, a, b, p) > 0 && winding * Turn (sector, b, n, p) > 0 && winding * Turn (sector, n, a, p) > 0) {
						//another corner lies inside this triangle
						clipped = false;
						break;
					}
				}
				if (clipped) {
					if (turn > 0) {
						triangles.AddRange (winding > 0 ? new int[]{a, n, b} : new int[]{a, b, n});
					}
					remaining.RemoveAt (r);
				}
			}
		}
		return triangles.ToArray ();
	}

	//twice the signed area of the triangle a, b, c of the sector's points; positive anticlockwise
	private float Turn (List<int> sector, int a, int b, int c)
	{
		BuildrPoint pa = points [sector [a]], pb = points [sector [b]], pc = points [sector [c]];
		return (pb.x - pa.x) * (pc.z - pa.z) - (pb.z - pa.z) * (pc.x - pa.x);
	}
}
