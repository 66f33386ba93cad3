/*
 * Runs a timed memory-matching mini-game. Each level lays out a grid of door objects, every
 * visible object is secretly grouped with one or two partners, and the player opens doors until a
 * whole group is open; after a short delay the code decides whether they all belong together.
 * Start loads the long-lived sprites once and then calls SetupGame, which builds the grid, assigns
 * the groups and enters the TRANSITION state. From then on Update drives a per-frame state
 * machine: rotate alert, fade-in, help or tap prompt, play, then won or lost. Restart and
 * next-level requests come back through flags on the shared DialogManager, and results go out to
 * GamePlayerInfo, session tracking and achievements.
 */
using UnityEngine;
using System.Collections.Generic;

public class MatchGame : MonoBehaviour
{
    /// <summary>
    /// PAIR is set when a group matches. Once the win animation finishes, Update puts it back to
    /// IDLE, unless that match completed the level.
    /// </summary>
    private enum HeroAnimState
    {
        NONE=0,
        IDLE=1,
        PAIR=2,
        GAMEWON=3,
    }

    /// <summary>
    /// SetupGame leaves this at TRANSITION, or at ROTATE_DEVICE_ALERT first when the orientation
    /// changes. Update then moves it through HELP_INFO or TAP_TO_CONTINUE to STARTED, and play ends
    /// in WON or LOSE. NONE and PAUSE get no branch of their own in Update, so they fall through to
    /// the play code, which reads no taps unless the state is STARTED.
    /// </summary>
    private enum State : int
    {
        NONE = 0,
        PAUSE = 1,
        STARTED = 2,
        LOSE = 3,
        WON = 4,
        TAP_TO_CONTINUE = 5,
        HELP_INFO = 6,
        TRANSITION = 7,
		ROTATE_DEVICE_ALERT = 8,
    }

    /// <summary>
    /// Sets the starting values before Unity calls Start. The group size of 2 set here is what
    /// Start's LoadPairAnimEffect and LoadImages size their pools by, because SetGamePattern has
    /// not run yet at that point. Selecting QUEST_MODE changes shared static state in
    /// GamePlayerInfo.
    /// </summary>
    public MatchGame()
    {
        GamePlayerInfo.CurrentModeSelected = GamePlayerInfo.QUEST_MODE;

        // GetPatternIndex keeps this value when the selected level is above every entry of
        // MATCH_GAME_LEVELS, because its loop then ends without assigning an index.
        m_patternIndex = 3;
        m_matchObjectsList = new List<MatchObject>();
        m_matchObjectsEnabledList = new List<MatchObject>();
        m_totalMatchObjectsCount = 0;
        m_objectsOpen = 0;
        m_openObjIndices = new List<int>();
        m_maxObjForPair = 2;
        // m_delay is shared by two waits: the pause before CheckForMatch judges a full group, and
        // the pause before the won or lost dialog appears. Each user resets it to WAITING_TIME
        // after it runs out.
        m_delay = WAITING_TIME;
        m_clicks = 0;
        m_isNewBest = false;
        m_moves = 0;
        m_successfulPairs = 0;
        m_currentConsecutiveMatches = 0;
        m_isMatch = false;
        m_gameState = State.NONE;
        m_heroAnimState = HeroAnimState.NONE;
        m_timeForGame = 60.0f;
        m_gameTimeElapsed = 0.0f;
        m_prevGameOrientation = LevelOrientation.NONE;
        m_currentLevel = 0;
    }

    /// <summary>
    /// Sentinel value. It is compared with GetHiddenDialogIndex's result to choose between creating
    /// a new dialog and re-showing a hidden one. In m_characterFloor it means that no hero is
    /// placed.
    /// </summary>
    private readonly int DOESNOT_EXIST = -1;
    /// <summary>
    /// Upper clamp for the stored best moves. A best value at or above it shows as "---" on the
    /// HUD. When nothing lower is stored, a finished game with fewer than 999 moves counts as a new
    /// best.
    /// </summary>
    private readonly int DEFAULT_MOVES = 999;

    /// <summary>
    /// Loads the layout for one level: grid size, per-row visible object counts, orientation, hero
    /// floor, group size, time limit, star thresholds, and monster names that AssignPairs must
    /// skip. A level without a case leaves every field as it was. The exception is
    /// m_characterFloor, which ResetGameData has just reset to DOESNOT_EXIST, so no hero is drawn
    /// for such a level.
    /// </summary>
    private void SetGamePattern(int level)
    {
        switch (level)
        {
            case 7:
                m_rows = 3;
                m_columns = 6;
                // The first entry is the top row on screen. The counts add up to the number of
                // visible objects, here 6+4+6 = 16. That total divides evenly into
                // m_maxObjForPair, giving 8 groups of 2, and AssignPairs draws whole groups until
                // no object is left.
                m_matchObjPattern = "6,4,6";
                m_lvlOrientation = LevelOrientation.HORIZONTAL;
                m_characterFloor = 2;
                m_maxObjForPair = 2;
                m_timeForGame = 60.0f;
                // Stored for the level by UpdateRating. UpdateCurrentSessionInfo parses a rating
                // in this form as the three-star and two-star move limits. Here 13 moves or fewer
                // earns 3 stars, 14 or 15 earns 2, and anything more earns 1.
                m_matchGameRating = "13;15";
                // Each name is matched as a substring of the monster sprite names in AssignPairs.
                // A monster that matches is left out of the pictures this level can use, while
                // candies are never excluded.
                m_monstersIgnoreString = "werewolf,ghost,grimreaper,mummy,scarecrow";
                break;
            case 13:
                m_rows = 5;
                m_columns = 4;
                m_matchObjPattern = "4,4,2,4,4";
                m_lvlOrientation = LevelOrientation.VERTICAL;
                m_characterFloor = 3;
                m_maxObjForPair = 2;
                m_timeForGame = 60.0f;
                m_matchGameRating = "15;17";
                if (level == 13)
                {
                    m_monstersIgnoreString = "ghost,grimreaper,mummy";
                }
                else if (level == 15)
                {
                    m_monstersIgnoreString = "ghost";
                }
                break;
            case 22:
                m_rows = 4;
                m_columns = 6;
                m_matchObjPattern = "6,6,4,6";
                m_lvlOrientation = LevelOrientation.HORIZONTAL;
                m_characterFloor = 3;
                m_maxObjForPair = 2;
                m_timeForGame = 90.0f;
                m_matchGameRating = "19;21";
                m_monstersIgnoreString = string.Empty;
                break;
            case 31:
                m_rows = 6;
                m_columns = 4;
                m_matchObjPattern = "4,4,2,4,4,4";
                m_lvlOrientation = LevelOrientation.VERTICAL;
                m_characterFloor = 3;
                m_maxObjForPair = 2;
                m_timeForGame = 90.0f;
                m_matchGameRating = "18;21";
                m_monstersIgnoreString = string.Empty;
                break;
            case 39:
                m_rows = 4;
                m_columns = 6;
                // Rows do not need equal counts when groups have three members: 6+5+4+6 = 21
                // objects make 7 groups. SetupGame hides the one missing object in row 1 at column
                // 2.
                m_matchObjPattern = "6,5,4,6";
                m_lvlOrientation = LevelOrientation.HORIZONTAL;
                m_characterFloor = 3;
                // From this level on, groups have three members. That triples the image pool per
                // picture, needs three door animations, and makes three opened doors count as one
                // move.
                m_maxObjForPair = 3;
                m_timeForGame = 90.0f;
                m_matchGameRating = "13;18";
                m_monstersIgnoreString = string.Empty;
                break;
            case 42:
                m_rows = 7;
                m_columns = 4;
                m_matchObjPattern = "4,4,2,2,4,4,4";
                m_lvlOrientation = LevelOrientation.VERTICAL;
                m_characterFloor = 4;
                m_maxObjForPair = 3;
                m_timeForGame = 90.0f;
                m_matchGameRating = "15;20";
                m_monstersIgnoreString = string.Empty;
                break;
            case 44:
                m_rows = 5;
                m_columns = 6;
                // 6+6+4+5+6 = 27 visible objects, which form 9 groups of three.
                m_matchObjPattern = "6,6,4,5,6";
                m_lvlOrientation = LevelOrientation.HORIZONTAL;
                m_characterFloor = 3;
                m_maxObjForPair = 3;
                m_timeForGame = 90.0f;
                m_matchGameRating = "17;21";
                m_monstersIgnoreString = string.Empty;
                break;
        }

        // Adjust the offset for iPhone
        if ( DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5
            && m_lvlOrientation == LevelOrientation.VERTICAL )
        {
            // The 88-unit shift is subtracted from the world y of the row backgrounds, fillers,
            // objects and hero. GetObjectClicked adds it back when mapping taps, and the HUD adds
            // it to its y positions. Horizontal levels and other devices use no shift.
            m_offsetYIphone5 = 88.0f;
        }
        else
        {
            m_offsetYIphone5 = 0.0f;
        }
    }

    /// <summary>
    /// Snaps the selected level onto an entry of GameConstants.MATCH_GAME_LEVELS. An exact match
    /// uses that entry. If the first larger entry is reached first, the code falls back to index 0
    /// rather than to the nearest entry below.
    /// </summary>
    private void GetPatternIndex()
    {
        int currentGameLevel = GamePlayerInfo.CurrentLevelSelected;

        for (int index = 0; index < GameConstants.MATCH_GAME_LEVELS.Length; ++index)
        {
            if (GameConstants.MATCH_GAME_LEVELS[index] == currentGameLevel)
            {
                m_patternIndex = index;
                break;
            }
            else if (GameConstants.MATCH_GAME_LEVELS[index] > currentGameLevel)
            {
                // Fall back to the first match level.
                m_patternIndex = 0;
                break;
            }
        }

        // Writes the resolved level back into GamePlayerInfo as well. The rating lookup, best-move
        // lookup and session tracking later read that value, so they all refer to the chosen match
        // level.
        GamePlayerInfo.CurrentLevelSelected = m_currentLevel = GameConstants.MATCH_GAME_LEVELS[m_patternIndex];
    }

    /// <summary>
    /// Stores the state and runs side effects only for the states that need them. HELP_INFO and
    /// TAP_TO_CONTINUE freeze the idle hero and hide the win animation behind their overlay.
    /// STARTED resumes the idle animation. Every other state is only stored.
    /// </summary>
    private void SetState(State state)
    {
        m_gameState = state;

        switch (state)
        {
            case State.HELP_INFO:
                m_helpInGame.GetHelpInfo(m_lvlOrientation);
                m_heroIdleAnim.PauseAnim(true);
                m_heroWinAnim.Hide(true);
                break;
            case State.TAP_TO_CONTINUE:
                UpdateHandleToTapResources(true);
                m_heroIdleAnim.PauseAnim(true);
                m_heroWinAnim.Hide(true);
                break;
            case State.STARTED:
                m_heroAnimState = HeroAnimState.IDLE;
                m_heroIdleAnim.PauseAnim(false);
                break;
			case State.ROTATE_DEVICE_ALERT:
				ShowRotateAlert( true );
				break;
        }
    }

    /// <summary>
    /// The order matters. The camera and DialogManager are looked up first because Update uses them
    /// every frame. GetPatternIndex sets m_currentLevel before SetupGame hands it to
    /// SetGamePattern. LoadResources creates the sprites and door animations that LoadImages,
    /// SetupGame and SetUpHud later position.
    /// </summary>
    private void Start()
    {
        m_cameraMain = GameObject.FindGameObjectWithTag("MainCamera");

        GameObject dialogManager = GameObject.Find("DialogManagerObject");
        // GameObject.Find returns null when no object named DialogManagerObject exists, and
        // calling GetComponent on null then throws. The scene therefore needs that object before
        // Start runs.
        m_dialogManager = (DialogManager)dialogManager.GetComponent("DialogManager");

        m_matchObjectsInEachRow = new List<MatchObject>[m_rows];
        for (int index = 0; index < m_matchObjectsInEachRow.Length; ++index)
        {
            m_matchObjectsInEachRow[index] = new List<MatchObject>();
        }

        GetPatternIndex();
        LoadResources();
        LoadImages();
        SetupGame();
    }

