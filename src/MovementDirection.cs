/// <summary>
/// Movement directions; NONE is zero, then LEFT, RIGHT, UP, DOWN, and UNIDIRECTIONAL at 5.
/// </summary>
public enum MovementDirection
{
	NONE = 0,
	LEFT,
	RIGHT,
	UP,
	DOWN,
	UNIDIRECTIONAL
}
