/*
 * Rectangle in atlas pixels with optional horizontal and vertical flips that tells a sprite which
 * image region to show; the four-value constructor leaves both flips off.
 */
using UnityEngine;


public struct FFrame
{
	public float x;
	public float y;
	public float width;
	public float height;
	public bool flipX;
	public bool flipY;

	public FFrame(float x, float y, float width, float height)
	{
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
		this.flipX = false;
		this.flipY = false;
	}

	public FFrame(float x, float y, float width, float height, bool flipX, bool flipY)
	{
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
		this.flipX = flipX;
		this.flipY = flipY;
	}
}
