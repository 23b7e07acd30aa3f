using System.Collections.Generic;

/// <summary>
/// One block of the building: a footprint raised numberOfFloors high. Facade f runs from
/// points[f] to the next point round the footprint.
/// </summary>
public class BuildrVolume
{
	//indices into BuildrPlan.points, in order round the footprint
	public List<int> points = new List<int> ();

	//one flag a facade
	public List<bool> renderFacade = new List<bool> ();

	public int numberOfFloors = 1;

	public BuildrVolumeStyles styles = new BuildrVolumeStyles ();
}
