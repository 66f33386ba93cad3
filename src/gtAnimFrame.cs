/* 
 To minimize the number of DrawCall, we usually just create a BIG texture(sprite) with a lot of frames on it.
 This class represents the CUT on that BIG sprite.
*/

public class gtAnimFrame
{
	public UnityEngine.Vector2 uvCoord;							// The left-top corner of the CUT
	public UnityEngine.Vector2 uvDim;							// The width/height of the CUT
	public UnityEngine.Vector2 offset;							// For those CUT that are smaller then others, to facilitate the animation playing.
																// Think about it! When an item is flying towards bottom and right, we should increase the X, Y value every frame.
																// But it will then conflict with the animation playing, because we will play the animation by change the X, Y also.
																// So a better solution is to still use SetPos() function by using item.X and item.Y, and use this offset value instead.
																// Although it makes things a bit complicated, but it makes things cleaner!
		
	// Initializer
	public gtAnimFrame( UnityEngine.Vector2 _uvCoord, UnityEngine.Vector2 _uvDim, UnityEngine.Vector2 _offset )
	{
		uvCoord		= _uvCoord;
		uvDim		= _uvDim;
		offset		= _offset;
	}
}
