/// <summary>
/// Shows a Text for a set time and then removes it. SetText builds the Text under this GameObject
/// and may start an iTween drift over the same duration. Update counts elapsed frame time and, once
/// it reaches the duration, hides and deletes the text and destroys the object.
/// </summary>
public class TimedText : UnityEngine.MonoBehaviour 
{
	public enum MovementDirection
	{
		NONE,
		UP,
		DOWN,
		LEFT,
		RIGHT,
	}

	public Text m_text;
	private float m_timeToDisplay;
	private float m_timeElapsed;
	private bool m_showText;
	private MovementDirection m_direction;


	private TimedText()
	{
		m_text = null;
		m_timeToDisplay = 0;
		m_timeElapsed = 0;
		m_showText = false;
		m_direction = MovementDirection.NONE;
	}

	void Start() 
	{
	}
	
	void Update()
	{
		if (m_showText)
		{
			m_timeElapsed += UnityEngine.Time.deltaTime;

			// Ends on the first frame the elapsed time reaches the duration, so a duration of 0
			// removes the text on the next Update.
			if (m_timeElapsed >= m_timeToDisplay)
			{
				if (null != m_text)
				{
					m_text.Show(false);
					m_text.DeleteText();
				}

				m_timeToDisplay = 0;
				m_showText = false;
				UnityEngine.Object.Destroy(gameObject);
				UnityEngine.Object.Destroy(this);
			}
		}	
	}

	public void SetText(string text, FontName fontToUse, UnityEngine.Vector2 position, int depth, UnityEngine.Color color, float timeToDisplay, MovementDirection directionToMove, gtTextAlignment alignment)
	{
		m_text = new Text(text, fontToUse, position.x, position.y, depth, color, alignment);
		m_text.SetParent(gameObject);
		m_timeToDisplay = timeToDisplay;

		// Must follow the duration assignment, because the drift lasts m_timeToDisplay.
		SetMovement(directionToMove);

		m_showText = true;
	}

	public void SetMovement(MovementDirection directionToMove)
	{
		m_direction = directionToMove;
		// UP and DOWN add a 35-unit vertical move over the display time. LEFT, RIGHT and NONE
		// leave the object still.
		switch(m_direction)
		{
			case MovementDirection.UP:
			{
				iTween.MoveAdd(gameObject, new UnityEngine.Vector3(0, 35, 0), m_timeToDisplay);
			}
			break;

			case MovementDirection.DOWN:
			{
				iTween.MoveAdd(gameObject, new UnityEngine.Vector3(0, -35, 0), m_timeToDisplay);
			}
			break;
		}
	}
}
