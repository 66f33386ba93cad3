using UnityEngine;

/// <summary>
/// The game's screen: 960 by 640 units, seen by an orthographic camera half as high.
/// </summary>
public class SceneManager
{
	public const int GAME_WIDTH = 960;
	public const int GAME_HEIGHT = 640;
	public const int ORTHO_SIZE = 320;
}
