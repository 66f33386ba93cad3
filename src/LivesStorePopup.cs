using UnityEngine;

/// <summary>
/// Offered before the first survival round: extra lives for this run, paid with candy as the
/// store's upgrades are. Call SetPosition and Show(true, orientation), poll Update each frame until
/// it returns true (PLAY pressed), then read LivesBought and call Show(false, ...).
/// </summary>
public class LivesStorePopup
{
	// candy taken for one extra life, and how many a run may buy
	private const int LIFE_COST_IN_CANDY = 50;
	private const int MAX_LIVES_TO_BUY = 3;

	private gtSprite m_bg;
	private DynamicText m_title;
	private DynamicText m_message;
	private Button m_butBuy;
	private Button m_butPlay;

	private StoreManager m_storeManager;

	private int m_depth;
	private bool m_shown;
	private int m_livesBought;
	private bool m_notEnoughCandy;

	private Vector2 m_position;
	private LevelOrientation m_orientation;

	public LivesStorePopup(StoreManager storeManager)
	{
		m_storeManager = storeManager;
		m_depth = 110;
		m_position = new Vector2(480f, 320f);
		m_orientation = LevelOrientation.HORIZONTAL;

		Init();
	}

	private void Init()
	{
		m_bg = gtSpriteManager.AddSprite(0, "ui/Dialog/dialog_box", m_depth);

		m_title = new DynamicText(FontName.HUD_FONT, Color.green);
		m_message = new DynamicText(FontName.HELP_FONT, Color.white);

		float invColor = GameConstants.COLOR_MULTIPLIER;
		Color fontColorToUse = new Color(76f * invColor, 236f * invColor, 255f * invColor);
		m_butBuy = new Button("BUY", "ui/Buttons/button_textured_rotated", SpriteSheet.ALPHA_1,
		                      380f, 190f,
		                      FontName.BUTTON_FONT, fontColorToUse);
		m_butPlay = new Button("PLAY", "ui/Buttons/button_textured_rotated", SpriteSheet.ALPHA_1,
		                       580f, 190f,
		                       FontName.BUTTON_FONT, fontColorToUse);
		m_butBuy.SetDepth(m_depth + 4);
		m_butPlay.SetDepth(m_depth + 4);
		m_butBuy.SetRotation(-5f);
		m_butPlay.SetRotation(-5f);

		Show(false, LevelOrientation.NONE);
	}

	/// <summary>
	/// Returns true when PLAY (or Escape) closes the popup. BUY takes the candy for one life when
	/// there is enough and the run may still buy one.
	/// </summary>
	public bool Update()
	{
		if (!m_shown)
		{
			return false;
		}

		if (m_butBuy.Update())
		{
			int candyCollected = AchievementsManager.CurrentAchievementsInfo.m_totalCandyCollected;
			if (candyCollected >= LIFE_COST_IN_CANDY && m_livesBought < MAX_LIVES_TO_BUY)
			{
				AchievementsManager.CurrentAchievementsInfo.UpdateCandiesCollected(-LIFE_COST_IN_CANDY);
				m_storeManager.LivesForRound = m_storeManager.LivesForRound + 1;
				m_livesBought++;
				m_notEnoughCandy = false;
			}
			else
			{
				m_notEnoughCandy = true;
			}
		}
		else if (m_butPlay.Update() || Input.GetKeyUp(KeyCode.Escape))
		{
			return true;
		}

		WriteTexts();
		return false;
	}

	private void WriteTexts()
	{
		string message = "Buy an extra life for " + LIFE_COST_IN_CANDY + " candy?\n" +
		                 "Your candy: " + AchievementsManager.CurrentAchievementsInfo.m_totalCandyCollected + "\n" +
		                 "Lives bought: " + m_livesBought + "/" + MAX_LIVES_TO_BUY;
		if (m_notEnoughCandy)
		{
			message += "\nNo more lives for now.";
		}

		// The title sits above the box centre, the message just above it, as in MessageDialogBox.
		float titleOffsetY = (m_orientation == LevelOrientation.VERTICAL) ? 65f : 74f;
		m_title.Write("EXTRA LIVES", m_position.x, m_position.y + titleOffsetY, m_depth + 2, gtTextAlignment.Center, 1.0f);
		m_message.Write(message, m_position.x, m_position.y + 16f, m_depth + 2, gtTextAlignment.Center, 1.0f);
	}

	public void SetPosition(Vector2 position)
	{
		m_position = position;

		m_bg.SetPos(m_position);

		// The buttons sit 100 either side of the centre, near the bottom of the box.
		float buttonOffsetY = (m_orientation == LevelOrientation.VERTICAL) ? 114f : 130f;
		m_butBuy.SetPosition(m_position.x - 100f, m_position.y - buttonOffsetY);
		m_butPlay.SetPosition(m_position.x + 100f, m_position.y - buttonOffsetY);
	}

	/// <summary>
	/// Showing starts a fresh offer (nothing bought yet); the box is scaled 1.3 for horizontal
	/// levels and kept at 1 for vertical ones, as MessageDialogBox does.
	/// </summary>
	public void Show(bool show, LevelOrientation orientation)
	{
		m_shown = show;

		m_bg.hidden = !show;
		m_title.Show(show);
		m_message.Show(show);
		m_butBuy.SetHidden(!show, true);
		m_butPlay.SetHidden(!show, true);

		if (show)
		{
			m_orientation = orientation;
			m_livesBought = 0;
			m_notEnoughCandy = false;

			if (m_orientation == LevelOrientation.VERTICAL)
			{
				m_bg.SetScale(1.0f, 1.0f);
			}
			else
			{
				m_bg.SetScale(1.3f, 1.3f);
			}

			SetPosition(m_position);
			WriteTexts();
		}
	}

	public int LivesBought
	{
		get { return m_livesBought; }
	}
}