    /// <summary>
    /// Creates one hidden door-close animation per group member, because CheckForMatch plays one at
    /// each matched object's position at the same time. The count follows m_maxObjForPair as it
    /// stands when this is called.
    /// </summary>
    private void LoadPairAnimEffect()
    {
        m_doorsCloseAnim = new List<gtAnimatedSprite>();
        for (int index = 0; index < m_maxObjForPair; ++index)
        {
            gtAnimatedSprite doorCloseAnim = gtSpriteManager.AddAnimatedSprite(2, "MatchTwo/door_close/door_close_", 50, 6.0f, 1, false);
            doorCloseAnim.Hide(true);
            m_doorsCloseAnim.Add(doorCloseAnim);
        }
    }

    /// <summary>
    /// Creates the sprites that do not depend on the level: background and roof fillers for both
    /// orientations, hero animations, HUD, tap prompt, fade overlay and rotate alert. They stay
    /// hidden or unplaced until SetupGame, SetUpHud or the state handlers position and show them.
    /// It also takes the shared achievements and session records that this class writes to on win,
    /// loss, restart and next level.
    /// </summary>
    private void LoadResources()
    {
        m_achievementsInfo = AchievementsManager.CurrentAchievementsInfo;
        m_currentSessionLevelInfo = GameTrackingManager.CurrentSessionLevelInfo;

        m_fillerBgHorizontal = gtSpriteManager.AddSprite(1, "filler_bg_h", -20);
        m_fillerBgVertical = gtSpriteManager.AddSprite(1, "filler_bg_v", -20);
        m_fillerBgHorizontal.hidden = true;
        m_fillerBgVertical.hidden = true;

        m_fillerRoofHorizontal = gtSpriteManager.AddSprite(2, "filler_roof_h", 72);
        m_fillerRoofVertical = gtSpriteManager.AddSprite(2, "filler_roof_v", 72);
        m_fillerRoofHorizontal.hidden = true;
        m_fillerRoofVertical.hidden = true;

        m_heroWinAnim = gtSpriteManager.AddAnimatedSprite(2, "Hero/Harry/collected_all_candies/harry_collected_all_candies_", 50, 8.0f, 1, false);
        m_heroWinAnim.Hide(true);

        m_heroIdleAnim = gtSpriteManager.AddAnimatedSprite(2, "MatchTwo/matchtwo_idle/harry_yoyo_", 50, 7.0f, 1, true);
        m_heroIdleAnim.Hide(true);

        LoadPairAnimEffect();

        // SetUpHud gives the pause button its real position. Update polls it and CheckTap excludes
        // its rectangle.
        m_butPause = new Button(string.Empty, "Hud/pause", SpriteSheet.GAME_ASSETS, 0.0f, 0.0f, FontName.BUTTON_FONT, Color.white);

        m_spriteHudBg = gtSpriteManager.AddSprite(5, "hud_bg", 76);
        // Stretches the HUD bar horizontally so its width equals
        // GameConstants.SCREEN_SCALE_REFERENCE, whatever the sprite's own width is.
        m_spriteHudBg.SetScale(GameConstants.SCREEN_SCALE_REFERENCE / m_spriteHudBg.width, 1.0f);

        m_spriteHudTimeIcon = gtSpriteManager.AddSprite(2, "Hud/clock", 78);
        m_bestTrophyIcon = gtSpriteManager.AddSprite(2, "Hud/trophy", 78);
        m_bestTrophyIcon.SetScale(0.86f);

        float colorMultiplier = GameConstants.COLOR_MULTIPLIER;
        Color hudTextColor = new Color((98.0f * colorMultiplier), (188.0f * colorMultiplier), (230.0f * colorMultiplier));

        m_dynTxtGameTime = new DynamicText(FontName.HUD_FONT, hudTextColor);
        m_dynTextGameBestInfo = new DynamicText(FontName.HUD_FONT, hudTextColor);
        m_dynTxtMoves = new DynamicText(FontName.HUD_FONT, hudTextColor);
        m_dynTextLevelInfo = new DynamicText(FontName.HELP_FONT, Color.white);

        m_helpInGame = new HelpInGame();

        m_tapBG = gtSpriteManager.AddSprite(0, "ui/Dialog/dialog_box_small", 80);
        m_tapBG.hidden = true;

		// Get the localized strings ,if any
        string text = GameTextManager.GetLocalizedString("tap_to_continue");
        m_tapText = new Text(text, FontName.HUD_SMALL_FONT, 0.0f, 0.0f, 84, hudTextColor);
        m_tapText.Show(false);

        // Full-screen black overlay used by the TRANSITION state. Update sets its alpha from
        // m_transitionTime, so it fades from opaque to clear before play begins.
        m_transOverlay = gtSpriteManager.AddSprite(5, "flat", 74);

        float scaleX = GameConstants.SCREEN_SCALE_REFERENCE / m_transOverlay.width;
        m_transOverlay.SetScale(scaleX);
        m_transOverlay.SetColor(Color.black);
        m_transOverlay.SetPos(480.0f, 320.0f);
        m_transOverlay.hidden = true;

		// Rotate devide alert sprites
		m_rotateAlertBG = gtSpriteManager.AddSprite( 5, "sub_menu_bg", 81 );
		// Stretched on both axes to the reference size, so the alert background covers the screen
		// in either orientation.
		m_rotateAlertBG.SetScale( GameConstants.SCREEN_SCALE_REFERENCE / m_rotateAlertBG.width, GameConstants.SCREEN_SCALE_REFERENCE / m_rotateAlertBG.height );
		m_rotateAlertBG.SetPos(480.0f, 480.0f);
		m_rotateAlertBG.hidden = true;

		m_rotateAlertImage = gtSpriteManager.AddSprite( 5, "rotate_device", 82 );
		m_rotateAlertImage.hidden = true;

        // Checking first keeps the mini-game music running through restarts and scene reloads
        // instead of starting the track again.
        if (!AudioManager.IsPlayingThis(MusicFile.MINI_GAMES_BG))
        {
            AudioManager.PlayMusic(MusicFile.MINI_GAMES_BG, true);
        }
    }

    /// <summary>
    /// Sets the playable area for the current orientation. A horizontal level on IPAD or
    /// IPAD_RETINA spans x from 48 to 912, an equal 48-unit inset on each side of 960, so the
    /// Rect's width becomes 864. Every other horizontal case uses 0 to 960, and vertical levels use
    /// 0 to 640 by 0 to 960.
    /// </summary>
    private void UpdateScreenBounds()
    {
        float width;
        float height;

        m_screenBounds.xMax = m_screenBounds.xMin = m_screenBounds.yMax = m_screenBounds.yMin = 0.0f;

        width = height = 0.0f;

        switch (m_lvlOrientation)
        {
            case LevelOrientation.HORIZONTAL:
                width = 960.0f;
                height = 640.0f;
                if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD_RETINA
                    || DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD)
                {
                    width -= 48;
                    m_screenBounds.xMin = 48;
                }
                else
                {
                    m_screenBounds.xMin = 0;
                }
                break;
            case LevelOrientation.VERTICAL:
                width = 640.0f;
                height = 960.0f;
                break;
            default:
                break;
        }

