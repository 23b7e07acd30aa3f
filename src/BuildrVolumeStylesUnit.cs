/// <summary>
/// A run of floors of one facade that share a design.
/// </summary>
public class BuildrVolumeStylesUnit
{
	//index into BuildrData.facades
	public int styleID;

	//the plan point the facade starts at
	public int facadeID;

	public int floors;

	public BuildrVolumeStylesUnit (int styleID, int facadeID, int floors)
	{
		this.styleID = styleID;
		this.facadeID = facadeID;
		this.floors = floors;
	}
}
