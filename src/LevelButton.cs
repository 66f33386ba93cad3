/// <summary>
/// A touch button drawn from a normal and a pressed sprite plus bitmap-font text, all parented
/// under one GameObject, that the caller polls once per frame through Update. Update reads the
/// first touch, converts it to world space through the main camera, tests it against a rect centred
/// on the button, and swaps the visible sprite through SetState, which redraws only when the state
/// changes. A plain button reports a click when the finger lifts while the button shows PRESSED and
/// the last touch was inside. A toggle button reports a click when a touch that landed inside is
/// released. HIDDEN makes Update return false until the button is shown again.
/// </summary>
public class LevelButton
{
	/// <summary>
	/// The components are 0–255 values divided by 255 to fit Unity's 0–1 colour range. Alpha
	/// defaults to 1.
	/// </summary>
	public static UnityEngine.Color BUTTON_COLOR = new UnityEngine.Color(113/255f, 225/255f, 225/255f);

	/// <summary>
	/// Zero sets this to NONE, so the constructor's SetState(NORMAL) always counts as a change and
	/// draws the normal sprite.
	/// </summary>
	private LevelButton.ButtonState m_state;
	private UnityEngine.Vector2 m_position;
	private gtSprite m_sprNormal;
	private gtSprite m_sprPressed;
	/// <summary>
	/// World-space rect sized from the normal sprite. HitTest compares camera-converted touches
	/// against it.
	/// </summary>
	private UnityEngine.Rect m_boundingRect;

	private string m_text;
	private System.Collections.Generic.List<gtSprite> m_textSprites;
	private UnityEngine.GameObject m_textGO;
	/// <summary>
	/// Added to m_position every time the text object is placed or rotated.
	/// </summary>
	private UnityEngine.Vector2 m_textOffsetPos;
	private FontName m_font;
	private UnityEngine.Color m_fontColor;

	private SfxFile m_sfxToggleFile = SfxFile.BUTTON_TOGGLE;
	private SfxFile m_sfxClickFile = SfxFile.BUTTON_STONE_CLICK;
	/// <summary>
	/// Set on frames that see a touch. It is also cleared by the 0.14 s timeout in Update, by
	/// swipes and by SetHidden with resetValues.
	/// </summary>
	private bool m_stillPressed;
	/// <summary>
	/// Screen position of the latest touch, reused on touch-free frames so that the release is
	/// hit-tested where the finger was last seen.
	/// </summary>
	private UnityEngine.Vector2 m_lastTouchPos;
	private bool m_toggleButton;
	private bool m_toggleState;
	/// <summary>
	/// Toggle-mode latch: set when a touch lands inside, consumed on release, cleared if the touch
	/// is outside.
	/// </summary>
	private bool m_touchedInButton;
	/// <summary>
	/// Stamped with timeSinceLevelLoad on every non-hidden Update and used to detect a gap between
	/// calls.
	/// </summary>
	private float m_EnteredTime;
	private bool m_isSwipe;

	private UnityEngine.GameObject m_buttonGO;

	public enum ButtonState
	{
		NONE,
		NORMAL,
		PRESSED,
		HIDDEN
	}

	public LevelButton(string text, string imageFile, SpriteSheet sheet, float x, float y, FontName font, UnityEngine.Color color)
	{
		// Runs first so that m_state is NONE and the text list is null before SetText and SetState
		// rely on them.
		Zero();
		
		m_buttonGO = new UnityEngine.GameObject("Button - " + text);

		m_text = text;
		m_font = font;
		m_fontColor = color;

		if (imageFile.CompareTo(string.Empty) != 0)
		{
			// Sprite ids are the image name plus a suffix. For example, "play" loads "play_normal"
			// and "play_pressed" from the given sheet.
			string normalSpriteId = imageFile + "_normal";
			string pressedSpriteId = imageFile + "_pressed";
			m_sprNormal = gtSpriteManager.AddSprite((int)sheet, normalSpriteId, 80);
			m_sprPressed = gtSpriteManager.AddSprite((int)sheet, pressedSpriteId, 80);
			m_sprNormal.gameObject.transform.parent = m_buttonGO.transform;
			m_sprPressed.gameObject.transform.parent = m_buttonGO.transform;
			m_sprPressed.gameObject.transform.parent = m_buttonGO.transform;
		}

		// SetPosition must come before SetText so the text is built at m_position. SetState comes
		// last so the NONE→NORMAL change hides the pressed sprite and shows the normal one.
		SetPosition(x, y);
		SetText();
		SetState(ButtonState.NORMAL);
	}