        m_screenBounds.yMin = 0.0f;
        m_screenBounds.xMax = width;
        m_screenBounds.yMax = height;
    }

    /// <summary>
    /// Appends the 7 candy sprites, candy_1 to candy_7. Together with AddMonsterImages, each call
    /// adds a block of 17 pictures with the candies first, and AssignPairs treats each block of 17
    /// as one set of distinct pictures.
    /// </summary>
    private void AddCandyImages()
    {
        for (int index = 0; index < 7; ++index)
        {
            string image = "candy_" + (index + 1);
            m_objImages.Add(gtSpriteManager.AddSprite(2, image, 2));
        }
    }

    /// <summary>
    /// Maps 0 to 9 to a monster picture path. Any other index returns only the folder prefix. The
    /// ignore names in m_monstersIgnoreString are matched against these names, so "ghost" excludes
    /// index 7.
    /// </summary>
    private string GetMonsterImageName(int index)
    {
        string monsterImageName = "Monster/Front_Back/";

        switch (index)
        {
            case 0: monsterImageName += "vampire_front"; break;
            case 1: monsterImageName += "jol_front"; break;
            case 2: monsterImageName += "mummy_front"; break;
            case 3: monsterImageName += "scarecrow_front"; break;
            case 4: monsterImageName += "werewolf_front"; break;
            case 5: monsterImageName += "grimreaper_front"; break;
            case 6: monsterImageName += "frankenstein_front"; break;
            case 7: monsterImageName += "ghost_front"; break;
            case 8: monsterImageName += "witch_front"; break;
            case 9: monsterImageName += "zombie_front"; break;
        }
        return monsterImageName;
    }

    /// <summary>
    /// Appends the 10 monster sprites in GetMonsterImageName's order. Within each 17-image block
    /// they occupy positions 7 to 16.
    /// </summary>
    private void AddMonsterImages()
    {
        for (int index = 0; index < MAX_NO_OF_MATCH_OBJECTS; ++index)
        {
            string image = GetMonsterImageName(index);
            m_objImages.Add( gtSpriteManager.AddSprite(2, image, 2) );
        }
    }

    /// <summary>
    /// Builds m_objImages as m_maxObjForPair identical copies of the 17-picture set, so every
    /// member of a group can show its own sprite instance of the same picture. With groups of three
    /// the list holds 51 sprites, and copy k spans indices 17k to 17k+16.
    /// </summary>
    private void LoadImages()
    {
        m_objImages = new List<gtSprite>();

        for (int objIndex = 0; objIndex < m_maxObjForPair; ++objIndex)
        {
            AddCandyImages();
            AddMonsterImages();
        }

        HideImages();
    }

    /// <summary>
    /// Hides every pooled picture. AssignPairs later hands specific sprites to objects through
    /// SetImage.
    /// </summary>
    private void HideImages()
    {
        for (int index = 0; index < m_objImages.Count; ++index)
        {
            m_objImages[index].hidden = true;
        }
    }

    /// <summary>
    /// Hides every filler block in the list, including those left over from larger layouts.
    /// SetupGame shows again only the ones the current layout uses.
    /// </summary>
    private void HideFillersList(List<gtSprite> spriteList)
    {
        foreach (gtSprite sprite in spriteList)
        {
            sprite.hidden = true;
        }
    }

    private void HideFillers()
    {
        HideFillersList(m_rowFillersList);
        HideFillersList(m_rowFillersList2);
    }

    // Called when the dialog requests a restart of the level.
    private void LoadNewGame()
    {
        // Closes the doors left open by the abandoned attempt, using the indices that
        // GetObjectClicked recorded for them.
        for (int index = 0; index < m_objectsOpen; ++index)
        {
            m_matchObjectsEnabledList[m_openObjIndices[index]].UpdateObjectState(MatchObject.State.CLOSED);
        }

        foreach (MatchObject matchObjectEnabled in m_matchObjectsEnabledList)
        {
            matchObjectEnabled.Reset();
            matchObjectEnabled.Show(false);
        }
        HideFillers();
        m_matchObjectsEnabledList.Clear();
        // Setting STARTED directly, without SetState, only lets the next Update reach its rebuild
        // branch. The enabled list is now empty, which differs from m_rows * m_columns, so
        // SetupGame runs and moves the state to TRANSITION.
        m_gameState = State.STARTED; 
    }

    /// <summary>
    /// Opens the won or lost dialog, picking the type from m_gameState. Any other state does
    /// nothing. The dialog's orientation follows the level's orientation.
    /// </summary>
    private void ShowDialogScreen()
    {
        Dialog.Type dialogType = Dialog.Type.NONE;

        if (m_gameState == State.LOSE)
        {
            dialogType = Dialog.Type.LOSE_LEVEL;
        }
        else if (m_gameState == State.WON)
        {
            dialogType = Dialog.Type.WON_LEVEL;
            // A rotate-alert background still showing from the level start is hidden so it does
            // not sit on top of the win dialog.
            m_rotateAlertBG.hidden = true;
        }

        if (dialogType != Dialog.Type.NONE)
        {
            int hiddenIndex = m_dialogManager.GetHiddenDialogIndex(dialogType);

            Dialog.Orientation orientation = Dialog.Orientation.NONE;
            if (m_lvlOrientation == LevelOrientation.HORIZONTAL)
            {
                orientation = Dialog.Orientation.HORIZONTAL;
            }
            else if (m_lvlOrientation == LevelOrientation.VERTICAL)
            {
                orientation = Dialog.Orientation.VERTICAL;
            }

            // A dialog of this type that was shown before and is now hidden is re-displayed by its
            // index. Otherwise a new one is created, with this MatchGame passed in.
            if (hiddenIndex == DOESNOT_EXIST)
            {
                m_dialogManager.AddDialog(dialogType, orientation, this, 120);
            }
            else
            {
                m_dialogManager.DisplayDialog(hiddenIndex, orientation);
            }
        }
    }

    /// <summary>
    /// Shows or hides the "tap to continue" box together with a localized "level" label followed by
    /// the level number. When shown, the box is centred on the screen for the level's orientation.
    /// </summary>
    private void UpdateHandleToTapResources(bool show)
    {
        m_tapBG.hidden = !show;
        m_tapText.Show(show);

        string text = GameTextManager.GetLocalizedString("level") + m_currentLevel;

        m_dynTextLevelInfo.Show(show);

        if (show)
        {
            float posX = 0.0f, posY = 0.0f;
            if (m_lvlOrientation == LevelOrientation.HORIZONTAL)
            {
                posX = 480.0f;
                posY = 320.0f;
            }
            else if (m_lvlOrientation == LevelOrientation.VERTICAL)
            {
                posX = 320.0f;
                posY = 480.0f;
            }

            m_tapBG.SetPos(posX, posY);
            // The prompt text sits 20 units below the box centre and the level label 20 units
            // above it, so both fit inside the box.
            m_tapText.SetPosition(posX, posY - 20);
            m_dynTextLevelInfo.Write(text, posX, posY + 20, 84, gtTextAlignment.Center, 1.0f);
        }
    }

    /// <summary>
    /// Shows or hides the rotate-device alert at the centre of the level's orientation. The image
    /// is rotated so that it reads correctly for the way the device is held at that moment.
    /// </summary>
    private void ShowRotateAlert( bool show )
    {
        if ( show )
        {
            // Calculate the rotate alert position on screen
            Vector2 rotateAlertPosition = Vector2.zero;
            float rotateDeviceRotation = 0.0f;
            if ( m_lvlOrientation == LevelOrientation.VERTICAL )
            {
                rotateAlertPosition.x = 320.0f;
                rotateAlertPosition.y = 480.0f;

                // On a portrait level the image turns by -90 when the device reports
                // LandscapeLeft. It turns by 90 for any other reading, including LandscapeRight,
                // face up or unknown.
                if ( Input.deviceOrientation == DeviceOrientation.LandscapeLeft )
                {
                    rotateDeviceRotation = -90;
                }
                else
                {
                    rotateDeviceRotation = 90;
                }
            }
            else if ( m_lvlOrientation == LevelOrientation.HORIZONTAL )
            {
                rotateAlertPosition.x = 480.0f;
                rotateAlertPosition.y = 320.0f;

                // On a landscape level the rule is reversed: 90 when the device reports Portrait,
                // and -90 for any other reading.
                if ( Input.deviceOrientation == DeviceOrientation.Portrait )
                {
                    rotateDeviceRotation = 90;
                }
                else
                {
                    rotateDeviceRotation = -90;
                }
            }

            // Set the positions and rotations
            m_rotateAlertImage.SetPos( rotateAlertPosition );
            m_rotateAlertImage.transform.localEulerAngles = new Vector3( 0, 0, rotateDeviceRotation );
        }

        // The background is only switched on when it is hidden, and it is always switched off when
        // the alert closes. ShowDialogScreen and SetupGame can also hide it on their own.
        if (show)
        {
            if (m_rotateAlertBG.hidden)
            {
                m_rotateAlertBG.hidden = !show;
            }
        }
        else
        {
            m_rotateAlertBG.hidden = !show;
        }

        m_rotateAlertImage.hidden = !show;
	}

    /// <summary>
    /// Runs once per frame in a fixed priority order, and each step returns early when it takes
    /// over the frame. The order is: orientation enforcement, any open dialog (which freezes the
    /// game), restart and next-level requests, the pause button, the non-play states, and finally
    /// play itself. Play means rebuilding the grid when needed, judging a full group after a delay,
    /// reading taps, updating the HUD and timer, finishing door animations, and detecting the win.
    /// </summary>
    public void Update()
    {
        UpdateScreenOrientation();

        // While any dialog is showing, nothing below runs, so the timer, input and state machine
        // are frozen. The dialog's outcome arrives through the LevelRestart and LoadNextLevel
        // flags, which are read on a later frame.
        if (m_dialogManager.DialogList != null && m_dialogManager.DialogList.Count != 0)
        {
            return;
        }

        // Restart the game based on Dialog Manager call back method.
        if (m_dialogManager.LevelRestart)
        {
            // The session is closed as a restart before LoadNewGame. SetupGame opens a fresh
            // session when the next Update rebuilds the grid.
            m_currentSessionLevelInfo.m_resultTypeConsequence = SessionResultTypeConsequence.RESTART;
            UpdateCurrentSessionInfo();
            GameTrackingManager.CurrentSession.StopSession(ref m_currentSessionLevelInfo);
            LoadNewGame();
            m_dialogManager.LevelRestart = false;
            AudioManager.SetMusicVolume(MUSIC_VOLUME_NORMAL);
            return;
        }
        else
        {
            // Load the next level.
            if (m_dialogManager.LoadNextLevel)
            {
                m_currentSessionLevelInfo.m_resultTypeConsequence = SessionResultTypeConsequence.NEXT;
                UpdateCurrentSessionInfo();
                GameTrackingManager.CurrentSession.StopSession(ref m_currentSessionLevelInfo);
                AudioManager.SetMusicVolume(MUSIC_VOLUME_NORMAL);
                m_dialogManager.LoadNextLevel = false;

                // This overlay is not kept in a field. It blacks out the screen while
                // Application.LoadLevel replaces the scene with "Game".
                gtSprite transOverlay = gtSpriteManager.AddSprite(5, "flat", 120);
                float scaleX = GameConstants.SCREEN_SCALE_REFERENCE / transOverlay.width;
                transOverlay.SetScale(scaleX);
                transOverlay.SetPos(480.0f, 320.0f);
                transOverlay.SetColor(Color.black);

                Application.LoadLevel("Game");
                return;
            }
        }

        if (m_butPause != null)
        {
            if (m_butPause.Update())
            {
                // Re-shows a hidden pause dialog if one exists, otherwise adds one. Music is then
                // dimmed to MUSIC_VOLUME_PAUSED; restart and next level are the places that
                // restore MUSIC_VOLUME_NORMAL.
                int hiddenIndex = m_dialogManager.GetHiddenDialogIndex(Dialog.Type.PAUSE);

                Dialog.Orientation orientation = Dialog.Orientation.NONE;
                if (m_lvlOrientation == LevelOrientation.HORIZONTAL)
                {
                    orientation = Dialog.Orientation.HORIZONTAL;
                }
                else if (m_lvlOrientation == LevelOrientation.VERTICAL)
                {
                    orientation = Dialog.Orientation.VERTICAL;
                }

                if (hiddenIndex == DOESNOT_EXIST)
                {
                    m_dialogManager.AddDialog(Dialog.Type.PAUSE, orientation, this, 120);
                }
                else
                {
                    m_dialogManager.DisplayDialog(hiddenIndex, orientation);
                }
                AudioManager.SetMusicVolume(MUSIC_VOLUME_PAUSED);
                return;
            }
        }

		// Show the rotate alert briefly before starting the gameplay
		if ( m_gameState == State.ROTATE_DEVICE_ALERT )
		{
			// SetupGame sets the timer to ROTATE_ALERT_TIME (2.5 s). It counts down while it is
			// non-negative, so the alert closes on the first frame after it drops below zero. The
			// fade then begins.
			if ( m_rotateAlertTimer >= 0.0f )
			{
				m_rotateAlertTimer -= Time.deltaTime;
			}
			else
			{
				ShowRotateAlert( false );
				SetState( State.TRANSITION );
			}

			return;
		}
        else if (m_gameState == State.TRANSITION)
        {
            // ResetGameData sets m_transitionTime to 1, and it doubles as the overlay alpha. The
            // black overlay therefore fades from opaque to clear over about one second of frame
            // time.
            if (m_transitionTime > 0.0f)
            {
                float alpha = m_transitionTime;

                if (m_transOverlay.hidden)
                {
                    m_transOverlay.hidden = false;
                }

                m_transOverlay.SetAlpha(alpha);

                m_transitionTime -= Time.deltaTime;
                return;
            }
            else
            {
                // There is no return after the next state is chosen, so the rest of Update still
                // runs this frame. No taps are read there because the state is not STARTED, but
                // the HUD is refreshed.
                m_transOverlay.hidden = true;

                if (m_helpInGame.IsHelpLevel(m_currentLevel))
                {
                    SetState(State.HELP_INFO);
                }
                else
                {
                    SetState(State.TAP_TO_CONTINUE);
                }
            }
        }
        else if (m_gameState == State.WON || m_gameState == State.LOSE)
        {
            // m_delay gives a 0.4 s pause before the result dialog. Once ShowDialogScreen has run,
            // the open dialog stops later frames at the DialogList check, and m_delay is already
            // reset for its next use.
            if (m_delay > 0.0f)
            {
                m_delay -= Time.deltaTime;
                return;
            }

            m_delay = WAITING_TIME;

            ShowDialogScreen();

            return;
        }
        else if (m_gameState == State.HELP_INFO)
        {
            // A tap released anywhere outside the pause button closes the help. The game timer
            // only starts counting once the state is STARTED.
            if (CheckTap())
            {
                m_helpInGame.ShowHelp(false);
                SetState(State.STARTED);
            }
            return;
        }
        else if (m_gameState == State.TAP_TO_CONTINUE)
        {
            if (CheckTap())
            {
                UpdateHandleToTapResources(false);
                SetState(State.STARTED);
            }
            return;
        }

        // Setting up the player...player may have come from failure dialog or from level selection.
        if (m_matchObjectsEnabledList.Count != m_rows * m_columns)
        {
            // Any partly built list is reset and cleared first, because SetupGame appends every
            // grid slot again and would otherwise double the list.
            foreach (MatchObject matchObjectEnabled in m_matchObjectsEnabledList)
            {
                matchObjectEnabled.Reset();
                matchObjectEnabled.Show(false);
            }
            m_matchObjectsEnabledList.Clear();
            SetupGame();
            return; // return and assign pairs with a delay.
        }
        else
        {
            // A full group is open. Once m_delay runs out, CheckForMatch judges it. Until then
            // this branch returns before HandleInput, so no further doors can be opened.
            if (m_maxObjForPair == m_objectsOpen)
            {
                if (m_delay > 0.0f)            // Check for match with a delay.
                {
                    m_delay -= Time.deltaTime;
                    return;
                }

                m_delay = WAITING_TIME;
                CheckForMatch();
                return;
            }
            else
            {
                // Taps are ignored while a matched group's door animation plays (m_isMatch is
                // true) and in any state other than STARTED. UpdateTrackingDataHud is where the
                // time limit and the loss are checked, so the clock only runs through this path.
                if (!m_isMatch && m_gameState == State.STARTED)
                {
                    HandleInput();
                }

                UpdateTrackingDataHud();
            }
        }

        // Once the door animation of a match is done, show the closed door overlays.
        if (m_isMatch && m_doorsCloseAnim[0].IsAnimationCompleted())
        {
            // Clearing m_isMatch re-enables input. Only the first door animation is checked,
            // because CheckForMatch started all of them together. The matched objects keep a
            // closed-door overlay from now on, and their indices are dropped here, since
            // CheckForMatch kept them for this step.
            m_isMatch = false;        
            
            for (int index = 0; index < m_openObjIndices.Count; ++index)
            {
                m_matchObjectsEnabledList[m_openObjIndices[index]].DoorCloseOverlay.hidden = false;            
            }
            m_openObjIndices.Clear();

            // Open the last remaining group automatically.
            if (((m_totalMatchObjectsCount / m_maxObjForPair) - m_successfulPairs) == 1)
            {
                // For example, level 7 has 16 objects in groups of 2, so 8 groups. After the 7th
                // match, 8 - 7 = 1, and the two doors still closed and available are opened here
                // as if tapped. m_objectsOpen then equals m_maxObjForPair, so a later frame runs
                // CheckForMatch, which scores the last group, and the two extra clicks add one
                // move.
                for (int index = 0; index < m_matchObjectsEnabledList.Count; ++index)
                {
                    MatchObject matchObjectEnabled = m_matchObjectsEnabledList[index];
                    if (!matchObjectEnabled.isHidden)
                    {
                        if (matchObjectEnabled.state == MatchObject.State.CLOSED && matchObjectEnabled.IsAvailable)
                        {
                            matchObjectEnabled.UpdateObjectState(MatchObject.State.OPENED);
                            ++m_objectsOpen;
                            ++m_clicks;
                            m_moves = m_clicks / m_maxObjForPair;
                            if (null == m_openObjIndices)
                            {
                                m_openObjIndices = new List<int>();
                            }
                            m_openObjIndices.Add(index);
                        }
                    }
                }
            }
        }

        // Checked only after at least one match, because m_heroWinAnim is played after each
        // matched group. The level is won when matched groups times group size equals the visible
        // object count, for example 8 * 2 = 16 on level 7.
        if (m_successfulPairs > 0)
        {
            if (m_heroWinAnim.IsAnimationCompleted())
            {
                // All pairs have been found...level successfully completed.
                if ((m_successfulPairs * m_maxObjForPair) == m_totalMatchObjectsCount)
                {
                    int bestMoves = GetBestMoves();

                    // Beating the stored best, which GetBestMoves clamps to 999, marks a new best.
                    // The flag is exposed through IsBestScore and recorded in the session info.
                    if (bestMoves > m_moves)
                    {
                        m_isNewBest = true;
                    }

                    // Update the moves and state.
                    GamePlayerInfo.UpdateQuestModeLevelWon(GamePlayerInfo.CurrentLevelSelected, m_moves, false, false);

                    // The win is recorded first. From the next frame the WON branch waits m_delay
                    // and then opens the won dialog.
                    m_gameState = State.WON;

                    m_currentSessionLevelInfo.m_resultType = SessionResultType.WON;
                    UpdateCurrentSessionInfo();
                    AudioManager.PlaySfx(SfxFile.MINIGAME_WON);
                    m_achievementsInfo.CheckQuestLevelAchievements();
                }
                else
                {
                    // Between groups, the win animation is hidden and the idle animation resumes
                    // once the pair celebration has completed.
                    if (m_heroAnimState == HeroAnimState.PAIR)
                    {
                        m_heroWinAnim.Hide(true);
                        m_heroIdleAnim.PlayAnim();
                        m_heroAnimState = HeroAnimState.IDLE;
                    }
                }
            }
        }
    }    

    // Handles the Touch for the continue text.
    private bool CheckTap()
    {
        // Only the first touch counts, and only in the frame it is released (TouchPhase.Ended). A
        // release inside the pause button's rectangle is rejected, so pressing pause does not also
        // dismiss the overlay.
        bool isTap = false;
        Vector3 actualPosition = Vector3.zero;

        if (Input.touchCount > 0)
        {            
            Touch touch = Input.touches[0];
            if (touch.phase == TouchPhase.Ended)
            {
                actualPosition = m_cameraMain.camera.ScreenToWorldPoint(touch.position);
                isTap = true;
            }
        }
        if (isTap)
        {
            if (m_butPause.BoundingRect.Contains(actualPosition))
            {
                isTap = false;
            }
        }
        return isTap;
    }

    /// <summary>
    /// Judges the open objects as one group, then either scores them or closes them again. In both
    /// cases m_objectsOpen returns to 0. Update calls this only when m_objectsOpen equals
    /// m_maxObjForPair, so pairsList holds exactly one group's worth of objects.
    /// </summary>
    private void CheckForMatch()
    {
        List<MatchObject> pairsList = new List<MatchObject>();
        for (int index = 0; index < m_objectsOpen; ++index)
        {
            pairsList.Add(m_matchObjectsEnabledList[m_openObjIndices[index]]);
        }

        m_isMatch = false;

        // Continues only when the first object's MaxPairs equals the open count minus one, that is
        // 1 for pairs and 2 for triples. Otherwise the group fails without the position checks.
        if ((m_objectsOpen - 1) == pairsList[0].MaxPairs)
        {
            int count = 0;
            List<MatchObject.RowColInfo> previousPairInfo = pairsList[0].PairInfoList;
            // Each other open object must appear exactly once, by row and column, in the first
            // object's partner list, and the loop stops at the first miss. AssignPairs gives every
            // member the positions of all the others in its group, so a full count proves the open
            // set is one group.
            for (int index = 1; index < m_maxObjForPair; ++index)
            {
                MatchObject.RowColInfo newObjectRowColInfo = pairsList[index].RowColumnInfo;
                int cumulativeCount = 0;
                for (int pairIndex = 0; pairIndex < previousPairInfo.Count; ++pairIndex)
                {
                    if (previousPairInfo[pairIndex].Row == newObjectRowColInfo.Row
                        && previousPairInfo[pairIndex].Column == newObjectRowColInfo.Column)
                    {
                        ++cumulativeCount;
                    }
                }

                if (cumulativeCount == 1)
                {
                    ++count;
                }
                else
                {
                    break;
                }
            }

            // Check if its a match.
            if (count == m_objectsOpen - 1)
            {
                m_isMatch = true;
            }
        }

        if (m_isMatch)
        {
            ++m_successfulPairs;
            ++m_currentConsecutiveMatches;
            
            // The streak achievements are split by group size. Each is granted once, when the
            // consecutive-match count first reaches its threshold and the achievement is not
            // already made.
            if ( m_maxObjForPair == 2 )
            {
                // Match Two's specific achievements
                if ( !AchievementsManager.CurrentAchievementsInfo.IsAchievementMade( Achievement.GOT_MATCH_TWO_CONSECUTIVE_MATCHES_TARGET_1 )
                     && m_currentConsecutiveMatches >= AchievementsInfo.MATCH_TWO_CONSECUTIVE_MATCHES_TARGET_1 )
                {
                    AchievementsManager.CurrentAchievementsInfo.UpdateAchievementInfo( Achievement.GOT_MATCH_TWO_CONSECUTIVE_MATCHES_TARGET_1 );
                }
                if ( !AchievementsManager.CurrentAchievementsInfo.IsAchievementMade( Achievement.GOT_MATCH_TWO_CONSECUTIVE_MATCHES_TARGET_2 )
                     && m_currentConsecutiveMatches >= AchievementsInfo.MATCH_TWO_CONSECUTIVE_MATCHES_TARGET_2 )
                {
                    AchievementsManager.CurrentAchievementsInfo.UpdateAchievementInfo( Achievement.GOT_MATCH_TWO_CONSECUTIVE_MATCHES_TARGET_2 );
                }
            }
            else if ( m_maxObjForPair == 3 )
            {
                // Match Three's specific achievements
                if ( !AchievementsManager.CurrentAchievementsInfo.IsAchievementMade( Achievement.GOT_MATCH_THREE_CONSECUTIVE_MATCHES_TARGET_1 )
                     && m_currentConsecutiveMatches >= AchievementsInfo.MATCH_THREE_CONSECUTIVE_MATCHES_TARGET_1 )
                {
                    AchievementsManager.CurrentAchievementsInfo.UpdateAchievementInfo( Achievement.GOT_MATCH_THREE_CONSECUTIVE_MATCHES_TARGET_1 );
                }
                if ( !AchievementsManager.CurrentAchievementsInfo.IsAchievementMade( Achievement.GOT_MATCH_THREE_CONSECUTIVE_MATCHES_TARGET_2 )
                     && m_currentConsecutiveMatches >= AchievementsInfo.MATCH_THREE_CONSECUTIVE_MATCHES_TARGET_2 )
                {
                    AchievementsManager.CurrentAchievementsInfo.UpdateAchievementInfo( Achievement.GOT_MATCH_THREE_CONSECUTIVE_MATCHES_TARGET_2 );
                }
            }

            // Matched objects close and become unavailable, so tap handling and the auto-open step
            // skip them. Door animation i plays at pairsList[i]'s position, so m_doorsCloseAnim
            // needs at least m_objectsOpen entries. m_openObjIndices stays filled, so that Update
            // can show the door overlays when the animation ends.
            for (int index = 0; index < m_objectsOpen; ++index)
            {
                pairsList[index].UpdateObjectState(MatchObject.State.CLOSED);

                m_doorsCloseAnim[index].SetPos(pairsList[index].GetObjectSpritePosition());
                m_doorsCloseAnim[index].PlayAnim();
                m_heroIdleAnim.Stop();
                m_heroAnimState = HeroAnimState.PAIR;
                m_heroWinAnim.PlayAnim();
                m_heroWinAnim.loopCycles = 2;
                pairsList[index].IsAvailable = false;
            }
        }
        else
        {
            // A miss resets the streak and closes the open doors at once. The indices are cleared
            // here because no door animation will consume them.
            m_currentConsecutiveMatches = 0;
            // If it is not a match then shut the open doors.
            for (int index = 0; index < m_objectsOpen; ++index)
            {
                pairsList[index].UpdateObjectState(MatchObject.State.CLOSED);        
            }
            m_openObjIndices.Clear();	
        }
        m_objectsOpen = 0;
    }

    /// <summary>
    /// Reads the stored best for the selected level and clamps it to DEFAULT_MOVES. A level with no
    /// stored best is therefore treated as having 999, which is also the value that triggers "---"
    /// on the HUD.
    /// </summary>
    private int GetBestMoves()
    {
        int bestMoves = GamePlayerInfo.GetQuestModeTime(GamePlayerInfo.CurrentLevelSelected - 1, false);

        if ( bestMoves > DEFAULT_MOVES )
        {
            bestMoves = DEFAULT_MOVES;
        }

        return bestMoves;
    }

    // Updates the moves, time and best moves details.
    private void UpdateTrackingDataHud()
    {
        // The loss is raised when the allowed time is used up and the level is neither won nor
        // fully matched. Because Update stops calling this method once play is over, the loss is
        // recorded only once.
        if (m_timeForGame <= m_gameTimeElapsed
            && m_gameState != State.WON
            && m_successfulPairs * m_maxObjForPair != m_totalMatchObjectsCount)
        {
            m_gameState = State.LOSE;
            
            m_currentSessionLevelInfo.m_resultType = SessionResultType.LOST;
            UpdateCurrentSessionInfo();
            AudioManager.PlaySfx(SfxFile.TIME_UP_MINIGAMES);
        }

        if (m_gameState == State.STARTED
            && m_successfulPairs * m_maxObjForPair != m_totalMatchObjectsCount)
        {
            // The clock only advances in STARTED and stops as soon as every group is matched.
            // Prompts, dialogs and the fade therefore do not use up play time.
            m_gameTimeElapsed += Time.deltaTime;
        }

        Vector2 bestMovesXY = Vector2.zero;
        Vector2 movesXY = Vector2.zero;
        Vector2 timeXY = Vector2.zero;

        // The HUD text sits 20 to 22 units below the top of the playable area. Its x positions
        // depend on orientation and on the device fine-tuning below, which mirrors the icon
        // placement in SetUpHud.
        movesXY.y = m_screenBounds.yMax - 20;

        if (m_lvlOrientation == LevelOrientation.HORIZONTAL)
        {
            bestMovesXY.x = 75.0f;
            bestMovesXY.y = m_screenBounds.height - 22;

            timeXY.x = m_screenBounds.width * 0.5f + 155.0f;
            timeXY.y = m_screenBounds.height - 20;

            movesXY.x = 280.0f;

            if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD_RETINA
                || DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD)
            {
                bestMovesXY.x += 50.0f;
                timeXY.x += 44.0f;
            }
            else if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 && DeviceManager.Instance.ActualDevice == Device.WXGA)
            {
                bestMovesXY.x += 5.0f;
            }
            else if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 && DeviceManager.Instance.ActualDevice == Device.WSVGA)
            {
                bestMovesXY.x -= 15.0f;
            }
            else if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 && DeviceManager.Instance.ActualDevice == Device.WVGA)
            {
                bestMovesXY.x -= 25.0f;
            }
            else if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 || DeviceManager.Instance.CurrentReferenceDevice == Device.IOS_UNKNOWN_OR_NEW)
            {
                bestMovesXY.x -= 102.0f;
            }
        }
        else if (m_lvlOrientation == LevelOrientation.VERTICAL)
        {
            bestMovesXY.x = 65.0f;
            bestMovesXY.y = m_screenBounds.height - 20;

            timeXY.x = m_screenBounds.width * 0.5f + 120.0f;
            timeXY.y = m_screenBounds.height - 20;

            movesXY.x = 164.0f;

            if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD_RETINA
                || DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD)
            {
                bestMovesXY.x -= 40.0f;
            }
        }

        // The +1 makes the countdown round up to whole seconds. With 60 s allowed and 0.3 s
        // elapsed, 60.7 shows "1:00"; at 59.5 s elapsed, 1.5 shows "0:01". The loss check above
        // fires once the elapsed time reaches 60.
        float timeLeft = m_timeForGame - m_gameTimeElapsed + 1;

        if (m_gameState == State.TAP_TO_CONTINUE
            || m_gameState == State.HELP_INFO
            || m_gameState == State.TRANSITION)
        {
            // Before play starts, the full allowance is shown instead of a partly spent value.
            timeLeft = m_timeForGame;
        }

        int bestMoves = GetBestMoves();

        string moves = GameTextManager.GetLocalizedString("moves_hud") + m_moves;
        string time = string.Empty + GetTimeInMinutesAndSeconds(timeLeft);
        string bestMovesString = "---";

        // A real stored best is shown as a number. The clamped value 999 means none is stored and
        // is shown as "---".
        if (bestMoves < DEFAULT_MOVES)
        {
            bestMovesString = string.Empty + bestMoves;
        }

        // The vertical shift used on the IPHONE_5 reference device moves the HUD text up by the
        // same amount that the grid was moved down.
        movesXY.y += m_offsetYIphone5;
        timeXY.y += m_offsetYIphone5;
        bestMovesXY.y += m_offsetYIphone5;

        m_dynTxtMoves.Write(moves, movesXY.x, movesXY.y, 80, gtTextAlignment.Left, 1.0f);
        m_dynTxtGameTime.Write(time, timeXY.x, timeXY.y, 80, gtTextAlignment.Left, 1.0f);
        m_dynTextGameBestInfo.Write(bestMovesString, bestMovesXY.x, bestMovesXY.y, 80, gtTextAlignment.Left, 1.0f);
    }

    /// <summary>
    /// Formats whole seconds as minutes:seconds, with the seconds zero-padded. For example, 75.4
    /// gives 1 and 15, shown as "1:15", and 65 gives "1:05". The fractional part is dropped by the
    /// int casts.
    /// </summary>
    private string GetTimeInMinutesAndSeconds(float timeElapsed)
    {
        string seconds = string.Empty;
        int minutes = (int)(timeElapsed / 60);
        int sec = (int)timeElapsed % 60;
        if (sec < 10)
        {
            seconds = "0";
        }
        seconds += sec;
        return string.Empty + minutes + ":" + seconds;
    }

    /// <summary>
    /// Only the first touch, in the frame it begins, can open a door. A held or moving finger opens
    /// nothing more.
    /// </summary>
    private void HandleInput()
    {
        int touchCount = Input.touchCount;

        if (touchCount > 0)
        {
            // Get the touch.
            if (Input.touches[0].phase == TouchPhase.Began)
            {
                GetObjectClicked(Input.touches[0].position);
            }
        }
    }

    /// <summary>
    /// Opens the object at a grid slot by its row-major index, row * m_columns + column. Slots
    /// hidden by the level pattern are left alone.
    /// </summary>
    private void ShowMatchObject(int row, int column)
    {
        int index = row * m_columns + column;
        MatchObject matchObject = m_matchObjectsEnabledList[index];
        if (!matchObject.isHidden)
        {
            matchObject.UpdateObjectState(MatchObject.State.OPENED);
        }
    }

    /// <summary>
    /// Runs at the start of SetupGame, before SetGamePattern. It clears the per-attempt counters,
    /// hides any door animations still showing, and re-arms the one-second fade.
    /// </summary>
    private void ResetGameData()
    {
        m_totalMatchObjectsCount = 0;
        m_objectsOpen = 0;
        m_openObjIndices.Clear();
        m_characterFloor = DOESNOT_EXIST;
        m_isMatch = false;
        m_gameTimeElapsed = 0.0f;
        m_transitionTime = 1.0f;
        foreach (gtAnimatedSprite doorAnim in m_doorsCloseAnim)
        {
            doorAnim.Hide(true);
        }
    }

    /// <summary>
    /// Places both hero animations at the centre of one row, counted from the bottom. On level 13
    /// (5 rows, floor 3) y is 2.5 row heights, which is pattern row 2, the "2" row whose middle
    /// columns are hidden. In each level listed in SetGamePattern, floor f lands on pattern row f -
    /// 1, and that row has hidden middle columns.
    /// </summary>
    private void AddHeroCharacter()
    {
        if (DOESNOT_EXIST != m_characterFloor)
        {
            Vector2 heroPosition = Vector2.zero;
            heroPosition.y = (m_rowHeight * (m_rows - m_characterFloor)) + (m_rowHeight * 0.5f);
            heroPosition.y -= m_offsetYIphone5;

            if (m_lvlOrientation == LevelOrientation.HORIZONTAL)
            {
                heroPosition.x = 480.0f;
            }
            else if (m_lvlOrientation == LevelOrientation.VERTICAL)
            {
                heroPosition.x = 320.0f;
            }

            m_heroIdleAnim.SetPos(heroPosition);
            m_heroWinAnim.SetPos(heroPosition);
            m_heroIdleAnim.PlayAnim();
        }
    }

    private void ShowHorizontalBgRoof(bool show)
    {
        m_fillerBgHorizontal.hidden = !show;
        m_fillerRoofHorizontal.hidden = !show;
    }

    private void ShowVerticalBgRoof(bool show)
    {
        m_fillerBgVertical.hidden = !show;
        m_fillerRoofVertical.hidden = !show;
    }

    /// <summary>
    /// Shows the background and roof filler for the level's orientation and hides the other pair.
    /// SetupGame must already have positioned the row backgrounds, because the roof height is taken
    /// from the top row.
    /// </summary>
    private void UpdateFillersToGame()
    {
        Vector2 fillerBgPos = Vector2.zero, fillerRoofPos = Vector2.zero;
        Vector2 faceTubSize = Vector2.zero;

        if (m_lvlOrientation == LevelOrientation.HORIZONTAL)
        {
            ShowHorizontalBgRoof(true);
            ShowVerticalBgRoof(false);

            faceTubSize.x = 880; faceTubSize.y = 620;

            fillerBgPos.x = fillerRoofPos.x = 480;
            // The top row background is m_rowBgList[m_rows - 1], because SetupGame stacks the rows
            // upward from index 0. The roof is placed 108 units above that row's centre.
            fillerRoofPos.y = m_rowBgList[m_rows - 1].GetPos().y + 108;
            // Puts the background's top edge at y = 640, the horizontal screen height, by placing
            // its centre half its height below that edge.
            fillerBgPos.y = 320 + 320 - m_fillerBgHorizontal.height * 0.5f;

            if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD_RETINA
                || DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD)
            {
                faceTubSize.x -= 48;
            }

            m_fillerBgHorizontal.SetPos(fillerBgPos);
            m_fillerRoofHorizontal.SetPos(fillerRoofPos);
        }
        else if (m_lvlOrientation == LevelOrientation.VERTICAL)
        {
            ShowHorizontalBgRoof(false);
            ShowVerticalBgRoof(true);

            faceTubSize.x = 560; faceTubSize.y = 940;

            fillerBgPos.x = fillerRoofPos.x = 320;
            fillerRoofPos.y = m_rowBgList[m_rows - 1].GetPos().y + 108;
            fillerBgPos.y = 480 + 480 - m_fillerBgVertical.height * 0.5f;
            fillerBgPos.y += m_offsetYIphone5;

            m_fillerBgVertical.SetPos(fillerBgPos);
            m_fillerRoofVertical.SetPos(fillerRoofPos);
        }
    }

    /// <summary>
    /// Positions the pause button, HUD bar, clock and trophy icons, and then writes the HUD text
    /// once. The screen bounds are recalculated first because every position here is derived from
    /// them.
    /// </summary>
    private void SetUpHud()
    {
        UpdateScreenBounds();

        Vector2 hudBgPosition = Vector2.zero;
        Vector2 movesPosition = Vector2.zero, timePosition = Vector2.zero, bestMovesPosition = Vector2.zero;

        // Setting up the pause button.
        if (m_butPause != null)
        {
            // By default the pause button sits 24 units in from the right edge of the playable
            // area. Device-specific branches replace that value, and the first one that matches
            // decides.
            float posX = m_screenBounds.xMax - 24.0f;
            if ( DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD_RETINA
                || DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD )
            {
                if ( m_lvlOrientation == LevelOrientation.HORIZONTAL )
                {
                    posX = m_screenBounds.xMax - 32.0f;
                }
                else if ( m_lvlOrientation == LevelOrientation.VERTICAL )
                {
                    posX = m_screenBounds.xMax + 14.0f;
                }
            }
            else if ( DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 && DeviceManager.Instance.ActualDevice == Device.WXGA )
            {
                if ( m_lvlOrientation == LevelOrientation.HORIZONTAL )
                {
                    posX = 956;
                }
                else if ( m_lvlOrientation == LevelOrientation.VERTICAL )
                {
                    posX = m_screenBounds.xMax - 24.0f;
                }
            }
            else if ( DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 && DeviceManager.Instance.ActualDevice == Device.WSVGA )
            {
                if ( m_lvlOrientation == LevelOrientation.HORIZONTAL )
                {
                    posX = 936;
                }
                else if ( m_lvlOrientation == LevelOrientation.VERTICAL )
                {
                    posX = m_screenBounds.xMax - 24.0f;
                }
            }
            else if ( DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 || DeviceManager.Instance.CurrentReferenceDevice == Device.WVGA )
            {
                if ( m_lvlOrientation == LevelOrientation.HORIZONTAL )
                {
                    posX = 966;
                }
                else if ( m_lvlOrientation == LevelOrientation.VERTICAL )
                {
                    posX = m_screenBounds.xMax - 24.0f;
                }
            }
            else if ( DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 || DeviceManager.Instance.CurrentReferenceDevice == Device.IOS_UNKNOWN_OR_NEW )
            {
                if ( m_lvlOrientation == LevelOrientation.HORIZONTAL )
                {
                    posX = 1016;
                }
                else if ( m_lvlOrientation == LevelOrientation.VERTICAL )
                {
                    posX = m_screenBounds.xMax - 24.0f;
                }
            }
            // The same vertical shift used for the HUD text is added, so the button lines up with
            // the HUD bar.
            m_butPause.SetPosition(posX, m_screenBounds.yMax - 20 + m_offsetYIphone5);
        }

        switch (m_lvlOrientation)
        {
            case LevelOrientation.HORIZONTAL:
                hudBgPosition.x = m_screenBounds.width * 0.5f;

                bestMovesPosition.x = 300;
                timePosition.x = 610;

                movesPosition.x = 50;

                if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD_RETINA
                    || DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD)
                {
                    movesPosition.x += 50;
                }
                else if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 && DeviceManager.Instance.ActualDevice == Device.WXGA)
                {
                    movesPosition.x += 5;
                }
                else if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 && DeviceManager.Instance.ActualDevice == Device.WSVGA)
                {
                    movesPosition.x -= 15;
                }
                else if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 && DeviceManager.Instance.ActualDevice == Device.WVGA)
                {
                    movesPosition.x -= 65;
                }
                else if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 || DeviceManager.Instance.CurrentReferenceDevice == Device.IOS_UNKNOWN_OR_NEW)
                {
                    movesPosition.x -= 102;
                }

                // The bar, icons and text share one baseline 21 units below the top of the
                // playable area.
                movesPosition.y = bestMovesPosition.y = timePosition.y = hudBgPosition.y = m_screenBounds.height - 21;
                break;
            case LevelOrientation.VERTICAL:
                hudBgPosition.x = m_screenBounds.width * 0.5f;

                bestMovesPosition.x = 200;
                timePosition.x = 410;

                // In portrait, the trophy's x is derived from its own width. The device branches
                // below then nudge it.
                movesPosition.x = m_bestTrophyIcon.width - 10.0f;

                if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD_RETINA
                    || DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD)
                {
                    movesPosition.x -= 30;
                }
                else if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 && DeviceManager.Instance.ActualDevice == Device.WXGA)
                {
                    movesPosition.x += 5;
                }
                else if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 && DeviceManager.Instance.ActualDevice == Device.WSVGA)
                {
                    movesPosition.x -= 15;
                }
                else if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 || DeviceManager.Instance.CurrentReferenceDevice == Device.IOS_UNKNOWN_OR_NEW)
                {
                    movesPosition.x += 10;
                }

                movesPosition.y = bestMovesPosition.y = timePosition.y = hudBgPosition.y = m_screenBounds.height - 21 + m_offsetYIphone5;
                break;
        }

        // Set the hud and icon positions.
        if ((null != m_spriteHudBg) && (null != m_spriteHudTimeIcon) && (null != m_bestTrophyIcon))
        {
            m_spriteHudBg.SetPos(hudBgPosition);
            m_spriteHudTimeIcon.SetPos(timePosition);
            m_bestTrophyIcon.SetPos(movesPosition);
        }

        // Writes the HUD text straight away, so the correct values show during the fade and the
        // tap prompt.
        UpdateTrackingDataHud();
    }

    /// <summary>
    /// Destroys the pooled picture sprites' GameObjects and empties the list, so LoadImages can
    /// rebuild the pool for a new group size.
    /// </summary>
    private void ReleaseImages()
    {
        foreach (gtSprite game_object in m_objImages)
        {
            Destroy(game_object.gameObject);
        }

        m_objImages.Clear();
    }

    private void ReLoadObjImages()
    {
        ReleaseImages();
        LoadImages();
    }

    /// <summary>
    /// Adds door-close animations when the pool is smaller than the group size. The pool never
    /// shrinks, so after a three-per-group level the extra animation stays and is simply hidden by
    /// ResetGameData.
    /// </summary>
    private void ReloadPairAnimEffect()
    {
        if (m_doorsCloseAnim.Count < m_maxObjForPair)
        {
            for (int index = 0; index < m_maxObjForPair - m_doorsCloseAnim.Count; ++index)
            {
                gtAnimatedSprite doorCloseAnim = gtSpriteManager.AddAnimatedSprite(2, "MatchTwo/door_close/door_close_", 50, 6.0f, 1, false);
                doorCloseAnim.Hide(true);
                m_doorsCloseAnim.Add(doorCloseAnim);
            }
        }
    }

    /// <summary>
    /// Stores the level's star thresholds in GamePlayerInfo. UpdateCurrentSessionInfo later reads
    /// them back to rate the result.
    /// </summary>
    private void UpdateRating()
    {
        GamePlayerInfo.UpdateQuestModeRatings(m_currentLevel, m_matchGameRating);
    }

    /// <summary>
    /// Builds a full attempt. It resets the counters and opens a tracking session, loads the level
    /// pattern, lays out and reuses the row sprites, fills the grid with pooled objects, and hides
    /// the slots the pattern leaves empty. It then assigns the groups, places the hero and HUD, and
    /// enters TRANSITION, or the rotate alert first. Start calls it once, and Update calls it again
    /// after a restart has cleared the enabled list.
    /// </summary>
    private void SetupGame()
    {
        ResetGameData();
        m_currentSessionLevelInfo.ResetValues();
        GameTrackingManager.AddSession();
        GameTrackingManager.CurrentSession.StartSession();

        // This must come after ResetGameData. That way a level without a pattern keeps
        // m_characterFloor at DOESNOT_EXIST, while a level with a pattern overwrites it.
        SetGamePattern(m_currentLevel);

        UpdateScreenBounds();

        // Reload the pair animation effects if max objects per pair is changed.
        if (m_prevMaxObjPair != m_maxObjForPair)
        {
            // AssignPairs writes m_prevMaxObjPair at the end of each setup, and it starts at 0.
            // The first SetupGame therefore always rebuilds the image pool that Start built with
            // the constructor's group size of 2. Later setups rebuild it only when the group size
            // changes.
            ReloadPairAnimEffect();
            ReLoadObjImages();
        }

        if (null == m_rowBgList)
        {
            m_rowBgList = new List<gtSprite>();
        }

        if (null == m_rowDividersList)
        {
            m_rowDividersList = new List<gtSprite>();
        }

        if (null == m_rowFillersList)
        {
            m_rowFillersList = new List<gtSprite>();
        }

        if (null == m_rowFillersList2)
        {
            m_rowFillersList2 = new List<gtSprite>();
        }

        int index = 0;

        for (; index < m_rows; ++index)
        {
            gtSprite matchObjectRowBg = null;
            gtSprite rowDividers = null;

            // Row sprites from an earlier, larger layout are reused and shown again. New ones are
            // created only when this level has more rows than ever before.
            if (m_rowBgList.Count > index)
            {
                matchObjectRowBg = m_rowBgList[index];
                matchObjectRowBg.hidden = false;

                rowDividers = m_rowDividersList[index];
                rowDividers.hidden = false;
            }
            else
            {
                // Floors cycle through five images: rows 0 to 4 use memory_floor_1 to
                // memory_floor_5, and row 5 wraps back to memory_floor_1.
                int imageIndex = (index % 5) + 1;
                string imageFile = "memory_floor_" + imageIndex;

                matchObjectRowBg = gtSpriteManager.AddSprite(3, imageFile, -18);
                m_rowBgList.Add(matchObjectRowBg);

                rowDividers = gtSpriteManager.AddSprite(2, "floor_divider", -17);
                m_rowDividersList.Add(rowDividers); 
            }

            Vector2 rowBgPosition = Vector2.zero;
            if (m_lvlOrientation == LevelOrientation.HORIZONTAL)
            {
                rowBgPosition.x = 480.0f;
            }
            else if (m_lvlOrientation == LevelOrientation.VERTICAL)
            {
                rowBgPosition.x = 320.0f;
            }

            // m_rowHeight comes from the row background sprite's height. The hero, fillers, object
            // positions and tap-to-row mapping all use it. Rows stack upward from y = half a row
            // height.
            m_rowHeight = matchObjectRowBg.height;
            rowBgPosition.y = (m_rowHeight * 0.5f) + (index * m_rowHeight);
            rowBgPosition.y -= m_offsetYIphone5;

            matchObjectRowBg.SetPos(rowBgPosition);
            // Each divider sits one unit above its row's top edge.
            rowDividers.SetPos(rowBgPosition.x, rowBgPosition.y + (m_rowHeight * 0.5f) + 1);
        }

        // Two filler blocks per row, plus a second layer for each. Even indices go on the left
        // edge and odd indices on the right, mirrored with a negative x scale.
        for (int floorFillerCount = 0; floorFillerCount < (m_rows * 2); ++floorFillerCount)
        {
            gtSprite rowFiller = null;
            gtSprite rowFiller2 = null;

            if (m_rowFillersList.Count > floorFillerCount)
            {
                rowFiller = m_rowFillersList[floorFillerCount];
                rowFiller.hidden = false;

                rowFiller2 = m_rowFillersList2[floorFillerCount];
                rowFiller2.hidden = false;
            }
            else
            {
                rowFiller = gtSpriteManager.AddSprite(2, "floor_filler_block", -16);
                m_rowFillersList.Add(rowFiller);

                rowFiller2 = gtSpriteManager.AddSprite(2, "floor_filler_block2", -15);
                m_rowFillersList2.Add(rowFiller2);
            }

            int floorFillerIndex = floorFillerCount % 2;

            Vector2 fillerBlockPosition = Vector2.zero;
            float xOffset = 0.0f;

            if (m_lvlOrientation == LevelOrientation.VERTICAL)
            {
                if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD_RETINA
                    || DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD)
                {
                    // For portrait levels on IPAD devices, the blocks move a further quarter of
                    // their width outward, past the bounds.
                    xOffset = rowFiller.width / 4;
                }
            }

            if (floorFillerIndex == 0)
            {
                // Left side filler block.
                fillerBlockPosition.x = (m_screenBounds.xMin + (rowFiller.width / 4) - xOffset);
            }
            else if (floorFillerIndex == 1)
            {
                // Right side filler block.
                fillerBlockPosition.x = (m_screenBounds.xMax - (rowFiller.width / 4) + xOffset);
                rowFiller.SetScale(-1.0f, 1.0f);
            }

            // Two blocks share a row: index 5 gives (int)2.5 = 2, the right-hand block of row 2.
            int row = (int)(floorFillerCount * 0.5f);
            fillerBlockPosition.y = (m_rowHeight * 0.5f) + (row * m_rowHeight);
            fillerBlockPosition.y -= m_offsetYIphone5;

            rowFiller.SetPos(fillerBlockPosition);

            if (floorFillerIndex == 0)
            {
                // The second filler layer sits 85 units further out than the first, on the same
                // side.
                fillerBlockPosition.x -= 85;
            }
            else if (floorFillerIndex == 1)
            {
                fillerBlockPosition.x += 85;
                rowFiller2.SetScale(-1.0f, 1.0f);
            }

            rowFiller2.SetPos(fillerBlockPosition);
        }

        // Row backgrounds and dividers left over from a taller earlier layout are hidden. `index`
        // already equals m_rows here.
        if (index < m_rowBgList.Count)
        {
            for (; index < m_rowBgList.Count; ++index)
            {
                m_rowBgList[index].hidden = true;
                m_rowDividersList[index].hidden = true;
            }
        }

        float offset = 0.0f;
        if (m_lvlOrientation == LevelOrientation.HORIZONTAL)
        {
            // The width is split into m_columns + 1 equal gaps, with objects placed at each gap
            // boundary. Six horizontal columns give 960 / 7 ≈ 137.1, so objects sit at about 137,
            // 274 … 823. Four vertical columns give 640 / 5 = 128, so objects sit at 128 to 512.
            m_colWidth = (960.0f - (2 * offset)) / (m_columns + 1);
        }
        else if (m_lvlOrientation == LevelOrientation.VERTICAL)
        {
            m_colWidth = (640.0f - (2 * offset)) / (m_columns + 1);
        }

        if ((null != m_matchObjectsList) && (m_matchObjectsList.Count != m_rows * m_columns))
        {
            // The pool only grows. If it is already larger, objectsToAdd is negative and nothing
            // is added, and only the first m_rows * m_columns objects are used below.
            int objectsToAdd = (m_rows * m_columns) - m_matchObjectsList.Count;

            for (int index1 = 0; index1 < objectsToAdd; ++index1)
            {
                GameObject matchObject = (GameObject)(Instantiate(m_matchObjPrefab));
                MatchObject script = (MatchObject)matchObject.GetComponent("MatchObject");
                // Each object gets its own static door-close overlay sprite. Update shows it once
                // the object's group has been matched.
                script.DoorCloseOverlay = gtSpriteManager.AddSprite(2, "MatchTwo/door_close/door_close_4", 50);
                script.Show(false);
                m_matchObjectsList.Add(script);
            }
        }

        for (int row = 0; row < m_rows; ++row)
        {
            for (int column = 0; column < m_columns; ++column)
            {
                int index2 = row * m_columns + column;
                MatchObject matchObject = m_matchObjectsList[index2];
                matchObject.Reset();
                matchObject.RestoreOriginalState();
                Vector2 matchObjectPosition = Vector2.zero;
                matchObjectPosition.x = (column + 1) * m_colWidth;
                // Row 0 gets the highest y, so the first pattern entry is the top row on screen.
                // The enabled list is filled in row-major order, so slot (row, column) is at index
                // row * m_columns + column.
                matchObjectPosition.y = (m_rows - row - 1) * m_rowHeight + (m_rowHeight * 0.5f);
                matchObjectPosition.y -= m_offsetYIphone5;
                matchObject.Row = row;
                matchObject.Column = column;
                matchObject.SetObjectSprites(index2);
                matchObject.SetPosition(matchObjectPosition);

                matchObject.Show(true);
                matchObject.IsAvailable = true;
                matchObject.UpdateObjectState(MatchObject.State.CLOSED);

                m_matchObjectsEnabledList.Add(matchObject);
            }
        }

        // Hide the objects in the pattern that have less number of objects than maximum.
        if (m_matchObjPattern != null)
        {
            string[] pattern = m_matchObjPattern.Split(',');

            if (pattern.Length != m_rows)
            {
                // A pattern whose row count differs from m_rows ends setup here. Fillers, groups,
                // hero, rating and HUD are then not set up, and the state is left unchanged.
                return;
            }

            for (int row = 0; row < pattern.Length; ++row)
            {
                // The visible counts are summed into m_totalMatchObjectsCount. That total drives
                // the win check and the last-group auto-open.
                int columnCount = int.Parse(pattern[row]);
                m_totalMatchObjectsCount += columnCount;

                if (columnCount != m_columns)
                {
                    // Calculate the object need to be deleted.
                    int matchObjDelete = m_columns - columnCount;

                    // Calculate the start index to hide objects
                    int startColumn = columnCount / 2;
                    for (int deleteIndex = 0; deleteIndex < matchObjDelete; ++deleteIndex)
                    {
                        int modifiedIndex = m_columns * row + (startColumn + deleteIndex);
                        m_matchObjectsEnabledList[modifiedIndex].Show(false);
                    }
                }
            }
        }

        // The order matters. Fillers read the placed row backgrounds, AssignPairs reads the hidden
        // flags just set, and the hero uses m_rowHeight. SetUpHud refreshes the bounds and writes
        // the HUD text.
        UpdateFillersToGame();
        ResetTrackingData();
        AssignPairs();
        AddHeroCharacter();
        UpdateRating();
        SetUpHud();

        m_heroAnimState = HeroAnimState.IDLE;
        // The fade plays next, unless the check below switches to the rotate alert first. The
        // alert itself moves on to TRANSITION when its timer ends.
        m_gameState = State.TRANSITION;

		// Show the rotate alert if the orientation changes.
		if ( NotificationManager.Instance.CurrentScreenOrientation != m_lvlOrientation )
		{
            // Recording the level's orientation in NotificationManager means the alert appears
            // only when the orientation really changes between levels, not on every restart of the
            // same level.
            NotificationManager.Instance.CurrentScreenOrientation = m_lvlOrientation;
			m_rotateAlertTimer = ROTATE_ALERT_TIME;
			SetState( State.ROTATE_DEVICE_ALERT );
		}
		else
		{
			m_rotateAlertBG.hidden = true;
		}
    }

    /// <summary>
    /// Clears the per-attempt score counters: clicks, moves, matched groups, streak and the
    /// new-best flag.
    /// </summary>
    private void ResetTrackingData()
    {
        m_clicks = 0;
        m_isNewBest = false;
        m_moves = 0;
        m_successfulPairs = 0;
        m_currentConsecutiveMatches = 0;
    }

    /// <summary>
    /// Maps a screen touch to a grid slot and opens that object if it is visible, closed and still
    /// available. Each opening adds a click and records the slot index for CheckForMatch.
    /// </summary>
    private void GetObjectClicked(Vector2 screenPos)
    {
        int matchObjectIndex = 0;
        
        Vector2 position = screenPos;

        if (null != m_cameraMain)
        {
            position.x -= m_matchObjectsEnabledList[0].Rectangle.width * 0.5f;

            Vector2 actualPosition = (Vector2)(m_cameraMain.camera.ScreenToWorldPoint(position));
            actualPosition.y += m_offsetYIphone5;
            // Rows are counted down from the top. On a 3-row level, a tap at half a row height
            // gives 3 - 1 - 0 = 2, the bottom row.
            int rowClicked = m_rows - 1 - (int)(actualPosition.y / m_rowHeight);
            int colClicked = (int)((actualPosition.x - m_matchObjectsEnabledList[0].Rectangle.width * 0.5f) / m_colWidth);

            matchObjectIndex = rowClicked * m_columns + colClicked;

            if ((matchObjectIndex >= 0) && (m_matchObjectsEnabledList.Count > matchObjectIndex))
            {
                MatchObject matchObject = m_matchObjectsEnabledList[matchObjectIndex];
                // The row/column estimate only chooses a candidate. The object's own rectangle is
                // then tested against the unshifted touch point, so a tap between objects opens
                // nothing.
                actualPosition = (Vector2)(m_cameraMain.camera.ScreenToWorldPoint(screenPos));
                if (!matchObject.isHidden)
                {
                    if (matchObject.Rectangle.Contains(actualPosition) && (matchObject.state == MatchObject.State.CLOSED)
                        && matchObject.IsAvailable)
                    {
                        matchObject.UpdateObjectState(MatchObject.State.OPENED);
                        ++m_objectsOpen;
                        ++m_clicks;
                        // Moves are completed groups of clicks, using integer division: with
                        // groups of three, 7 clicks count as 2 moves.
                        m_moves = m_clicks / m_maxObjForPair;
                        if (null == m_openObjIndices)
                        {
                            m_openObjIndices = new List<int>();
                        }
                        m_openObjIndices.Add(matchObjectIndex);
                    }
                }
            }
        }
    }
    
    // Used to check which row is clicked in the playground.
    private int GetWhichRowClicked(Vector2 actualPos)
    {
        // Uses the same top-down row formula as GetObjectClicked but without the IPHONE_5 shift.
        // It returns -1 when there is no camera.
        if (null != m_cameraMain)
        {
            return m_rows - 1 - (int)(actualPos.y / m_rowHeight);
        }
        return -1;
    }
    
    /// <summary>
    /// Finds which visible object in the given row's list contains the point and returns its
    /// Column, or -1 if none does or the row is out of range.
    /// </summary>
    private int CheckWhichColumnHasBeenClicked(int forWhichRow, Vector2 currentPositionClicked)
    {
        int targetColumnFound = -1;

        if (forWhichRow < m_rows)
        {
            foreach (MatchObject matchObject in m_matchObjectsInEachRow[forWhichRow])
            {
                if (!matchObject.isHidden)
                {
                    if (matchObject.Rectangle.Contains(currentPositionClicked))
                    {
                        targetColumnFound = matchObject.Column;
                        break;
                    }
                }
            }
        }
        return targetColumnFound;
    }

	/// <summary>
	/// Randomly splits the visible objects into groups of m_maxObjForPair. It tells every member
	/// the positions of its partners and gives the whole group one picture, chosen without
	/// repetition, from candies and non-excluded monsters. Finally it records the group size used,
	/// which SetupGame compares on its next run.
	/// </summary>
	private void AssignPairs()
	{
		// Collect the visible objects that still need to be grouped.
		List<MatchObject> dynamicMatchObjects = new List<MatchObject>();
		foreach (MatchObject matchObjectEnabled in m_matchObjectsEnabledList)
		{
			if (!matchObjectEnabled.isHidden)
			{
				dynamicMatchObjects.Add(matchObjectEnabled);
			}
		}
		
		// m_objImages holds one 17-picture block per group member, so this is always 17, the
		// number of distinct pictures. Only the first block's names are checked, and the other
		// blocks repeat them.
		int maxObjImageCount = m_objImages.Count / m_maxObjForPair;
		string[] monstersToIgnore = m_monstersIgnoreString.Split(',');
		List<int> monstersList = new List<int>();
		for (int index = 0; index < maxObjImageCount; ++index)
		{
			bool addIndex = true;
			// Candies are always allowed. The ignore list is consulted only for monsters, and only
			// when it is not empty.
			if (m_objImages[index].name.Contains("candy"))
			{
				addIndex = true;
			}
			else if (string.Empty != m_monstersIgnoreString)
			{
				for (int ignoreIndex = 0; ignoreIndex < monstersToIgnore.Length; ++ignoreIndex)
				{
					if (m_objImages[index].name.Contains(monstersToIgnore[ignoreIndex]))
					{
						addIndex = false;
						break;
					}
				}
			}

			if (addIndex)
			{
				monstersList.Add(index);
			}
		}

		// Each pass removes m_maxObjForPair random objects and makes them one group. Pattern
		// totals that divide by the group size let this drain the list exactly.
		while (dynamicMatchObjects.Count != 0)
		{
			List<MatchObject> groupList = new List<MatchObject>();
			
			for (int index = 0; index < m_maxObjForPair; ++index)
			{
				int randomIndex = UnityEngine.Random.Range(0, dynamicMatchObjects.Count - index);
				MatchObject firstObj = dynamicMatchObjects[randomIndex];
				dynamicMatchObjects.Remove(firstObj);
				groupList.Add(firstObj);
			}

			// Set the pair info for all the objects of the group.
			for (int groupIndex = 0; groupIndex < groupList.Count; ++groupIndex)
			{
				// Every member receives the row and column of every other member, so in a group of
				// three each object holds two entries. CheckForMatch looks these up.
				for (int remainingGroupIndex = 0; remainingGroupIndex < groupList.Count; ++remainingGroupIndex)
				{
					if (remainingGroupIndex != groupIndex)
					{
						groupList[groupIndex].SetPair(groupList[remainingGroupIndex].RowColumnInfo);
					}
				}
			}

			// The chosen picture index is removed from the list, so no two groups in a level share
			// a picture.
			int randomMonsterIndex = UnityEngine.Random.Range(0, monstersList.Count);
			int randomImageIndex = monstersList[randomMonsterIndex];
			monstersList.RemoveAt(randomMonsterIndex);

			for (int index = 0; index < groupList.Count; ++index)
			{
				// Member i takes the same picture from block i. For picture 9 with groups of
				// three, that is sprites 9, 26 and 43, three separate instances of the same image.
				int combinedIndex = randomImageIndex + (maxObjImageCount * index);
				groupList[index].SetImage(m_objImages[combinedIndex]);
			}
		}
		// SetupGame compares this with the next level's group size to decide whether to rebuild
		// the image and animation pools.
		m_prevMaxObjPair = m_maxObjForPair;
	}

    /// <summary>
    /// Keeps the screen locked to the two orientations the level allows. When the level orientation
    /// changes, it first forces the default (LandscapeLeft or Portrait). After that it follows the
    /// physical device within the allowed pair. Any other device reading leaves the screen as it
    /// is, and Screen.orientation is written only when it differs.
    /// </summary>
    private void UpdateScreenOrientation()
    {
        ActualDeviceOrientation orientation = ActualDeviceOrientation.None;

        if (m_prevGameOrientation != m_lvlOrientation)
        {
            if (m_lvlOrientation == LevelOrientation.HORIZONTAL)
            {
                orientation = ActualDeviceOrientation.LandscapeLeft;
            }
            else if (m_lvlOrientation == LevelOrientation.VERTICAL)
            {
                orientation = ActualDeviceOrientation.Portrait;
            }
            m_prevGameOrientation = m_lvlOrientation;
        }

        if (m_lvlOrientation == LevelOrientation.HORIZONTAL)
        {
            if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
            {
                orientation = ActualDeviceOrientation.LandscapeRight;
            }
            else if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
            {
                orientation = ActualDeviceOrientation.LandscapeLeft;
            }
        }
        else if (m_lvlOrientation == LevelOrientation.VERTICAL)
        {
            if (Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown)
            {
                orientation = ActualDeviceOrientation.PortraitUpsideDown;
            }
            else if (Input.deviceOrientation == DeviceOrientation.Portrait)
            {
                orientation = ActualDeviceOrientation.Portrait;
            }
        }

        switch (orientation)
        {
            case ActualDeviceOrientation.Portrait:
                if (Screen.orientation != ScreenOrientation.Portrait)
                {
                    Screen.orientation = ScreenOrientation.Portrait;
                }
                break;
            case ActualDeviceOrientation.PortraitUpsideDown:
                if (Screen.orientation != ScreenOrientation.PortraitUpsideDown)
                {
                    Screen.orientation = ScreenOrientation.PortraitUpsideDown;
                }
                break;
            case ActualDeviceOrientation.LandscapeLeft:
                if (Screen.orientation != ScreenOrientation.LandscapeLeft)
                {
                    Screen.orientation = ScreenOrientation.LandscapeLeft;
                }
                break;
            case ActualDeviceOrientation.LandscapeRight:
                if (Screen.orientation != ScreenOrientation.LandscapeRight)
                {
                    Screen.orientation = ScreenOrientation.LandscapeRight;
                }
                break;
        }
    }

    public DialogManager DialogManager
    {
        get
        {
            return m_dialogManager;
        }
    }

    /// <summary>
    /// Move count of the current attempt: completed clicks divided by the group size.
    /// </summary>
    public int CurrentMoves
    {
        get
        {
            return m_moves;
        }
    }
    /// <summary>
    /// True once a finished attempt beat the stored best moves. ResetTrackingData resets it for
    /// each new attempt.
    /// </summary>
    public bool IsBestScore
    {
        get
        {
            return m_isNewBest;
        }
    }

    /// <summary>
    /// Unity calls this when the application is paused or resumed. On pause, the pause dialog is
    /// shown unless a dialog is already open, which freezes Update through the DialogList check.
    /// Music volume is left unchanged here.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            if (null != m_dialogManager)
            {
                if (null == m_dialogManager.DialogList || m_dialogManager.DialogList.Count == 0)
                {
                    int hiddenIndex = m_dialogManager.GetHiddenDialogIndex(Dialog.Type.PAUSE);

                    Dialog.Orientation orientation = Dialog.Orientation.NONE;
                    if (m_lvlOrientation == LevelOrientation.HORIZONTAL)
                    {
                        orientation = Dialog.Orientation.HORIZONTAL;
                    }
                    else if (m_lvlOrientation == LevelOrientation.VERTICAL)
                    {
                        orientation = Dialog.Orientation.VERTICAL;
                    }

                    if (hiddenIndex == DOESNOT_EXIST)
                    {
                        m_dialogManager.AddDialog(Dialog.Type.PAUSE, orientation, this, 120);
                    }
                    else
                    {
                        m_dialogManager.DisplayDialog(hiddenIndex, orientation);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills the session record with this attempt's level, time, moves and star rating. The candies
    /// and survival-round fields are set to -1 for this mode. It is called on loss, on win, and
    /// before a restart or next-level session is stopped.
    /// </summary>
    private void UpdateCurrentSessionInfo()
    {
        m_currentSessionLevelInfo.m_type = SessionType.MINIGAME_MATCH;
        m_currentSessionLevelInfo.m_levelNumber = m_currentLevel;
        m_currentSessionLevelInfo.m_candiesCollected = -1;
        m_currentSessionLevelInfo.m_timeTaken = m_gameTimeElapsed;
        m_currentSessionLevelInfo.m_bestScoreMade = m_isNewBest;
        m_currentSessionLevelInfo.m_bestTimeMade = false;

        float currentMoves = m_moves;        
        string minigameRating = GamePlayerInfo.GetQuestModeRating(GamePlayerInfo.CurrentLevelSelected - 1);
        // When no rating is stored for the level, GameConstants.DEFAULT_RATING_TIMES supplies the
        // two limits in the same "three-star;two-star" form.
        if (minigameRating.CompareTo(string.Empty) == 0)
        {
            minigameRating = GameConstants.DEFAULT_RATING_TIMES;
        }
        string[] ratings = minigameRating.Split(';');
        int maxThreeStarRating = int.Parse(ratings[0]);
        int maxTwoStarRating = int.Parse(ratings[1]);
        
        int starsEarned = 0;
        // With a rating of "13;15": 12 moves earn 3 stars, 15 earn 2, and 16 earn 1.
        if (currentMoves <= maxThreeStarRating)
        {
            starsEarned = 3;
        }
        else if (currentMoves > maxThreeStarRating && currentMoves <= maxTwoStarRating)
        {
            starsEarned = 2;
        }
        else
        {
            starsEarned = 1;
        }
        m_currentSessionLevelInfo.m_starRating = starsEarned;        

        m_currentSessionLevelInfo.m_movesMade = m_moves;
        m_currentSessionLevelInfo.m_numberOfSurvivalRoundsPassed = -1;
    }

    private State m_gameState;
    private HeroAnimState m_heroAnimState;

    /// <summary>
    /// Prefab that SetupGame instantiates to grow the object pool. It must carry a MatchObject
    /// component.
    /// </summary>
    public GameObject m_matchObjPrefab;

    private int m_rows;
    private int m_columns;
    private float m_timeForGame;
    private float m_gameTimeElapsed;
    /// <summary>
    /// The group size used by the last AssignPairs. It starts at 0, so the first setup rebuilds the
    /// pools.
    /// </summary>
    private int m_prevMaxObjPair;
    /// <summary>
    /// Fade counter for TRANSITION. It starts at 1 and is also used as the overlay alpha.
    /// </summary>
    private float m_transitionTime;
    private gtSprite m_bg;
    private gtSprite m_transOverlay;
    private DialogManager m_dialogManager;

    private string m_matchObjPattern;

    /// <summary>
    /// Pool of every MatchObject created so far. It only grows, and each layout uses its first
    /// m_rows * m_columns entries.
    /// </summary>
    private List<MatchObject> m_matchObjectsList;
    /// <summary>
    /// The objects of the current layout in row-major order, including pattern-hidden slots. Update
    /// rebuilds the grid whenever its count differs from m_rows * m_columns.
    /// </summary>
    private List<MatchObject> m_matchObjectsEnabledList;

    private List<gtSprite> m_rowBgList;
    private List<gtSprite> m_rowFillersList;
    private List<gtSprite> m_rowFillersList2;
    private List<gtSprite> m_rowDividersList;
    private List<MatchObject>[] m_matchObjectsInEachRow;

    // Floor the hero stands on.
    private int m_characterFloor;

    private gtAnimatedSprite m_heroIdleAnim;
    private gtAnimatedSprite m_heroWinAnim;

    private List<gtAnimatedSprite> m_doorsCloseAnim;    // one per object of a group.

    /// <summary>
    /// Visible objects in the current layout, the sum of the pattern row counts. The win and the
    /// last-group auto-open are measured against it.
    /// </summary>
    private int m_totalMatchObjectsCount;
    private LevelOrientation m_lvlOrientation;

    /// <summary>
    /// Doors opened since the last CheckForMatch. Update judges the group when this reaches
    /// m_maxObjForPair.
    /// </summary>
    private int m_objectsOpen;
    private float m_rowHeight;
    private float m_colWidth;
    private GameObject m_cameraMain;
    /// <summary>
    /// Enabled-list indices of the opened doors. After a match they are kept until the door
    /// animation ends, so the closed-door overlays can be shown.
    /// </summary>
    private List<int> m_openObjIndices;
    /// <summary>
    /// Objects per group: 2 or 3 in the listed levels. It sizes the image pool and door animations,
    /// and it divides clicks into moves.
    /// </summary>
    private int m_maxObjForPair;
    private float m_delay;
	private float m_rotateAlertTimer;

	private gtSprite m_rotateAlertBG;
	private gtSprite m_rotateAlertImage;

    private List<gtSprite> m_objImages;         // This is created to have a pool of images that can be changed as required during play
    private string m_monstersIgnoreString;

    /// <summary>
    /// Counts every door opened, including auto-opened ones. m_moves is derived from it.
    /// </summary>
    private int m_clicks;
    private int m_moves;
    private int m_successfulPairs;
    private int m_currentConsecutiveMatches;
    private bool m_isNewBest;

    private gtSprite m_fillerBgHorizontal;
    private gtSprite m_fillerBgVertical;
    private gtSprite m_fillerRoofHorizontal;
    private gtSprite m_fillerRoofVertical;

    /// <summary>
    /// Playable area from UpdateScreenBounds. HUD, pause button and filler positions are taken from
    /// it.
    /// </summary>
    private Rect m_screenBounds;
    private LevelOrientation m_prevGameOrientation;

    private int m_patternIndex;
    private bool m_isMatch;

    gtSprite m_spriteHudBg;

    gtSprite m_spriteHudMovesIcon;
    gtSprite m_spriteHudTimeIcon;
    gtSprite m_bestTrophyIcon;

    Button m_butPause;

    DynamicText m_dynTxtMoves;
    DynamicText m_dynTxtGameTime;
    DynamicText m_dynTextGameBestInfo;

    gtSprite m_tapBG;
    Text m_tapText;
    DynamicText m_dynTextLevelInfo;

    int m_currentLevel;

    private HelpInGame m_helpInGame;

    private SessionLevelInfo m_currentSessionLevelInfo;

    string m_matchGameRating;

    private AchievementsInfo m_achievementsInfo;

    /// <summary>
    /// 88 on the IPHONE_5 reference device in portrait levels, otherwise 0. It is subtracted from
    /// grid world positions and added to HUD positions.
    /// </summary>
    private float m_offsetYIphone5;

    private const int MAX_NO_OF_MATCH_OBJECTS = 10;
    /// <summary>
    /// Seconds to wait before judging a full group and before showing the result dialog.
    /// </summary>
    private const float WAITING_TIME = 0.4f;
	/// <summary>
	/// Seconds the rotate alert stays up before the fade starts.
	/// </summary>
	private const float ROTATE_ALERT_TIME = 2.5f;
    private const float MUSIC_VOLUME_NORMAL = 1.0f;
    private const float MUSIC_VOLUME_PAUSED = 0.3f;
}
