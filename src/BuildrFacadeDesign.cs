using System.Collections.Generic;

/// <summary>
/// The design of a facade's floors: one simple bay repeated across it, or a pattern of bays
/// from BuildrData.bays.
/// </summary>
public class BuildrFacadeDesign
{
	public enum types
	{
		simple,
		patterned
	}

	//the parts of a design, in the order of BuildrBay.TextureNames
	public enum textureNames
	{
		wallTexture,
		openingBackTexture,
		openingSideTexture,
		openingSillTexture,
		openingCeilingTexture,
		columnTexture,
		rowTexture,
		crossTexture
	}

	public types type = types.simple;
	public bool hasWindows = true;

	//every design has its own simple bay; patterned designs use it for their textures
	public BuildrBay simpleBay = new BuildrBay ();

	//indices into BuildrData.bays, repeated across the facade
	public List<int> bayPattern = new List<int> ();

	public int GetTexture (textureNames texture)
	{
		return simpleBay.GetTexture ((BuildrBay.TextureNames)texture);
	}
}
