/// <summary>
/// Wraps one bitmap-font string. SetText creates a GameObject and fills m_textSprites with glyph
/// sprites through gtBitmapFontManager.AddTextX. Position, offset, angle, depth and alignment are
/// kept so they are reapplied whenever the text is rebuilt. UpdateText destroys and rebuilds the
/// glyphs, Show and SetAlpha act on each glyph, and SetParent attaches the root object.
/// </summary>
public class Text 
{
	private UnityEngine.Vector2 m_position;
	private UnityEngine.Vector2 m_offset;

	private string m_text;
	private UnityEngine.GameObject m_textGO;
	private System.Collections.Generic.List<gtSprite> m_textSprites;
	private FontName m_font;
	private UnityEngine.Color m_fontColor;
	
	private float m_angleToRotate;
	private int m_textDepth;
	private gtTextAlignment m_textAlignment;

	public Text (string text, FontName fontToUse, float x, float y, int depth, UnityEngine.Color color)
	{
		TextInit(text, fontToUse, x, y, depth, color, gtTextAlignment.Center);
	}
	
	public Text (string text, FontName fontToUse, float x, float y, int depth, UnityEngine.Color color, gtTextAlignment alignment)
	{
		TextInit(text, fontToUse, x, y, depth, color, alignment);
	}
	
	/// <summary>
	/// Default values; TextInit overwrites all of them except offset and angle, which reset to
	/// zero.
	/// </summary>
	private void Zero ()
	{
		m_position			= UnityEngine.Vector2.zero;
		m_offset			= UnityEngine.Vector2.zero;
	
		m_text				= string.Empty;
		m_textSprites		= null;
		m_font				= FontName.HELP_FONT;
		m_fontColor			= UnityEngine.Color.red;
		m_angleToRotate		= 0;
		m_textDepth			= 80;
		m_textAlignment		= gtTextAlignment.Center;
	}

	public void DeleteText()
	{
		ReleaseTextSprites();
		UnityEngine.Object.Destroy(m_textGO);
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
	
	public void TextInit(string text, FontName fontToUse, float x, float y, int depth, UnityEngine.Color color, gtTextAlignment alignment)
	{
		Zero();
		m_text				= text;
		m_font				= fontToUse;
		m_fontColor			= color;
		m_position.x		= x;
		m_position.y		= y;
		m_textDepth			= depth;
		m_textAlignment		= alignment;
		SetText();
	}
	
	private void SetText ()
	{
		if (null == m_textSprites)
		{
			m_textSprites = new System.Collections.Generic.List<gtSprite>();
		}
		
		// An empty string creates no object or glyphs.
		if (m_text.CompareTo(string.Empty) != 0)
		{
			m_textGO = new UnityEngine.GameObject("TEXT - " + m_text);
			m_textGO.transform.localPosition = m_position + m_offset;
			gtBitmapFontManager.AddTextX(m_textGO, SpriteSheet.HIGH_QUALITY_ALPHA, m_font, m_text, (int)m_position.x, (int)m_position.y, m_textDepth, m_textAlignment, m_textSprites, m_fontColor);
		}

		// Reapplies the stored angle so rebuilt text keeps any earlier SetTextRotation.
		RotateText();
	}

	public void SetPosition(float x, float y)
	{
		m_position.x = x;
		m_position.y = y;
		m_textGO.transform.localPosition = m_position + m_offset; ;
	}

	/// <summary>
	/// Rebuilds with the same font, colour, depth, alignment, offset and angle.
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
		m_offset.x = x;
		m_offset.y = y;
		if (null != m_textGO)
		{
			m_textGO.transform.localPosition = m_position + m_offset;
		}
	}

	public void SetTextRotation(float angleToRotate)
	{
		m_angleToRotate = angleToRotate;
		RotateText();
	}

	private void RotateText()
	{
		if (null != m_textGO)
		{
			// The angle is set absolutely about z, and the object is placed back at position plus
			// offset.
			m_textGO.transform.localPosition = UnityEngine.Vector2.zero;
			m_textGO.transform.localRotation = UnityEngine.Quaternion.Euler(0, 0, m_angleToRotate);
			m_textGO.transform.localPosition = m_position + m_offset;
		}
	}

	public void Show(bool showText)
	{
		if (null != m_textSprites)
		{
			foreach (gtSprite sprite in m_textSprites)
			{
				sprite.hidden = !showText;
			}
		}
	}

    /// <summary>
    /// Unity keeps the world position when the parent changes, so the text stays where it was
    /// built.
    /// </summary>
    public void SetParent(UnityEngine.GameObject parent)
    {
        if (null != m_textGO)
        {
            m_textGO.transform.parent = parent.transform;
        }
    }

	public UnityEngine.GameObject TextGameObject
	{
		get { return m_textGO; }
	}

	/// <summary>
	/// Applies the alpha to each glyph; glyphs made later by UpdateText start from the font colour.
	/// </summary>
	public void SetAlpha(float alpha)
	{
		if (null != m_textSprites)
		{
			foreach (gtSprite sprite in m_textSprites)
			{
				sprite.SetAlpha(alpha);
			}
		}
	}
}
