/// <summary>
/// One bay of a facade: an opening, or a plain wall, with the walls beside it. Widths and heights
/// are in world units; the depths are how far each part is set back from the facade line.
/// </summary>
public class BuildrBay
{
	public enum TextureNames
	{
		WallTexture,
		OpeningBackTexture,
		OpeningSideTexture,
		OpeningSillTexture,
		OpeningCeilingTexture,
		ColumnTexture,
		RowTexture,
		CrossTexture
	}

	public bool isOpening = true;

	public float openingWidth = 1.25f;
	public float openingHeight = 1.5f;
	public float minimumBayWidth = 0.5f;

	//share of the spare width left of the opening, and of the spare height below it
	public float openingWidthRatio = 0.5f;
	public float openingHeightRatio = 0.5f;

	public float openingDepth = 0.1f;
	public float columnDepth = 0f;
	public float rowDepth = 0f;
	public float crossDepth = 0f;

	//one index into BuildrData.textures and one flip for each of TextureNames
	public int[] textureValues = new int[8];
	public bool[] flipValues = new bool[8];

	public int GetTexture (TextureNames texture)
	{
		return textureValues [(int)texture];
	}

	public bool IsFlipped (TextureNames texture)
	{
		return flipValues [(int)texture];
	}
}
