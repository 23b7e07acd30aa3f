using System.Collections.Generic;

/// <summary>
/// Everything a building is built from: its plan, its facade designs, bays and textures, and the
/// heights shared by all of its volumes.
/// </summary>
public class BuildrData
{
	public BuildrPlan plan = new BuildrPlan ();
	public List<BuildrFacadeDesign> facades = new List<BuildrFacadeDesign> ();
	public List<BuildrBay> bays = new List<BuildrBay> ();
	public List<BuildrTexture> textures = new List<BuildrTexture> ();

	public float floorHeight = 3f;
	public float foundationHeight = 0f;
	public bool drawUnderside = false;

	//set when the data cannot be built, e.g. a patterned facade with no bays
	public bool illegal = false;
}
