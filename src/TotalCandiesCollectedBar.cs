/*
 * Draws the player's candy total as a right-aligned number beside a candy icon on a background
 * plate. All three are grouped under one GameObject, so SetPosition or SetParent moves them
 * together. Show sets visibility and writes the current total once. Update rewrites the text each
 * frame, using either the stored total or a value the caller passes, and writes an empty string
 * while hidden.
 */
using UnityEngine;

//Should handle all UI-related stuff due to the store
public class TotalCandiesCollectedBar
{	
	gtSprite m_sprBg;
	gtSprite m_sprCandies;
	DynamicText m_candiesText;
	
	Vector2 m_position;
	
	GameObject m_parentGO;
	
	int m_depth;
	
	bool m_showing;
	bool m_showBg;
	
	/// <summary>
	/// The depth is the background's layer. The icon is drawn one layer above it and the text two
	/// layers above.
	/// </summary>
	public TotalCandiesCollectedBar(int depth)
	{
		m_depth = depth;
		Init();
	}

	void Init()
	{
		m_parentGO = new GameObject("Total Candies Collected Bar");
		
		m_sprBg = gtSpriteManager.AddSprite(0, "ui/Store/candies_store_bg", m_depth);
		m_sprCandies = gtSpriteManager.AddSprite(0, "ui/Store/candies_store", m_depth + 1);
		
		//Init text fields
		m_candiesText = new DynamicText(FontName.HUD_FONT_70, Color.yellow);

		// Parenting both sprites and the text to one object lets SetPosition move the whole bar
		// with a single transform change.
		m_sprBg.gameObject.transform.parent = m_parentGO.transform;
		m_sprCandies.gameObject.transform.parent = m_parentGO.transform;

		m_candiesText.SetParent(m_parentGO);

		// These positions are set after parenting, so they place the sprites around the bar's
		// origin.
		m_sprBg.SetPos(new Vector2(-15, 0));
		m_sprBg.SetScale(1.6f, 1.1f);
		m_sprCandies.SetPos(new Vector2(m_sprCandies.width * 0.5f, 0));
		
		m_position = Vector2.zero;
		
		m_showBg = true;
	}
	
	public void SetPosition(Vector2 pos)
	{
		SetPosition(pos.x, pos.y);	
	}

	public void SetPosition(float x, float y)
	{
		m_position.x = x;
		m_position.y = y;
		m_parentGO.transform.position = new Vector3(x, y, m_parentGO.transform.position.z);
	}
	
	public void SetParent(GameObject parent)
	{
		m_parentGO.transform.parent = parent.transform;
	}
	
	public void Update()
	{
		Update(false, -1);
	}
	
	public void Update(bool showThisValue)
	{
		Update(showThisValue, -1);
	}
	
	/// <summary>
	/// valueToShow is used only when showThisValue is true, so the -1 passed by the shorter
	/// overloads is never displayed.
	/// </summary>
	public void Update(bool showThisValue, int valueToShow)
	{
		string showText = string.Empty;
		
		if (m_showing)
		{
			int candiesToShow = AchievementsManager.CurrentAchievementsInfo.m_totalCandyCollected;
			
			if (showThisValue)
				candiesToShow = valueToShow;
			
			showText = string.Empty + candiesToShow;
		}
		
		// The text is placed from m_position, not from the transform, so only SetPosition keeps it
		// aligned with the sprites. Its right edge sits 15% of the icon width left of that point.
		m_candiesText.Write(showText,
		                    m_position.x - m_sprCandies.width * 0.15f,
		                    m_position.y,
		                    m_depth + 2, gtTextAlignment.Right, 1.0f);
	}
	
	public void Show(bool show)
	{
		m_showing = show;
		
		m_sprBg.hidden = !show;
		m_sprCandies.hidden = !show;
		
		m_candiesText.Show(false);
		
		string showText = string.Empty;
		
		if (show)
		{
			showText = string.Empty + AchievementsManager.CurrentAchievementsInfo.m_totalCandyCollected;

			// When the bar is shown, the background follows m_showBg, so a background hidden
			// through ShowBackground stays hidden.
			m_sprBg.hidden = !m_showBg;
		}
		
		m_candiesText.Write(showText,
		                    m_position.x - m_sprCandies.width * 0.15f,
		                    m_position.y,
		                    m_depth + 2, gtTextAlignment.Right, 1.0f);
	}

	public GameObject gameObject
	{
		get{ return m_parentGO; }
	}
	
	/// <summary>
	/// Shows or hides the background. Set to TRUE to show
	/// </summary>
	public void ShowBackground(bool show)
	{
		// The choice is remembered so that later calls to Show(true) respect it.
		m_showBg = show;
		
		m_sprBg.hidden = !show;
	}
}
