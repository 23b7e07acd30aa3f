using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A mesh built up plane by plane, with one submesh of triangles for each material.
/// </summary>
public class DynamicMeshGenericMultiMaterialMesh
{
	public List<Vector3> vertices = new List<Vector3> ();
	public List<Vector2> uvs = new List<Vector2> ();

	//the triangles of each submesh, as indices into vertices
	public List<List<int>> subTriangles = new List<List<int>> ();

	/// <summary>
	/// Adds the quad p0 bottom left, p1 bottom right, p2 top left, p3 top right as seen from its
	/// front, wound clockwise so it faces its front, with UVs spanning uvMin to uvMax.
	/// </summary>
	public void AddPlane (Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, Vector2 uvMin, Vector2 uvMax, int subMesh)
	{
		Vector3[] planeVertices = new Vector3[]{p0, p1, p2, p3};
		Vector2[] planeUVs = new Vector2[]{uvMin, new Vector2 (uvMax.x, uvMin.y), new Vector2 (uvMin.x, uvMax.y), uvMax};
		AddData (planeVertices, planeUVs, new int[]{0, 2, 1, 1, 2, 3}, subMesh);
	}

	/// <summary>
	/// Appends the vertices and UVs, and the triangles into subMesh shifted past the vertices
	/// already here.
	/// </summary>
	public void AddData (Vector3[] newVertices, Vector2[] newUVs, int[] newTriangles, int subMesh)
	{
		while (subTriangles.Count <= subMesh) {
			subTriangles.Add (new List<int> ());
		}
		int indexOffset = vertices.Count;
		foreach (int index in newTriangles) {
			subTriangles [subMesh].Add (index + indexOffset);
		}
		vertices.AddRange (newVertices);
		uvs.AddRange (newUVs);
	}
}