	private void Zero()
	{
		m_state = ButtonState.NONE;
		m_position = UnityEngine.Vector2.zero;
		m_boundingRect = new UnityEngine.Rect(0, 0, 0, 0);

		m_text = string.Empty;
		m_textSprites = null;
		m_textOffsetPos = UnityEngine.Vector2.zero;
		m_font = FontName.BUTTON_FONT;
		m_fontColor = UnityEngine.Color.black;
		m_stillPressed = false;
		m_lastTouchPos = UnityEngine.Vector2.zero;
		m_EnteredTime = 0;
		m_isSwipe = false;
	}

	/// <summary>
	/// Destroys the two state sprites and every text glyph. The button and text GameObjects
	/// themselves are not destroyed here.
	/// </summary>
	public void ReleaseAll()
	{
		if (null != m_sprNormal)
		{
			UnityEngine.Object.Destroy(m_sprNormal.gameObject);
		}

		if (null != m_sprPressed)
		{
			UnityEngine.Object.Destroy(m_sprPressed.gameObject);
		}

		ReleaseTextSprites();	
	}


	private void ReleaseTextSprites()
	{
		if (null != m_textSprites)
		{
			foreach (gtSprite sprite in m_textSprites)
			{
				UnityEngine.Object.Destroy(sprite.gameObject);
			}
		}
	}

	/// <summary>
	/// A swipe drops any press at once and restores the normal image. The flag stays set, so the
	/// next Update repeats the reset and then clears it.
	/// </summary>
	public void SetSwipe(bool isSwipe)
	{
		if (isSwipe)
		{
			m_stillPressed = false;
			SetState(ButtonState.NORMAL);
		}
		
		m_isSwipe = isSwipe;
	}

	private void SetPosition(float x, float y)
	{
		m_position.x = x;
		m_position.y = y;

		if (null != m_sprNormal)
		{
			m_sprNormal.SetPos(x, y);
		}

		if (null != m_sprPressed)
		{
			m_sprPressed.SetPos(x, y);
		}

		// Both sprites sit on the same point, and the hit rect is recentred there.
		UpdateBoundingRect(x, y);
	}

	public UnityEngine.Vector3 GetPosition()
	{
		return (UnityEngine.Vector3)m_position;
	}

	/// <summary>
	/// Unlike GetPosition, which returns the layout point given at construction, this returns the
	/// parent object's transform position, which SetButtonPosition moves.
	/// </summary>
	public UnityEngine.Vector3 GetButtonPosition()
	{
		return m_buttonGO.transform.position;
	}

	public void SetButtonPosition(float x, float y)
	{
		m_buttonGO.transform.position = new UnityEngine.Vector3(x, y, 0);
		// The sprites are children of m_buttonGO, so they move with it. The rect is recentred at
		// the layout point plus this offset. For example, a button built at (100, 50) and moved to
		// (20, 0) is hit-tested around (120, 50).
		UpdateBoundingRect(m_position.x+x, m_position.y+y);
	}
	
	private void SetState(ButtonState state)
	{
		// HideAllImages(false) leaves the text visible while the sprite image is switched.
		if (m_state != state)
		{
			m_state = state;
			HideAllImages(false);
			ShowCurrentStateImage();
		}
	}

