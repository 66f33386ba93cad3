/*
 * Shows the between-level help panel. For a given level number it finds the intro entries that
 * apply, then displays them one at a time with a background, title, help text, level label and
 * images. All sprites and texts are created hidden in the constructor and reused. The image and
 * text caches share one combined index: 0 to 9 for monster intros and 10 to 15 for the other
 * intros. IsHelpLevel must run first to fill the pending list; each GetHelpInfo call then displays
 * the last pending entry, and ShowHelp(false) hides the panel and pops that entry until
 * AllHelpShowed becomes true.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelpInGame
{
	/// <summary>
	/// Base draw depth: the overlay sits one below it, the background at it, the title block and
	/// images one above, and all text two above.
	/// </summary>
	int m_helpDepth = 114;
	GameObject m_helpGO;
	gtSprite m_helpBG;
	gtSprite m_helpTitle;
	List<gtSprite> m_helpImgList;
	gtSprite m_overlay;
	DynamicText m_helpText;
	Text m_tapToContinue;
	DynamicText m_dynTextLevelInfo;

	/// <summary>
	/// Pending entries as combined indices: values below monster_intro_levels.Length index the
	/// monster tables, and higher values minus that length index m_Other_Intro_Levels. It is
	/// created lazily by ResetValues, so IsHelpLevel must be called before anything reads it.
	/// </summary>
	List<int> m_levelIndex;
	int m_currentLevel;
	/// <summary>
	/// Cached sprites in combined-index order: ten monster images, then candy rush, mask, freeze,
	/// timer, teleport hat and basket at 10 to 15. ShowIntroInfo picks the extras by their offset
	/// from the monster count.
	/// </summary>
	List<gtSprite> m_imageList;
	string[] m_helpTextList; //index of this list match intro_level

	//This level index is based on monsters
	int[] monster_intro_levels = new int[] {2, 3, 4, 5, 6, 8, 9, 11, 12, 14};

	//This one is based on other level KEY ITEMS!!!
	//index same as m_helpText index
	int[] m_Other_Intro_Levels = new int[] {3, 7, 8, 10, 19, 39};
	/// <summary>
	/// Compared against m_Other_Intro_Levels entries, not against combined indices, to choose which
	/// power-up images ShowIntroInfo shows.
	/// </summary>
	readonly int POWERUP_LEVEL = 3;
	readonly int POWERUP2_LEVEL = 8;
	/// <summary>
	/// Set by GetHelpInfo before it calls ShowIntroInfo, which reads it to choose between a single
	/// monster image and the power-up images.
	/// </summary>
	bool m_monsterIntro;
	DynamicText m_helpTitleText;
	/// <summary>
	/// Number of pending entries. IsHelpLevel and ShowHelp(false) keep it equal to
	/// m_levelIndex.Count, and GetHelpInfo uses it minus one as the list position.
	/// </summary>
	int m_helpInfoCountToShow;
	
	bool m_isSurvivalHelp; //if this is istrue disregard the help info
	/// <summary>
	/// Set by ShowIntroInfo for the two power-up intros; GetHelpInfo then enlarges and moves the
	/// background.
	/// </summary>
	bool m_powerUpTutorial;

	/// <summary>
	/// Builds every sprite and text hidden, so later calls only move and toggle them. The image and
	/// text caches are also filled here, so the localized help strings are read once, at
	/// construction.
	/// </summary>
	public HelpInGame()
	{
		float oneOverMax = GameConstants.COLOR_MULTIPLIER;
		Color txtColor = new Color(98f * oneOverMax, 188f * oneOverMax, 230f * oneOverMax);

		m_helpText = new DynamicText(FontName.HELP_FONT, Color.white);
		m_tapToContinue = new Text(GameTextManager.GetLocalizedString("tap_to_continue"),
		                           FontName.HUD_SMALL_FONT,
		                           0,
		                           0,
		                           m_helpDepth+2,
		                           txtColor);
		m_tapToContinue.Show(false);

		m_dynTextLevelInfo = new DynamicText(FontName.HELP_FONT, Color.white);

		m_helpBG = gtSpriteManager.AddSprite(0, "intro_bg", m_helpDepth);
		m_helpBG.hidden = true;

		m_helpTitle = gtSpriteManager.AddSprite(0, "intro_title_block", m_helpDepth +1);
		m_helpTitle.hidden = true;

		m_overlay = gtSpriteManager.AddSprite(5, "tap_to_continue_bg", m_helpDepth-1);
		m_overlay.hidden = true;
		m_overlay.SetScale(20f, 20f);

		m_helpTitleText = new DynamicText(FontName.HUD_FONT, Color.yellow);

		CacheHelpImages();
		CacheHelpText();


		m_helpImgList = new List<gtSprite>();

		m_monsterIntro = false;
		m_helpInfoCountToShow = 0;

		m_isSurvivalHelp = false;
		m_powerUpTutorial = false;
	}

	/// <summary>
	/// Takes a monster combined index (0 to 9), not a level number; index 3 gives JACK_O_LANTERN
	/// and so "intro_jackolantern".
	/// </summary>
	string GetImageName(int index)
	{
		return GetMonsterImageName(GetMonsterTypeFromLevel(index));
	}

	/// <summary>
	/// The monster's intro image; NONE gives just "intro_".
	/// </summary>
	public static string GetMonsterImageName(MonsterType monster)
	{
		string imgName = "intro_";

		switch(monster)
		{
		case MonsterType.GRIM_REAPER : 
			imgName += "grimreaper"; 
			break;
		case MonsterType.MUMMY :
			imgName += "mummy";
			break;
		case MonsterType.SCARECROW :
			imgName += "scarecrow";
			break;
		case MonsterType.VAMPIRE : 
			imgName += "vampire";
			break;
		case MonsterType.GHOST:
			imgName += "ghost";
			break;
		case MonsterType.FRANKENSTEIN:
			imgName += "frankenstein";
			break;
		case MonsterType.JACK_O_LANTERN:
			imgName += "jackolantern";
			break;
		case MonsterType.WEREWOLF:
			imgName += "werewolf";
			break;
		case MonsterType.WITCH:
			imgName += "witch";
			break;
		case MonsterType.ZOMBIE:
			imgName += "zombie";
			break;
		}

		return imgName;
	}

	string GetMonsterNameFromLevel(int levelIndex)
	{
		MonsterType type = MonsterType.NONE;
		type = GetMonsterTypeFromLevel(levelIndex);
		return GetMonsterName(type);
	}

	/// <summary>
	/// Maps a position in monster_intro_levels to its monster, and the trailing comments give the
	/// matching level numbers, e.g. case 5 is level 8. Any other index, including the 10 to 15
	/// range, yields NONE.
	/// </summary>
	MonsterType GetMonsterTypeFromLevel(int levelIndex)
	{
		MonsterType monster = MonsterType.NONE;

		switch(levelIndex)
		{
		case 0://2
			monster = MonsterType.FRANKENSTEIN;
			break;
		case 1://3
			monster = MonsterType.ZOMBIE;
			break;
		case 2://4
			monster = MonsterType.VAMPIRE;
			break;
		case 3://5
			monster = MonsterType.JACK_O_LANTERN;
			break;
		case 4://6
			monster = MonsterType.WITCH;
			break;
		case 5://8
			monster = MonsterType.SCARECROW;
			break;
		case 7://11
			monster = MonsterType.WEREWOLF;
			break;
		case 6://9
			monster = MonsterType.MUMMY;
			break;
		case 8://12
			monster = MonsterType.GRIM_REAPER;
			break;
		case 9://14
			monster = MonsterType.GHOST;
			break;
		}

		return monster;
	}

	/// <summary>
	/// Unlisted types, including NONE, leave nameKey empty and pass an empty key to the localizer.
	/// </summary>
	string GetMonsterName(MonsterType monster)
	{
		string monsterText = string.Empty;
		string nameKey = string.Empty;

		switch(monster)
		{
		case MonsterType.GRIM_REAPER : 
			nameKey = "grimreaper_name"; 
			break;
		case MonsterType.MUMMY :
			nameKey = "mummy_name";
			break;
		case MonsterType.SCARECROW :
			nameKey = "scarecrow_name";
			break;
		case MonsterType.VAMPIRE : 
			nameKey = "vampire_name";
			break;
		case MonsterType.GHOST:
			nameKey = "ghost_name";
			break;
		case MonsterType.FRANKENSTEIN:
			nameKey = "abomination_name";
			break;
		case MonsterType.JACK_O_LANTERN:
			nameKey = "jol_name";
			break;
		case MonsterType.WEREWOLF:
			nameKey = "werewolf_name";
			break;
		case MonsterType.WITCH:
			nameKey = "witch_name";
			break;
		case MonsterType.ZOMBIE:
			nameKey = "zombie_name";
			break;
		}

		monsterText = GameTextManager.GetLocalizedString(nameKey);
		return monsterText;
	}

	/// <summary>
	/// Image order must match the combined index. The loop adds the ten monster images at 0 to 9
	/// and leaves i at 10, and each i++ below keeps i equal to the index of the sprite just added.
	/// </summary>
	void CacheHelpImages()
	{
		int levelCount = monster_intro_levels.Length;
		m_imageList = new List<gtSprite>();

		int i = 0;
		for(; i < levelCount; i++)
		{
			m_imageList.Add(gtSpriteManager.AddSprite(0, GetImageName(i), m_helpDepth+1));
			m_imageList[i].hidden = true;
		}


		//cache all other images
		//CANDY RUSH
		m_imageList.Add(gtSpriteManager.AddSprite(0, "intro_candyrush", m_helpDepth+1));
		m_imageList[i++].hidden = true;
		//MASK
		m_imageList.Add(gtSpriteManager.AddSprite(0, "intro_mask", m_helpDepth+1));
		m_imageList[i++].hidden = true;
		//FREEZE
		m_imageList.Add(gtSpriteManager.AddSprite(0, "intro_freeze", m_helpDepth+1));
		m_imageList[i++].hidden = true;
		//TIMER
		m_imageList.Add(gtSpriteManager.AddSprite(0, "intro_timer", m_helpDepth+1));
		m_imageList[i++].hidden = true;
		//HAT
		m_imageList.Add(gtSpriteManager.AddSprite(0, "intro_teleporthat", m_helpDepth+1));
		m_imageList[i++].hidden = true;
		//BASKET
		m_imageList.Add(gtSpriteManager.AddSprite(0, "intro_candy_basket", m_helpDepth+1));
		m_imageList[i++].hidden = true;
	}

	/// <summary>
	/// Indices 0 to 9 follow the monster order of GetMonsterTypeFromLevel, and 10 to 15 follow
	/// m_Other_Intro_Levels, so entry 10 is the level 3 power-ups help and 15 is the level 39 help.
	/// The array length is the sum of both table lengths, so adding a level to either table needs a
	/// matching string here.
	/// </summary>
	void CacheHelpText()
	{
		int levelCount = monster_intro_levels.Length + m_Other_Intro_Levels.Length;
		
		m_helpTextList = new string[levelCount];

		m_helpTextList[0] = GameTextManager.GetLocalizedString("frankenstein_help_info");
		m_helpTextList[1] = GameTextManager.GetLocalizedString("zombie_help_info");
		m_helpTextList[2] = GameTextManager.GetLocalizedString("vampire_help_info");
		m_helpTextList[3] = GameTextManager.GetLocalizedString("jol_help_info");
		m_helpTextList[4] = GameTextManager.GetLocalizedString("witch_help_info");
		m_helpTextList[5] = GameTextManager.GetLocalizedString("scarecrow_help_info");
		// Written out of order, but 7 is werewolf and 6 is mummy, matching the lookup switch.
		m_helpTextList[7] = GameTextManager.GetLocalizedString("werewolf_help_info");
		m_helpTextList[6] = GameTextManager.GetLocalizedString("mummy_help_info");
		m_helpTextList[8] = GameTextManager.GetLocalizedString("grimreaper_help_info");
		m_helpTextList[9] = GameTextManager.GetLocalizedString("ghost_help_info");

		m_helpTextList[10] = GameTextManager.GetLocalizedString("powerups_help_info");
		m_helpTextList[11] = GameTextManager.GetLocalizedString("matchtwo_help_info");
		m_helpTextList[12] = GameTextManager.GetLocalizedString("powerups2_help_info");
		m_helpTextList[13] = GameTextManager.GetLocalizedString("memory_help_info");
		m_helpTextList[14] = GameTextManager.GetLocalizedString("night_help_info");
		m_helpTextList[15] = GameTextManager.GetLocalizedString("matchthree_help_info");
	}

	/// <summary>
	/// Fixed per-monster positions for the two orientations. NONE, or any orientation other than
	/// these two, returns (0, 0).
	/// </summary>
	Vector2 GetImagePos(int index, LevelOrientation orientation)
	{
		Vector2 pos = Vector2.zero;

		MonsterType monster = GetMonsterTypeFromLevel(index);
		switch(monster)
		{
		case MonsterType.GRIM_REAPER : 
			if(orientation == LevelOrientation.HORIZONTAL)
			{
				pos.x = 270f;
				pos.y = 300f;
			}
			else if(orientation == LevelOrientation.VERTICAL)
			{
				pos.x = 120f;
				pos.y = 436f;
			}
			break;
		case MonsterType.MUMMY :
			if(orientation == LevelOrientation.HORIZONTAL)
			{
				pos.x = 248f;
				pos.y = 294f;
			}
			else if(orientation == LevelOrientation.VERTICAL)
			{
				pos.x = 100f;
				pos.y = 440f;
			}
			break;
		case MonsterType.SCARECROW :
			if(orientation == LevelOrientation.HORIZONTAL)
			{
				pos.x = 260f;
				pos.y = 316f;
			}
			else if(orientation == LevelOrientation.VERTICAL)
			{
				pos.x = 160f;
				pos.y = 456f;
			}
			break;
		case MonsterType.VAMPIRE : 
			if(orientation == LevelOrientation.HORIZONTAL)
			{
				pos.x = 246f;
				pos.y = 324f;
			}
			else if(orientation == LevelOrientation.VERTICAL)
			{
				pos.x = 166f;
				pos.y = 465f;
			}
			break;
		case MonsterType.GHOST:
			if(orientation == LevelOrientation.HORIZONTAL)
			{
				pos.x = 286f;
				pos.y = 288f;
			}
			else if(orientation == LevelOrientation.VERTICAL)
			{
				pos.x = 120f;
				pos.y = 428f;
			}
			break;
		case MonsterType.FRANKENSTEIN:
			if(orientation == LevelOrientation.HORIZONTAL)
			{
				pos.x = 248f;
				pos.y = 294f;
			}
			else if(orientation == LevelOrientation.VERTICAL)
			{
				pos.x = 100f;
				pos.y = 440f;
			}
			break;
		case MonsterType.JACK_O_LANTERN:
			if(orientation == LevelOrientation.HORIZONTAL)
			{
				pos.x = 264f;
				pos.y = 300f;
			}
			else if(orientation == LevelOrientation.VERTICAL)
			{
				pos.x = 140f;
				pos.y = 460f;
			}
			break;
		case MonsterType.WEREWOLF:
			if(orientation == LevelOrientation.HORIZONTAL)
			{
				pos.x = 286f;
				pos.y = 300f;
			}
			else if(orientation == LevelOrientation.VERTICAL)
			{
				pos.x = 140f;
				pos.y = 436f;
			}
			break;
		case MonsterType.WITCH:
			if(orientation == LevelOrientation.HORIZONTAL)
			{
				pos.x = 290f;
				pos.y = 285f;
			}
			else if(orientation == LevelOrientation.VERTICAL)
			{
				pos.x = 156f;
				pos.y = 436f;
			}
			break;
		case MonsterType.ZOMBIE:
			if(orientation == LevelOrientation.HORIZONTAL)
			{
				pos.x = 274f;
				pos.y = 294f;
			}
			else if(orientation == LevelOrientation.VERTICAL)
			{
				pos.x = 110f;
				pos.y = 436f;
			}
			break;
		}
		
		return pos;
	}

	/// <summary>
	/// Fills m_helpImgList with cached sprites for the last pending entry. It relies on
	/// m_monsterIntro having already been set by GetHelpInfo for that same entry.
	/// </summary>
	void ShowIntroInfo(LevelOrientation currentLevelOrientation)
	{
		m_helpImgList.Clear();
		m_powerUpTutorial = false;

		//if survivalmode/store help dont load
		if(m_isSurvivalHelp)
		{
			return;
		}

		// Reads the same last entry as GetHelpInfo, since m_levelIndex.Count equals
		// m_helpInfoCountToShow.
		int index = m_levelIndex[m_levelIndex.Count-1];

		if(m_monsterIntro)
		{
			m_helpImgList.Add(m_imageList[index]);
			m_helpImgList[0].SetPos(GetImagePos(index, currentLevelOrientation));

		}else{//other level intro

			int monsterCount = monster_intro_levels.Length;

			// Subtracting the monster count maps back to m_Other_Intro_Levels: combined 10 gives
			// level 3 (POWERUP_LEVEL) and 12 gives level 8 (POWERUP2_LEVEL). Any other non-monster
			// entry adds no image and leaves m_powerUpTutorial false.
			if(POWERUP_LEVEL == m_Other_Intro_Levels[index - monsterCount])
			{
				m_helpImgList.Add(m_imageList[monsterCount]);
				m_helpImgList.Add(m_imageList[monsterCount+1]);

				// Positions are set only for horizontal; in vertical the sprites keep whatever
				// position they last had.
				if(currentLevelOrientation == LevelOrientation.HORIZONTAL)
				{
					m_helpImgList[0].SetPos(244f, 316f);
					m_helpImgList[1].SetPos(690f, 200f);
				}

				m_powerUpTutorial = true;

			}else if(POWERUP2_LEVEL == m_Other_Intro_Levels[index - monsterCount]){

				m_helpImgList.Add(m_imageList[monsterCount+2]);
				m_helpImgList.Add(m_imageList[monsterCount+3]);
				m_helpImgList.Add(m_imageList[monsterCount+4]);
				
				if(currentLevelOrientation == LevelOrientation.HORIZONTAL)
				{
					m_helpImgList[0].SetPos(226f, 370f);
					m_helpImgList[1].SetPos(732f, 268f);
					m_helpImgList[2].SetPos(254f, 188f);
				}
				m_powerUpTutorial = true;

			}
		}
	}

	/// <summary>
	/// Titles for the non-monster combined indices 10 to 15, where 10 and 12 are both power-up
	/// intros. Any other index gives an empty title.
	/// </summary>
	string GetTitleFromIndex(int index)
	{
		string title = string.Empty;

		switch(index)
		{
		case 10: title = "POWER-UPS"; break;
		case 11: title = "MATCH TWO"; break;
		case 12: title = "POWER-UPS"; break;
		case 13: title = "MEMORY DOORS"; break;
		case 14: title = "NIGHT MODE"; break;
		case 15: title = "MATCH THREE"; break;
		}

		return title;
	}

	/// <summary>
	/// Shows the panel for the last pending entry, or the survival text when SurvivalHelp is set.
	/// It chooses the title, text and m_monsterIntro first, then ShowIntroInfo picks the images,
	/// then the background scale and positions follow from whether a power-up or survival layout is
	/// needed.
	/// </summary>
	public void GetHelpInfo(LevelOrientation orientation)
	{
		// Left offset for the help text, which is written left-aligned at centre minus halfBg.
		// Non-monster and survival entries add 50, and power-up or survival layouts add 48 more.
		// For a background 600 wide, a horizontal monster entry starts at 480 - 220 = 260 and a
		// survival entry at 480 - 318 = 162.
		float halfBg = m_helpBG.width *.5f - 80f;
		
		Vector2 levelInfo = Vector2.zero;

		Vector2 helpTitleInfo = Vector2.zero;
		Vector2 helpInfo = Vector2.zero;


		string title = string.Empty;
		string helpTextInfo = string.Empty;

		//If this is survival mode help override help info
		if(m_isSurvivalHelp)
		{
			halfBg += 50f;
			title = "SURVIVAL";
			helpTextInfo = GameTextManager.GetLocalizedString("survival_help_info") + "\n\n" + GameTextManager.GetLocalizedString("mode_selection_store_tip");

		}else{

			// The last pending entry. For level 3, IsHelpLevel stores [1, 10], so the power-up
			// intro (10) shows before the zombie (1).
			int index = m_levelIndex[m_helpInfoCountToShow - 1];

			if(index < monster_intro_levels.Length)
			{
				m_monsterIntro = true;
			}else{
				halfBg += 50f;
				m_monsterIntro = false;
			}

			if(m_monsterIntro)
			{
				//monster techdesign info here
				title = GetMonsterNameFromLevel(index);
			}else{
				//hard code other helpers here
				title = GetTitleFromIndex(index);
			}

			helpTextInfo = m_helpTextList[index];
		}

		// Must follow the m_monsterIntro assignment above, and must come before the layout check
		// below because it sets m_powerUpTutorial.
		ShowIntroInfo(orientation);

		if(m_powerUpTutorial || SurvivalHelp)
		{
			halfBg += 48f;

			if(SurvivalHelp)
			{
				m_helpBG.SetScale(1.3f, 1.4f);
			}else{
				m_helpBG.SetScale(1.4f, 1.3f);
			}

			if(orientation == LevelOrientation.HORIZONTAL)
			{
				if(SurvivalHelp)
				{
					m_helpBG.SetPos(480f, 315f);
					m_helpTitle.SetPos(480f, 490f);

				}else{

					m_helpBG.SetPos(480f, 260f);
					m_helpTitle.SetPos(480f, 434f);
				}

				m_overlay.SetPos(480f, 320f);
				m_tapToContinue.SetPosition(480f, 60f);

			}else if(orientation == LevelOrientation.VERTICAL){

				m_tapToContinue.SetPosition(320f, 60f);

				//SurvivalHelp
				if(SurvivalHelp)
				{
					m_helpBG.SetPos(320f, 440f);
					m_helpTitle.SetPos(320f, 618f);

				}else{

					m_helpBG.SetPos(320f, 440f);
					m_helpTitle.SetPos(320f, 580f);
				}

				m_overlay.SetPos(320f, 480f);
			}

		}else{

			m_helpBG.SetScale(1f, 1f);

			if(orientation == LevelOrientation.HORIZONTAL)
			{
				m_tapToContinue.SetPosition(480f, 60f);
				
				m_helpBG.SetPos(480f, 300f);
				m_helpTitle.SetPos(480f, 434f);
				m_overlay.SetPos(480f, 320f);

			}else if(orientation == LevelOrientation.VERTICAL){
				m_tapToContinue.SetPosition(320f, 60f);
				
				m_helpBG.SetPos(320f, 440f);
				m_helpTitle.SetPos(320f, 580f);
				m_overlay.SetPos(320f, 480f);
			}
		}

		// Unhides the background, title, overlay, texts and the images just chosen.
		ShowHelp(true);

		if(orientation == LevelOrientation.HORIZONTAL)
		{
			levelInfo.x = 480f;
			levelInfo.y = 580f;

			helpTitleInfo.x = 480f;
			helpTitleInfo.y = 436f;

			helpInfo.x = 480f - halfBg;
			helpInfo.y = 360f;

			if(SurvivalHelp)
			{
				helpTitleInfo.y = 490f;
				helpInfo.y = 400f;
			}

		}else if(orientation == LevelOrientation.VERTICAL){

			levelInfo.x = 320f;
			levelInfo.y = 900f;

			helpTitleInfo.x = 320f;
			helpTitleInfo.y = 580f;

			helpInfo.x = 320f - halfBg;
			helpInfo.y = 500f;

			if(SurvivalHelp)
			{
				helpTitleInfo.y = 616f;
				helpInfo.y = 520f;
			}
		}

		// Survival help has no level label.
		if(!m_isSurvivalHelp)
		{
			// The localized "level" string is followed directly by the number, with no separator
			// added here.
			string tempTitle = GameTextManager.GetLocalizedString("level") + m_currentLevel;

			m_dynTextLevelInfo.Write(tempTitle,
			                         levelInfo.x,
			                         levelInfo.y,
			                         m_helpDepth+2, 
			                         gtTextAlignment.Center, 
			                         1);
		}

		m_helpText.Write(helpTextInfo,
		                 helpInfo.x,
		                 helpInfo.y,
		                 m_helpDepth+2, 
		                 gtTextAlignment.Left, 
		                 1);

		m_helpTitleText.Write(title, 
		                      helpTitleInfo.x,
		                      helpTitleInfo.y,
		                      m_helpDepth+2, 
		                      gtTextAlignment.Center, 
		                      1);
	}

	string GetInfoText()
	{
		return "Help Info";
	}

	/// <summary>
	/// Toggles every panel element together. Hiding also empties m_helpImgList, while the sprites
	/// stay in m_imageList for reuse, and outside survival mode it consumes the shown entry.
	/// </summary>
	public void ShowHelp(bool show)
	{
		m_helpBG.hidden = !show;
		m_helpTitle.hidden = !show;
		if(m_helpImgList != null)
		{
			for(int i = 0; i < m_helpImgList.Count; i++)
			{
				m_helpImgList[i].hidden = !show;
			}

			if(!show)
			{
				m_helpImgList.Clear();
			}
		}

		if(m_helpTitleText != null)
		{
			m_helpTitleText.Show(show);
		}
		m_overlay.hidden = !show;
		m_helpText.Show(show);
		m_tapToContinue.Show(show);

		if(!m_isSurvivalHelp)
			m_dynTextLevelInfo.Show(show);
		else
			m_dynTextLevelInfo.Show(false);

		if(!show)
		{
			if(!m_isSurvivalHelp)
			{
				// Pops the last pending entry, the one GetHelpInfo displayed. This needs at least
				// one pending entry, so each hide outside survival mode pairs with a preceding
				// GetHelpInfo.
				m_helpInfoCountToShow--;
				m_levelIndex.RemoveAt(m_helpInfoCountToShow);
			}
		}
	}

	void ResetValues()
	{
		m_helpInfoCountToShow = 0;

		if(m_levelIndex == null)
			m_levelIndex = new List<int>();
		else
			m_levelIndex.Clear();
	}

	/// <summary>
	/// Rebuilds the pending list for a level number, discarding any leftover entries. A level can
	/// match both tables: level 8 adds 5 (scarecrow) and 12 (second power-ups), while level 19 adds
	/// only 14. Returns whether any entry was found.
	/// </summary>
	public bool IsHelpLevel(int level)
	{
		ResetValues();

		for(int i = 0; i < monster_intro_levels.Length; i++)
		{
			if(monster_intro_levels[i] == level)
			{
				m_levelIndex.Add(i);
				m_currentLevel = level;
				m_helpInfoCountToShow++;
			}
		}

		for(int i = 0; i < m_Other_Intro_Levels.Length; i++)
		{
			if(m_Other_Intro_Levels[i] == level)
			{
				// Offset by the monster count so the value indexes the shared text and image
				// tables at 10 and above.
				m_levelIndex.Add(i + monster_intro_levels.Length);
				m_currentLevel = level;
				m_helpInfoCountToShow++;
			}
		}

		if(m_helpInfoCountToShow > 0)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// True once every entry from IsHelpLevel has been hidden with ShowHelp(false), or when none
	/// was found.
	/// </summary>
	public bool AllHelpShowed
	{
		get{
			bool showed = true;

			if(m_helpInfoCountToShow > 0)
				showed = false;
			
			return showed;
		}
	}

	/// <summary>
	/// While this is set, GetHelpInfo shows the survival text instead of a pending entry,
	/// ShowIntroInfo adds no images, and hiding does not consume an entry.
	/// </summary>
	public bool SurvivalHelp
	{
		get{ return m_isSurvivalHelp; }
		set{ m_isSurvivalHelp = value; }
	}
}
