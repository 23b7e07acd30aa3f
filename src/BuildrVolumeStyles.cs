using System.Collections.Generic;

/// <summary>
/// The facade designs of a volume, as style units each bound to one facade.
/// </summary>
public class BuildrVolumeStyles
{
	public List<BuildrVolumeStylesUnit> styles = new List<BuildrVolumeStylesUnit> ();

	/// <summary>
	/// The style units of the facade that starts at plan point facadeID, in their order.
	/// </summary>
	public BuildrVolumeStylesUnit[] GetContentsByFacade (int facadeID)
	{
		return styles.FindAll (unit => unit.facadeID == facadeID).ToArray ();
	}
}