	private void SetText()
	{
		if (null == m_textSprites)
		{
			m_textSprites = new System.Collections.Generic.List<gtSprite>();
		}
		
		// An empty string builds no text object or glyphs.
		if (m_text.CompareTo(string.Empty) != 0)
		{
			m_textGO = new UnityEngine.GameObject("Button TEXT - " + m_text);
			m_textGO.transform.localPosition = m_position + m_textOffsetPos;
			gtBitmapFontManager.AddTextX(m_textGO, SpriteSheet.HIGH_QUALITY_ALPHA, m_font, m_text, (int)m_position.x, (int)m_position.y, 81, gtTextAlignment.Center, m_textSprites, m_fontColor);

			// The parent is moved to the origin while parenting so the text's local position
			// equals the world position it was built at. Restoring temp then carries the text
			// along with the sprites, even after SetButtonPosition.
			UnityEngine.Vector3 temp = m_buttonGO.transform.localPosition;
			m_buttonGO.transform.position = UnityEngine.Vector3.zero;

			m_textGO.gameObject.transform.parent = m_buttonGO.transform;

			m_buttonGO.transform.position = temp;
		}
	}

	/// <summary>
	/// The rect is the normal sprite's size centred on (x, y). For example, a 100×40 sprite at
	/// (200, 300) covers x 150–250 and y 280–320.
	/// </summary>
	private void UpdateBoundingRect(float x, float y)
	{
		m_boundingRect.xMin = x - (m_sprNormal.width * 0.5f);
		m_boundingRect.xMax = x + (m_sprNormal.width * 0.5f);
		m_boundingRect.yMin = y - (m_sprNormal.height * 0.5f);
		m_boundingRect.yMax = y + (m_sprNormal.height * 0.5f);
	}

	/// <summary>
	/// Destroys the old glyphs and text object, then rebuilds them at position plus offset. New
	/// glyphs take m_fontColor, dropping any tint set earlier by SetColor.
	/// </summary>
	public void UpdateText(string text)
	{
		ReleaseTextSprites();
		UnityEngine.Object.Destroy(m_textGO);
		m_textSprites = null;
		
		m_text = text;
		SetText();
	}

	public void SetTextOffset(float x, float y)
	{
		m_textOffsetPos.x = x;
		m_textOffsetPos.y = y;

		if (null != m_textGO)
		{
			m_textGO.transform.localPosition = m_position + m_textOffsetPos;
		}
	}

	public void SetRotation(float angleToRotate)
	{
		SetSpriteRotation(angleToRotate);
		SetTextRotation(angleToRotate);
	}

	public void SetTextRotation(float angleToRotate)
	{
		if (null != m_textGO)
		{
			m_textGO.transform.localPosition = UnityEngine.Vector2.zero;
			// The angle is set absolutely about z, so repeated calls replace it rather than add to
			// it. The object ends up at position plus offset.
			m_textGO.transform.localRotation = UnityEngine.Quaternion.Euler(0, 0, angleToRotate);
			m_textGO.transform.localPosition = m_position + m_textOffsetPos;
		}
	}

	public void SetSpriteRotation(float angleToRotate)
	{
		if (null != m_sprNormal)
		{
			m_sprNormal.SetRotation(angleToRotate);
		}
	
		if (null != m_sprPressed)
		{
			m_sprPressed.SetRotation(angleToRotate);
		}
	}

	public void SetHidden(bool hideButton)
	{
		SetHidden(hideButton, false);
	}

