public enum EntityType
{
	Effect,
	Text
}

public enum TweenProperty
{
	position
}

public enum TweenStyle
{
	linear,
	in_out_cubic
}

public enum FAlign
{
	LEFT,
	CENTER,
	RIGHT,
	TOP,
	BOTTOM
}

/// <summary>
/// One glyph of a font descriptor, in texture pixels.
/// </summary>
public class FCharacter
{
	public int x;
	public int y;
	public int width;
	public int height;
	public int offsetX;
	public int offsetY;
	public int xAdvance;
}
