using UnityEngine;

/// <summary>
/// How a texture maps onto the building. A tiled texture repeats once per textureUnitSize of
/// world space; a patterned one also snaps to whole tileUnitUV steps. Any other texture is
/// stretched tiledX by tiledY times over each plane.
/// </summary>
public class BuildrTexture
{
	public bool tiled = true;
	public bool patterned = false;
	public Vector2 textureUnitSize = Vector2.one;
	public Vector2 tileUnitUV = Vector2.one;
	public float tiledX = 1f;
	public float tiledY = 1f;
}
