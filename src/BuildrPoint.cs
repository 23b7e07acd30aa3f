using UnityEngine;

/// <summary>
/// A ground point of the plan, on the x and z axes.
/// </summary>
public class BuildrPoint
{
	public float x;
	public float z;

	public BuildrPoint (float x, float z)
	{
		this.x = x;
		this.z = z;
	}

	//the point in world space, at height 0
	public Vector3 vector3 {
		get { return new Vector3 (x, 0, z); }
	}
}
