/// <summary>
/// Level layout axis; NONE is -1, so HORIZONTAL is zero and the default.
/// </summary>
public enum LevelOrientation
{
	NONE = -1,
	HORIZONTAL,
	VERTICAL,
}