	/// <summary>
	/// Writes m_state directly instead of calling SetState, so the images are always re-hidden and
	/// redrawn. Showing always returns to NORMAL, dropping a pressed or toggled look. Text glyphs
	/// are hidden on hide and made visible again on show.
	/// </summary>
	public void SetHidden(bool hideButton, bool resetValues)
	{
		if (hideButton)
		{
			m_state = ButtonState.HIDDEN;
		}
		else
		{
			m_state = ButtonState.NORMAL;
		}

		HideAllImages(true);
		if (!hideButton)
		{
			ShowCurrentStateImage();
			if (null != m_textSprites)
			{
				foreach (gtSprite sprite in m_textSprites)
				{
					sprite.hidden = false;
				}
			}
		}

		if (resetValues)
		{
			m_stillPressed = false;
			m_lastTouchPos = UnityEngine.Vector2.zero;
		}
	}

	private void ShowCurrentStateImage()
	{
		// NONE and HIDDEN leave both sprites hidden.
		switch(m_state)
		{
			case ButtonState.NORMAL:
			{
				if (null != m_sprNormal)
				{
					m_sprNormal.hidden = false;
				}
			}
			break;
		
			case ButtonState.PRESSED:
			{
				if (null != m_sprPressed)
				{
					m_sprPressed.hidden = false;
				}
			}
			break;
		
			case ButtonState.HIDDEN:
				break;
		}
	}
	
	/// <summary>
	/// Passing false keeps the text visible; only SetHidden passes true.
	/// </summary>
	private void HideAllImages(bool hideText)
	{
		if (null != m_sprNormal)
		{
			m_sprNormal.hidden = true;
		}
	
		if (null != m_sprPressed)
		{
			m_sprPressed.hidden = true;
		}

		if (hideText && null != m_textSprites)
		{
			foreach (gtSprite sprite in m_textSprites)
			{
				sprite.hidden = true;
			}
		}
	}
	
	
	public bool Update()
	{
		return Update(false);
	}

	public bool Update(bool showDebugInfo)
	{
		// A hidden button returns before reading input, so it never plays a sound or reports a
		// click.
		if (m_state == ButtonState.HIDDEN)
		{
			return false;
		}

		if (m_isSwipe)
		{
			m_stillPressed = false;
			SetState(ButtonState.NORMAL);
			SetSwipe(false);
		}

		bool touchIsPressed = false;
		
		UnityEngine.Vector2 position = UnityEngine.Vector2.zero;

		int touchCount = UnityEngine.Input.touchCount;

		// If more than 0.14 s has passed since the previous Update while a touch was held, the
		// press is dropped. For example, a 0.2 s gap between calls shows the normal image again
		// before this frame's input is read.
		if (m_stillPressed)
		{
			float TimeChange = (UnityEngine.Time.timeSinceLevelLoad - m_EnteredTime);
			if (TimeChange > 0.14f)
			{
				m_stillPressed = false;
				SetState(ButtonState.NORMAL);
			}
		}

		// Only the first touch counts. With no touch, the last position is reused so that the
		// release frame can still hit-test where the finger lifted.
		if (touchCount > 0)
		{		
			UnityEngine.Touch touch = UnityEngine.Input.touches[0];
			position = touch.position;
			m_lastTouchPos = position;
			m_stillPressed = true;
		}
		else
		{
			position = m_lastTouchPos;
			m_stillPressed = false;
		}

		m_EnteredTime = UnityEngine.Time.timeSinceLevelLoad;
		bool isInControl = HitTest(position, showDebugInfo);
	
		// Toggle mode never changes the sprite here. The toggled look changes only through
		// ToggleButtonState, CurrentToggleState or SetToggleButton.
		if (m_toggleButton)
		{
			if (m_stillPressed && isInControl)
			{	
				m_touchedInButton = true;
			}

			if (m_touchedInButton && !m_stillPressed)
			{
				m_touchedInButton = false;
				touchIsPressed = true;
			}
			else if(!isInControl)
			{
				m_stillPressed = false;
				m_touchedInButton = false;
			}
		}
		else
		{
			// A plain button shows PRESSED with black text while held inside. If the finger slides
			// out, the button returns to NORMAL that frame, so lifting outside reports nothing.
			if (m_stillPressed && isInControl)
			{	
				SetState(ButtonState.PRESSED);
				SetColor(UnityEngine.Color.black);
			}
			else
			{
				// The click is reported on the first touch-free frame after a frame that left the
				// button PRESSED with the last touch inside.
				if (!m_stillPressed && m_state == ButtonState.PRESSED && isInControl)
				{
					touchIsPressed = true;
				}

				SetState(ButtonState.NORMAL);
				SetColor(m_fontColor);
			}
		}
	
		// The sound plays only on the frame a click is reported, chosen by mode.
		if (touchIsPressed)
		{
			if (m_toggleButton)
			{
				AudioManager.PlaySfx(m_sfxToggleFile);
			}
			else
			{
				AudioManager.PlaySfx(m_sfxClickFile);
			}
		}

		return touchIsPressed;
	}

