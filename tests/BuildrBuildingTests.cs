using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BuildrBuildingTests
{
	const float floorHeight = 3f, foundationHeight = 0.5f, openingDepth = 0.2f;

	/// <summary>
	/// A plan of the given footprints, each run round so that Cross(edge, up) points into the
	/// building, with a wall (0), a glass (1) and a frame (2) texture.
	/// </summary>
	static BuildrData Plan (float[] xz, int[][] footprints, int[] floors)
	{
		BuildrData data = new BuildrData ();
		data.floorHeight = floorHeight;
		for (int t = 0; t < 3; t++) {
			data.textures.Add (new BuildrTexture ());
		}
		for (int p = 0; p < xz.Length; p += 2) {
			data.plan.points.Add (new BuildrPoint (xz [p], xz [p + 1]));
		}
		for (int v = 0; v < footprints.Length; v++) {
			BuildrVolume volume = new BuildrVolume ();
			volume.numberOfFloors = floors [v];
			volume.points.AddRange (footprints [v]);
			volume.renderFacade.AddRange (Array.ConvertAll (footprints [v], p => true));
			data.plan.volumes.Add (volume);
		}
		return data;
	}

	static BuildrBay Bay (float openingWidth)
	{
		BuildrBay bay = new BuildrBay ();
		bay.openingWidth = openingWidth;
		bay.minimumBayWidth = 1f;
		bay.openingDepth = openingDepth;
		bay.rowDepth = 0.5f;
		bay.crossDepth = 0.2f;
		for (int part = 1; part < 8; part++) {
			bay.textureValues [part] = part == (int)BuildrBay.TextureNames.OpeningBackTexture ? 1 : 2;
		}
		return bay;
	}

	static BuildrFacadeDesign Design (BuildrBay simpleBay, params int[] bayPattern)
	{
		BuildrFacadeDesign design = new BuildrFacadeDesign ();
		design.simpleBay = simpleBay;
		design.bayPattern.AddRange (bayPattern);
		design.type = bayPattern.Length > 0 ? BuildrFacadeDesign.types.patterned : BuildrFacadeDesign.types.simple;
		return design;
	}

	//every facade of every volume in one design, all its floors
	static void Style (BuildrData data, int design)
	{
		foreach (BuildrVolume volume in data.plan.volumes) {
			foreach (int point in volume.points) {
				volume.styles.styles.Add (new BuildrVolumeStylesUnit (design, point, volume.numberOfFloors));
			}
		}
	}

	static DynamicMeshGenericMultiMaterialMesh Build (BuildrData data)
	{
		DynamicMeshGenericMultiMaterialMesh mesh = new DynamicMeshGenericMultiMaterialMesh ();
		BuildrBuilding.Build (mesh, data);
		return mesh;
	}

	//the triangles of a submesh, as their corners' indices
	static List<int[]> Triangles (DynamicMeshGenericMultiMaterialMesh mesh, int subMesh)
	{
		List<int[]> triangles = new List<int[]> ();
		List<int> indices = mesh.subTriangles [subMesh];
		for (int i = 0; i < indices.Count; i += 3) {
			triangles.Add (new[]{indices [i], indices [i + 1], indices [i + 2]});
		}
		return triangles;
	}

	static float Distance (Vector3 a, Vector3 b, Vector3 p)
	{
		a.y = b.y = p.y = 0;
		Vector3 ab = b - a;
		float along = Math.Clamp (Vector3.Dot (p - a, ab) / Vector3.Dot (ab, ab), 0, 1);
		return Vector3.Distance (p, a + ab * along);
	}

	/// <summary>
	/// How far p stands from the nearest wall of the plan, seen from above; negative outside it.
	/// </summary>
	static float Inside (BuildrPlan plan, Vector3 p)
	{
		float nearest = float.MaxValue;
		bool inside = false;
		foreach (BuildrVolume volume in plan.volumes) {
			bool inVolume = false;
			for (int i = 0, c = volume.points.Count; i < c; i++) {
				Vector3 a = plan.points [volume.points [i]].vector3, b = plan.points [volume.points [(i + 1) % c]].vector3;
				nearest = Math.Min (nearest, Distance (a, b, p));
				if ((a.z > p.z) != (b.z > p.z) && p.x < a.x + (p.z - a.z) / (b.z - a.z) * (b.x - a.x)) {
					inVolume = !inVolume;
				}
			}
			inside |= inVolume;
		}
		return inside || nearest < 1e-4f ? nearest : -nearest;
	}

	static float Area (Vector3[] t)
	{
		return Vector3.Cross (t [1] - t [0], t [2] - t [0]).magnitude / 2;
	}

	[Fact]
	public void BuildsTwoVolumesWithRecessedOpeningsFoundationAndUnderside ()
	{
		//an L-shaped volume, 3 floors, with an acute corner at its first point, and beside it a
		//1 floor volume that shares the edge from point 1 to point 2
		float[] xz = {0, 0, 12, 0, 12, 4, 6, 4, 6, 10, 3, 10, 18, 0, 18, 4};
		BuildrData data = Plan (xz, new[]{new[]{0, 1, 2, 3, 4, 5}, new[]{1, 6, 7, 2}}, new[]{3, 1});
		data.foundationHeight = foundationHeight;
		data.drawUnderside = true;
		data.bays.Add (Bay (1.25f));
		data.bays.Add (Bay (0.75f));
		data.facades.Add (Design (Bay (1.25f), 0, 1));
		data.facades.Add (Design (Bay (1f)));
		//the first facade changes design above its ground floor
		data.plan.volumes [0].styles.styles.Add (new BuildrVolumeStylesUnit (0, 0, 2));
		data.plan.volumes [0].styles.styles.Add (new BuildrVolumeStylesUnit (1, 0, 1));
		for (int p = 1; p < 6; p++) {
			data.plan.volumes [0].styles.styles.Add (new BuildrVolumeStylesUnit (0, p, 3));
		}
		foreach (int p in data.plan.volumes [1].points) {
			data.plan.volumes [1].styles.styles.Add (new BuildrVolumeStylesUnit (1, p, 1));
		}

		DynamicMeshGenericMultiMaterialMesh mesh = Build (data);
		Assert.False (data.illegal);

		float top = 0, neighbourTop = 0, underside = 0, shared = float.MaxValue;
		for (int s = 0; s < 3; s++) {
			foreach (int[] corners in Triangles (mesh, s)) {
				Vector3[] triangle = Array.ConvertAll (corners, c => mesh.vertices [c]);
				Vector2[] uv = Array.ConvertAll (corners, c => mesh.uvs [c]);
				if (Array.TrueForAll (triangle, v => v.y == -foundationHeight)) {
					underside += Area (triangle);
					Assert.True (Vector3.Cross (triangle [1] - triangle [0], triangle [2] - triangle [0]).y < 0);
					continue;
				}
				//a texture spans no more than the plane it lies on, as its tiling is 1 a unit
				float longest = Math.Max (Vector3.Distance (triangle [0], triangle [1]), Math.Max (Vector3.Distance (triangle [1], triangle [2]), Vector3.Distance (triangle [2], triangle [0])));
				Assert.True (Math.Max (uv [0].x, Math.Max (uv [1].x, uv [2].x)) - Math.Min (uv [0].x, Math.Min (uv [1].x, uv [2].x)) < longest + 1e-3f, "stretched");
				Assert.True (Math.Max (uv [0].y, Math.Max (uv [1].y, uv [2].y)) - Math.Min (uv [0].y, Math.Min (uv [1].y, uv [2].y)) < longest + 1e-3f, "stretched");
				if (Array.TrueForAll (triangle, v => Math.Abs (v.x - 12) < 1e-4f)) {
					shared = Math.Min (shared, Math.Min (triangle [0].y, Math.Min (triangle [1].y, triangle [2].y)));
				}
				foreach (Vector3 v in triangle) {
					float depth = Inside (data.plan, v);
					Assert.True (depth > -1e-4f, "outside the plan");
					Assert.True (s != 0 || depth < 1e-4f, "wall off the facade");
					Assert.True (s != 1 || Math.Abs (depth - openingDepth) < 1e-4f, "glass not recessed");
					top = Math.Max (top, v.y);
					neighbourTop = v.x > 12.01f ? Math.Max (neighbourTop, v.y) : neighbourTop;
				}
			}
		}
		Assert.Equal (3 * floorHeight, top, 4);
		Assert.Equal (floorHeight, neighbourTop, 4);
		//the taller volume's shared facade starts on the neighbour, its foundation strip below that
		Assert.Equal (floorHeight - foundationHeight, shared, 4);
		//the L (12 x 4 + 6 x 6 less the slant's 3 x 10 / 2) and the 6 x 4 block
		Assert.Equal (48 + 36 - 15 + 24, underside, 3);
	}

	[Fact]
	public void AcuteCornersKeepEveryVertexInsideTheFootprint ()
	{
		//a triangle, its lower floor a plain wall and its upper floor windowed
		BuildrData data = Plan (new float[]{20, 0, 30, 0, 25, 4}, new[]{new[]{0, 1, 2}}, new[]{2});
		data.foundationHeight = 1;
		data.facades.Add (Design (Bay (1f)));
		data.facades.Add (Design (Bay (1f)));
		data.facades [0].hasWindows = false;
		data.facades [1].simpleBay.minimumBayWidth = 3;
		for (int p = 0; p < 3; p++) {
			//the last unit is the lowest floor
			data.plan.volumes [0].styles.styles.Add (new BuildrVolumeStylesUnit (1, p, 1));
			data.plan.volumes [0].styles.styles.Add (new BuildrVolumeStylesUnit (0, p, 1));
		}
		DynamicMeshGenericMultiMaterialMesh mesh = Build (data);
		Assert.NotEmpty (mesh.vertices);
		foreach (Vector3 v in mesh.vertices) {
			Assert.True (Inside (data.plan, v) > -1e-4f, "outside the footprint");
		}
	}

	[Fact]
	public void BayAfterAnOpeningTakesUpTheTextureWhereTheOpeningLeftOff ()
	{
		//an opening bay and then a plain wall, each 2.5 wide, on the one facade drawn
		BuildrData data = Plan (new float[]{0, 0, 5, 0, 5, 4, 0, 4}, new[]{new[]{0, 1, 2, 3}}, new[]{1});
		data.bays.Add (Bay (1f));
		data.bays.Add (Bay (1f));
		data.bays [1].isOpening = false;
		data.facades.Add (Design (Bay (1f), 0, 1));
		Style (data, 0);
		for (int f = 1; f < 4; f++) {
			data.plan.volumes [0].renderFacade [f] = false;
		}
		DynamicMeshGenericMultiMaterialMesh mesh = Build (data);
		int wall = 0;
		foreach (int[] corners in Triangles (mesh, 0)) {
			if (Array.TrueForAll (corners, c => mesh.vertices [c].x > 2.5f - 1e-4f && Math.Abs (mesh.vertices [c].z) < 1e-4f)) {
				foreach (int c in corners) {
					Assert.Equal (mesh.vertices [c].x, mesh.uvs [c].x, 4);
				}
				wall++;
			}
		}
		Assert.Equal (2, wall);
	}

	static readonly float[] square = {0, 0, 4, 0, 4, 4, 0, 4};

	[Fact]
	public void EmptyBayPatternMarksTheDataIllegalAndStops ()
	{
		BuildrData data = Plan (square, new[]{new[]{0, 1, 2, 3}}, new[]{1});
		data.drawUnderside = true;
		data.bays.Add (Bay (1f));
		data.facades.Add (Design (Bay (1f)));
		data.facades.Add (Design (Bay (1f)));
		data.facades [1].type = BuildrFacadeDesign.types.patterned;
		Style (data, 1);
		DynamicMeshGenericMultiMaterialMesh mesh = Build (data);
		Assert.True (data.illegal);
		Assert.Empty (mesh.vertices);
	}

	[Fact]
	public void BayWiderThanTheFacadeGivesAPlainWall ()
	{
		BuildrData data = Plan (square, new[]{new[]{0, 1, 2, 3}}, new[]{1});
		data.bays.Add (Bay (4.5f));
		//a simple bay and its wall beside it, and a patterned one, are wider than the facade
		data.facades.Add (Design (Bay (3.5f)));
		data.facades.Add (Design (Bay (1f), 0));
		BuildrVolume volume = data.plan.volumes [0];
		for (int p = 0; p < 4; p++) {
			volume.styles.styles.Add (new BuildrVolumeStylesUnit (p / 2, p, 1));
		}
		DynamicMeshGenericMultiMaterialMesh mesh = Build (data);
		Assert.Equal (16, mesh.vertices.Count);
		Assert.Single (mesh.subTriangles);
		for (int p = 0; p < 4; p++) {
			Vector3 start = data.plan.points [p].vector3, end = data.plan.points [(p + 1) % 4].vector3;
			Vector3 up = Vector3.up * floorHeight;
			Assert.Equal (new[]{start, end, start + up, end + up}, mesh.vertices.GetRange (p * 4, 4));
		}
	}

	[Fact]
	public void PatternedTexturesSnapToWholeUnits ()
	{
		BuildrData data = Plan (new float[]{0, 0, 4.3f, 0, 4.3f, 3.1f, 0, 3.1f}, new[]{new[]{0, 1, 2, 3}}, new[]{1});
		data.floorHeight = 2.7f;
		foreach (BuildrTexture texture in data.textures) {
			texture.patterned = true;
			texture.tileUnitUV = new Vector2 (0.5f, 0.5f);
		}
		BuildrBay bay = Bay (1.25f);
		bay.openingHeight = 1.3f;
		data.facades.Add (Design (bay));
		Style (data, 0);
		DynamicMeshGenericMultiMaterialMesh mesh = Build (data);
		foreach (Vector2 uv in mesh.uvs) {
			Assert.Equal (0, uv.x % 0.5f, 4);
			Assert.Equal (0, uv.y % 0.5f, 4);
		}
		//the openings are raised to whole units too
		List<int> glass = mesh.subTriangles [1];
		Assert.NotEmpty (glass);
		for (int i = 0; i < glass.Count; i += 6) {
			Assert.Equal (1.5f, mesh.vertices [glass [i + 1]].y - mesh.vertices [glass [i]].y, 4);
		}
	}
}
