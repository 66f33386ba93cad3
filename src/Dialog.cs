using UnityEngine;

/// <summary>
/// A modal dialog of the game scenes, drawn like MessageDialogBox, kept and driven by
/// DialogManager. Every dialog has a home button that goes back to the menus and a Restart button;
/// the pause dialog adds Resume and the won dialog Next. The result texts are read from the owner
/// (Game or MatchGame) each time the dialog is shown. Update returns true when the dialog closes.
/// </summary>
public class Dialog
{
	public enum Type
	{
		NONE,
		PAUSE,
		WON_LEVEL,
		LOSE_LEVEL,
		LOSE_MINI_GAME,		// the memory mini-game ran out of time
		SURVIVAL_RESULT		// the survival game is over
	}

	public enum Orientation
	{
		NONE,
		HORIZONTAL,
		VERTICAL
	}

	private Type m_type;
	private MonoBehaviour m_owner;
	private DialogManager m_dialogManager;
	private int m_depth;

	private GameObject m_parentGO;
	private gtSprite m_bg;
	private DynamicText m_title;
	private DynamicText m_info;
	private gtSprite[] m_sprStars;
	private gtSprite m_sprMonster;

	private Button m_butMenu;		// back to the menus
	private Button m_butRestart;
	private Button m_butNext;		// Resume for PAUSE, Next for WON_LEVEL, none for the others

	private int m_stars;

	public Dialog(Type type, MonoBehaviour owner, int depth, DialogManager dialogManager)
	{
		m_type = type;
		m_owner = owner;
		m_depth = depth;
		m_dialogManager = dialogManager;

		m_parentGO = new GameObject("Dialog - " + type);

		m_bg = gtSpriteManager.AddSprite(0, "ui/Dialog/dialog_box", m_depth);
		m_bg.gameObject.transform.parent = m_parentGO.transform;

		m_title = new DynamicText(FontName.HUD_FONT, Color.green);
		m_title.SetParent(m_parentGO);
		m_info = new DynamicText(FontName.HELP_FONT, Color.white);
		m_info.SetParent(m_parentGO);

		m_sprStars = new gtSprite[3];
		for (int i = 0; i < m_sprStars.Length; i++)
		{
			m_sprStars[i] = gtSpriteManager.AddSprite(0, "candy_win", m_depth + 2);
			m_sprStars[i].SetScale(0.4f);
			m_sprStars[i].gameObject.transform.parent = m_parentGO.transform;
		}

		m_butMenu = new Button(string.Empty, "ui/Dialog/button_home", SpriteSheet.ALPHA_1,
		                       0f, 0f,
		                       FontName.BUTTON_FONT, Color.white);
		m_butMenu.SetDepth(m_depth + 4);
		m_butMenu.ButtonGameObject.transform.parent = m_parentGO.transform;

		m_butRestart = CreateButton("RESTART");

		if (m_type == Type.PAUSE)
		{
			m_butNext = CreateButton("RESUME");
		}
		else if (m_type == Type.WON_LEVEL)
		{
			m_butNext = CreateButton("NEXT");
		}
	}

	private Button CreateButton(string text)
	{
		Button button = new Button(text, "ui/Buttons/button_textured_rotated", SpriteSheet.ALPHA_1,
		                           0f, 0f,
		                           FontName.BUTTON_FONT, Color.white);
		button.SetSpriteRotation(-5f);
		// buttons draw above the texts (depth + 2) and the background (depth)
		button.SetDepth(m_depth + 4);
		button.ButtonGameObject.transform.parent = m_parentGO.transform;
		return button;
	}

	public Type DialogType
	{
		get { return m_type; }
	}

	/// <summary>
	/// Shows the dialog centred for the level's orientation, with the owner's current result.
	/// </summary>
	public void Show(bool show, Orientation orientation)
	{
		m_bg.hidden = !show;
		m_title.Show(show);
		m_info.Show(show);
		foreach (gtSprite star in m_sprStars)
		{
			star.hidden = true;
		}
		if (null != m_sprMonster)
		{
			m_sprMonster.hidden = true;
		}
		m_butMenu.SetHidden(!show, true);
		m_butRestart.SetHidden(!show, true);
		if (null != m_butNext)
		{
			m_butNext.SetHidden(!show, true);
		}

		if (!show)
		{
			return;
		}

		// same places as MessageDialogBox
		Vector2 center = new Vector2(480f, 320f);
		float scale = 1.3f;
		float buttonsY = 190f;
		if (orientation == Orientation.VERTICAL)
		{
			center = new Vector2(320f, 480f);
			scale = 1f;
			buttonsY = 366f;
		}

		m_bg.SetScale(scale, scale);
		m_bg.SetPos(center);

		string title = string.Empty;
		string info = string.Empty;
		m_stars = 0;
		SetResultTexts(ref title, ref info);

		m_title.Write(title, center.x, center.y + 74f, m_depth + 2, gtTextAlignment.Center, 1.0f);
		m_info.Write(info, center.x, center.y + 16f, m_depth + 2, gtTextAlignment.Center, 1.0f);

		for (int i = 0; i < m_stars && i < m_sprStars.Length; i++)
		{
			m_sprStars[i].SetPos(center.x + (i - 1) * 70f, center.y - 50f);
			m_sprStars[i].hidden = false;
		}

		if (m_type == Type.LOSE_LEVEL && m_dialogManager.MonsterCaughtType != MonsterType.NONE)
		{
			if (null != m_sprMonster)
			{
				Object.Destroy(m_sprMonster.gameObject);
			}
			m_sprMonster = gtSpriteManager.AddSprite(0, HelpInGame.GetMonsterImageName(m_dialogManager.MonsterCaughtType), m_depth + 2);
			m_sprMonster.SetScale(0.5f);
			m_sprMonster.SetPos(center.x - 220f, center.y);
			m_sprMonster.gameObject.transform.parent = m_parentGO.transform;
		}

		m_butMenu.SetPosition(center.x - 250f, buttonsY);
		m_butRestart.SetPosition(center.x - 50f, buttonsY);
		if (null != m_butNext)
		{
			m_butNext.SetPosition(center.x + 190f, buttonsY);
			// after the last quest level there is no next one
			if (m_type == Type.WON_LEVEL && GamePlayerInfo.CurrentLevelSelected >= GamePlayerInfo.TotalQuestLevels)
			{
				m_butNext.SetHidden(true, true);
			}
		}
	}