	private bool HitTest(UnityEngine.Vector2 position)
	{
		return HitTest(position, false);
	}

	/// <summary>
	/// Converts the screen point through the camera tagged MainCamera at depth 0, then checks the
	/// world x and y against the hit rect.
	/// </summary>
	private bool HitTest(UnityEngine.Vector2 position, bool showDebugInfo)
	{
		UnityEngine.Vector3 touchPosition = UnityEngine.GameObject.FindGameObjectWithTag("MainCamera").camera.ScreenToWorldPoint(new UnityEngine.Vector3(position.x, position.y, 0));

		return (m_boundingRect.Contains(new UnityEngine.Vector2(touchPosition.x, touchPosition.y)));
	}

	/// <summary>
	/// Entering or leaving toggle mode always resets to unselected.
	/// </summary>
	public void SetToggleButton(bool isToggleButton)
	{
		m_toggleButton = isToggleButton;
		SetToggleState(false);
	}

	private void SetToggleState(bool selected)
	{
		m_toggleState = selected;
		// Selected shows the pressed sprite with gray text; unselected shows the normal sprite
		// with the font colour.
		if (selected)
		{
			SetState(ButtonState.PRESSED);
			SetColor(UnityEngine.Color.gray);
		}
		else
		{
			SetState(ButtonState.NORMAL);
			SetColor(m_fontColor);
		}
	}

	/// <summary>
	/// The setter goes through SetToggleState so the image and text tint follow the value.
	/// </summary>
	public bool CurrentToggleState
	{
		set
		{
			m_toggleState = value;
			SetToggleState(m_toggleState);
		}

		get { return m_toggleState; }
	}

	public void ToggleButtonState()
	{
		CurrentToggleState = (m_toggleState ? false : true);
	}

	/// <summary>
	/// Tints only the text glyphs; the sprites are unchanged.
	/// </summary>
	public void SetColor(UnityEngine.Color textColor)
	{
		if (null != m_textSprites)
		{
			foreach (gtSprite sprite in m_textSprites)
			{
				sprite.SetColor(textColor);
			}
		}
	}

	public void AddChild(UnityEngine.GameObject childObject)
	{
		if (null != m_buttonGO)
		{
			childObject.transform.parent = m_buttonGO.transform;
		}
	}

	/// <summary>
	/// Searches only direct children of the button object and returns the first whose name compares
	/// equal, or null.
	/// </summary>
	public UnityEngine.GameObject GetChild(string childname)
	{
		if (null != m_buttonGO)
		{
			for (int i = 0; i < m_buttonGO.transform.GetChildCount(); ++i)
			{
				if (System.String.Compare(m_buttonGO.transform.GetChild(i).name, childname) == 0)
				{
		  			return m_buttonGO.transform.GetChild(i).gameObject;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// The click and toggle sounds are played by Update when a click is reported.
	/// </summary>
	public void SetClickSound(SfxFile file)
	{
		m_sfxClickFile = file;
	}

	public void SetToggleSound(SfxFile file)
	{
		m_sfxToggleFile = file;
	}
}
