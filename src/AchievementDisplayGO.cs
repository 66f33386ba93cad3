using UnityEngine;

public class AchievementDisplayGO
{
	private GameObject m_achievementGO;
	
	private Text m_achievementHeading;
	private DynamicText m_achievementInfo;
	private Text m_achievementsPoints;
	private gtSprite m_achievementIcon;
	private gtSprite m_separator;
	private gtSprite m_background;	
	
	
	public AchievementDisplayGO()
	{
		Init();
	}
	
	/// <summary>
	/// Builds the root object at the origin and creates the icon, separator and background sprites
	/// as its children, so moving AchievementGO moves them together.
	/// </summary>
	private void Init()
	{
		m_achievementGO = new GameObject("AchievementGO");
		m_achievementGO.transform.position = Vector3.zero;

		m_achievementIcon = gtSpriteManager.AddSprite(5, "thumbs_up", 82);
		m_achievementIcon.transform.parent = m_achievementGO.transform;
		
		m_separator = gtSpriteManager.AddSprite(0, "ui/Others/partition_line", 82);
		m_separator.SetScale(0.4f, 0.4f);
		m_separator.transform.parent = m_achievementGO.transform;
		
		m_background = gtSpriteManager.AddSprite(1, "achievements_unlocked_bg", -18);
		m_background.transform.parent = m_achievementGO.transform;
	}
	
	/// <summary>
	/// Locked entries show the heading, info, points and icon at half alpha (0.5) and hide the
	/// separator and background fully (alpha 0); unlocked entries set everything to 1. Heading and
	/// Points must be assigned first, since only Info is null-checked here.
	/// </summary>
	public void SetUnlockState(bool unlocked)
	{
		float alpha = 1.0f;
		
		if(unlocked == false)
		{
			alpha = 0.5f;
			m_separator.SetAlpha(0f);
			m_background.SetAlpha(0f);
		}
		else
		{
			m_separator.SetAlpha(alpha);
			m_background.SetAlpha(alpha);
		}
		
		m_achievementHeading.SetAlpha(alpha);
		
		if(m_achievementInfo != null)
		{
			m_achievementInfo.SetAlpha(alpha);
		}
		
		m_achievementsPoints.SetAlpha(alpha);
		m_achievementIcon.SetAlpha(alpha);
	}
	
	/// <summary>
	/// Every part is null-checked, so this can be called before any text is assigned; sprites are
	/// toggled through their hidden flag, and text through Show.
	/// </summary>
	public void Show(bool show)
	{
		if(m_achievementHeading != null)
		{
			m_achievementHeading.Show(show);
		}
		
		if(m_achievementInfo != null)
		{
			m_achievementInfo.Show(show);
		}
		
		if(m_achievementsPoints != null)
		{
			m_achievementsPoints.Show(show);
		}
		
		if(null != m_achievementIcon)
		{
			m_achievementIcon.hidden = !show;
		}
		
		if(null != m_separator)
		{
			m_separator.hidden = !show;
		}
		
		if(null != m_background)
		{
			m_background.hidden = !show;
		}
	}
	
	public Text Heading
	{
		get { return m_achievementHeading; }
		// Assigning a heading reparents it under the root object; a null value is stored without
		// reparenting.
		set 
		{ 
			m_achievementHeading = value; 
			if(m_achievementHeading != null)
			{
				m_achievementHeading.SetParent(m_achievementGO);
			}
		}
	}
	
	public DynamicText Info
	{
		get { return m_achievementInfo; }
		// Unlike Heading and Points, the info text is stored without being reparented.
		set { m_achievementInfo = value; }
	}
	
	public Text Points
	{
		get { return m_achievementsPoints; }
		set
		{ 
			m_achievementsPoints = value; 
			if(m_achievementsPoints != null)
			{
				m_achievementsPoints.TextGameObject.transform.parent = m_achievementGO.transform;
			}
		}
	}
	
	public gtSprite Icon
	{
		get { return m_achievementIcon; }
		// The sprite setters only swap the reference; a new sprite is not parented to the root
		// object.
		set { m_achievementIcon = value; }
	}
	
	public gtSprite Separator
	{
		get { return m_separator; }
		set { m_separator = value; }
	}
	
	public gtSprite Background
	{
		get { return m_background; }
		set { m_background = value; }
	}
	public GameObject AchievementGO
	{
		get { return m_achievementGO; }
	}
}
