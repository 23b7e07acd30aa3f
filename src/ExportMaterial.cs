/*
 * Groups a material with its name, file path and generated flag.
 */
using UnityEngine;

public struct ExportMaterial{
	public string name;
	public Material material;
	public string filepath;
	public bool generated;
}