	/// <summary>
	/// Returns true when the dialog closes; the manager then hides it.
	/// </summary>
	public bool Update()
	{
		if (m_butMenu.Update())
		{
			ReturnToMenus();
			// stays open, so the owner stays stopped until the scene changes
			return false;
		}

		if (m_butRestart.Update())
		{
			m_dialogManager.LevelRestart = true;
			return true;
		}

		if (null != m_butNext && m_butNext.Update())
		{
			if (m_type == Type.PAUSE)
			{
				// the owner picks up where it stopped once the list is empty
				AudioManager.SetMusicVolume(1.0f);
			}
			else
			{
				GamePlayerInfo.CurrentLevelSelected = GamePlayerInfo.CurrentLevelSelected + 1;
				m_dialogManager.LoadNextLevel = true;
			}
			return true;
		}

		return false;
	}

	/// <summary>
	/// The game's way back to the menus: level selection for quest, mode selection for survival,
	/// through the loading scene. The Update...ToBeSelected flag keeps the mode when MainMenu
	/// resets its parameters.
	/// </summary>
	private void ReturnToMenus()
	{
		if (null != GameTrackingManager.CurrentSession &&
		    GameTrackingManager.CurrentSession.CurrentSessionState == Session.State.STARTED)
		{
			SessionLevelInfo sessionInfo = GameTrackingManager.CurrentSessionLevelInfo;
			sessionInfo.m_resultTypeConsequence = SessionResultTypeConsequence.LEVEL_SELECTION;
			GameTrackingManager.CurrentSession.StopSession(ref sessionInfo);
		}

		if (GamePlayerInfo.CurrentModeSelected == GamePlayerInfo.SURVIVAL_MODE)
		{
			GamePlayerInfo.ScreenToLoad = SubScreenID.ModeSelection;
			GamePlayerInfo.UpdateSurvivalModeToBeSelected = true;
		}
		else
		{
			GamePlayerInfo.ScreenToLoad = SubScreenID.LevelSelection;
			GamePlayerInfo.UpdateQuestModeToBeSelected = true;
		}

		AudioManager.SetMusicVolume(1.0f);
		GamePlayerInfo.SceneToLoad = "ScreenManager";
		Application.LoadLevel("Loading");
	}

	private void SetResultTexts(ref string title, ref string info)
	{
		Game game = m_owner as Game;
		MatchGame matchGame = m_owner as MatchGame;
		int level = GamePlayerInfo.CurrentLevelSelected;

		switch (m_type)
		{
			case Type.PAUSE:
				title = "PAUSED";
				break;

			case Type.WON_LEVEL:
				title = "LEVEL " + level + " COMPLETE";
				// the owner has just rated the result in the session's level info
				m_stars = GameTrackingManager.CurrentSessionLevelInfo.m_starRating;
				if (null != game)
				{
					if (game.MiniGameLevel)
					{
						info = "CANDIES " + game.CurrentMiniGame1CandiesCollected + "\n";
					}
					info += "TIME " + GetTimeText(game.CurrentLevelTime) +
					        "\nBEST " + GetTimeText(GamePlayerInfo.GetQuestModeTime(level - 1, false));
					if (game.IsQuestModeBestTime)
					{
						title = "NEW BEST TIME!";
					}
				}
				else if (null != matchGame)
				{
					info = "MOVES " + matchGame.CurrentMoves +
					       "\nBEST " + GamePlayerInfo.GetQuestModeTime(level - 1, false);
					if (matchGame.IsBestScore)
					{
						title = "NEW BEST!";
					}
				}
				break;

			case Type.LOSE_LEVEL:
				if (m_dialogManager.MonsterCaughtType != MonsterType.NONE)
				{
					title = "CAUGHT!";
				}
				else
				{
					// the match game is lost when its time runs out
					title = "TIME UP!";
				}
				info = "TRY AGAIN!";
				break;

			case Type.LOSE_MINI_GAME:
				title = "TIME UP!";
				if (null != game)
				{
					info = "CANDIES " + game.CurrentMiniGame1CandiesCollected;
				}
				break;

			case Type.SURVIVAL_RESULT:
				title = "GAME OVER";
				if (null != game)
				{
					if (game.IsNewSurvivalHighScore)
					{
						title = "NEW HIGH SCORE!";
					}
					info = "SCORE " + game.CurrentSurvivalModeScore + "\nBEST " + game.CurrentSurvivalModeBestScore;
				}
				break;
		}
	}

	private string GetTimeText(float time)
	{
		int minutes = (int)(time / 60);
		int seconds = (int)time % 60;
		return string.Empty + minutes + ":" + (seconds < 10 ? "0" : string.Empty) + seconds;
	}
}
