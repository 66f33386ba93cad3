/*
 * Builds and runs an animated menu scene: scrolling fog, two wandering monster shadows, flickering
 * lightning and lights, looping bats, a logo and a Play button. Start calls Init once to create
 * every sprite, and Appear and Disappear then toggle their visibility. Each Update first advances
 * all ambient animations through PlayAnimations and then handles one of three modes in priority
 * order: an open dialog, a walk in progress, or the idle scene waiting for Play. Pressing Play
 * starts a walk of the figure sprites upward; once it passes y 210, a localized information dialog
 * appears and the screen returns to idle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class iPhone5WarningScreen : MonoBehaviour
{
	/// <summary>
	/// Cleared and then refilled in Appear through CheckForAchievementNotificationsToBeShown, so
	/// entries from an earlier appearance never pile up.
	/// </summary>
	private List<Achievement> m_achievementsNotificationToBeShown = new List<Achievement>();

	private gtSprite m_background;

	private gtSprite m_midground;

	/// <summary>
	/// Five sprites each; Init lays the background fog 300 units apart, and FogAnimation scrolls it
	/// left at 30 units/s.
	/// </summary>
	private gtSprite[] m_fog_background;

	/// <summary>
	/// Five sprites each; Init spaces the foreground fog by 300 + m_offset, and FogAnimation
	/// scrolls it at 80 units/s.
	/// </summary>
	private gtSprite[] m_fog_foreground;

	private gtSprite m_topLight;

	private gtSprite m_downLeftLight;

	/// <summary>
	/// Four lights blinked together by the array overload of BlinkEffect, which hides at most one
	/// of them at a time.
	/// </summary>
	private gtSprite[] m_downRightLights;

	private gtSprite m_bottomWindowOverlay;

	private gtSprite m_topWindowOverlay;

	private gtSprite m_lineFillerStrip;

	private gtSprite m_lightningOverlay;

	/// <summary>
	/// Counts down in seconds; when it reaches zero the lightning overlays are shown and a new
	/// random interval is drawn.
	/// </summary>
	private float m_lightningTimer;

	private gtSprite[] m_otherLightningOverlays;

	/// <summary>
	/// Pool of six shadow sprites whose index matches GetMonsterShadowFile; a hidden sprite counts
	/// as free for ChangeMonster to hand out.
	/// </summary>
	private gtSprite[] m_shadowMonster;

	private AnimatingSpritebyAngle m_bottomMonsterShadow;

	private AnimatingSpritebyAngle m_topMonsterShadow;

	/// <summary>
	/// Passed by ref into MonsterAnimationMovement; true means the shadow is moving toward smaller
	/// x.
	/// </summary>
	private bool m_bottomShadowDirLeft = true;

	private bool m_topShadowDirLeft = true;

	private gtAnimatedSprite m_harryShadowAnim;

	private gtAnimatedSprite m_harryStairWalkAnim;

	/// <summary>
	/// Degrees, raised by 1 each walk frame and wrapped at 360, feeding the sideways sine sway of
	/// the walk.
	/// </summary>
	private float m_harryWalkAngle;

	private BatAnimation[] m_batAnim;

	private BatAnimation m_randomlyFlyBat;

	/// <summary>
	/// Set when Play is pressed and cleared when the dialog opens; while true, Update runs the walk
	/// instead of the button.
	/// </summary>
	private bool m_playClicked;

	private float m_toplightTimer;

	private float m_leftlightTimer;

	private float m_rightlightTimer;

	/// <summary>
	/// Sets both the foreground fog spacing and the fog wrap distance; with -40 the spacing is 260
	/// and the wrap jump is (300 - 40) * 5 = 1300.
	/// </summary>
	public float m_offset = -40f;

	private gtSprite m_logoBright;

	private Button m_butPlay;

	private Color m_fontColor;

	/// <summary>
	/// Set by HarryWalkAnimation once the figure passes y 210; Update reads it on the next frame to
	/// open the dialog.
	/// </summary>
	private bool m_walkCompleted;

	private MessageDialogBox m_messageDialogBox;

	private void Start()
	{
		this.Init();
	}

	private void ResetScreenParameters()
	{
		// Every sprite position in Init assumes this orthographic size and a camera centred on
		// (480, 320).
		Camera.mainCamera.orthographicSize = SceneManager.ORTHO_SIZE;
		Camera.mainCamera.transform.position = new Vector3(480f, 320f, Camera.mainCamera.transform.position.z);
		// Only one pending mode flag is consumed per call; when neither is set, both mode
		// selections are cleared to empty strings.
		if (GamePlayerInfo.UpdateQuestModeToBeSelected)
		{
			GamePlayerInfo.UpdateQuestModeToBeSelected = false;
		}
		else if (GamePlayerInfo.UpdateSurvivalModeToBeSelected)
		{
			GamePlayerInfo.UpdateSurvivalModeToBeSelected = false;
		}
		else
		{
			GamePlayerInfo.CurrentModeSelected = string.Empty;
			GamePlayerInfo.CurrentSubModeSelected = string.Empty;
		}
	}

	public void Appear()
	{
		this.m_background.hidden = false;
		this.m_midground.hidden = false;
		this.m_bottomMonsterShadow.Sprite.hidden = false;
		this.m_topMonsterShadow.Sprite.hidden = false;
		this.m_lineFillerStrip.hidden = false;
		this.m_bottomWindowOverlay.hidden = false;
		this.m_topWindowOverlay.hidden = false;
		// Flashes and lights start hidden so their timer-driven effects switch them on themselves.
		this.m_lightningOverlay.hidden = true;
		for (int i = 0; i < this.m_otherLightningOverlays.Length; i++)
		{
			this.m_otherLightningOverlays[i].hidden = true;
		}
		this.m_topLight.hidden = true;
		this.m_downLeftLight.hidden = true;
		for (int j = 0; j < this.m_downRightLights.Length; j++)
		{
			this.m_downRightLights[j].hidden = true;
		}
		for (int k = 0; k < this.m_fog_background.Length; k++)
		{
			this.m_fog_background[k].hidden = false;
		}
		for (int l = 0; l < this.m_fog_foreground.Length; l++)
		{
			this.m_fog_foreground[l].hidden = false;
		}
		this.m_logoBright.hidden = false;
		this.m_butPlay.SetHidden(false, true);
		ScreenManager._instance.sprCurtain.hidden = false;
		this.m_harryShadowAnim.Hide(true);
		this.m_harryStairWalkAnim.Hide(true);
		for (int m = 0; m < this.m_batAnim.Length; m++)
		{
			this.m_batAnim[m].Hide(true);
		}
		// The free-flying bat is shown, but its front view is stopped, so only its side view
		// moves.
		this.m_randomlyFlyBat.Hide(false);
		this.m_randomlyFlyBat.FrontView.Stop();
		// Runs again on every appearance so that a pending mode flag is consumed each time the
		// screen is shown.
		this.ResetScreenParameters();
		this.m_playClicked = false;
		this.m_walkCompleted = false;
		GameRatingManager.UpdateAllGameRatingInfo();
		this.m_achievementsNotificationToBeShown.Clear();
		AchievementsManager.CurrentAchievementsInfo.CheckForAchievementNotificationsToBeShown(ref this.m_achievementsNotificationToBeShown);
	}

	public void Disappear()
	{
		this.m_background.hidden = true;
		this.m_midground.hidden = true;
		this.m_lineFillerStrip.hidden = true;
		for (int i = 0; i < this.m_fog_background.Length; i++)
		{
			this.m_fog_background[i].hidden = true;
		}
		for (int j = 0; j < this.m_fog_foreground.Length; j++)
		{
			this.m_fog_foreground[j].hidden = true;
		}
		this.m_bottomMonsterShadow.Sprite.hidden = true;
		this.m_topMonsterShadow.Sprite.hidden = true;
		this.m_bottomWindowOverlay.hidden = true;
		this.m_topWindowOverlay.hidden = true;
		this.m_lightningOverlay.hidden = true;
		for (int k = 0; k < this.m_otherLightningOverlays.Length; k++)
		{
			this.m_otherLightningOverlays[k].hidden = true;
		}
		this.m_topLight.hidden = true;
		this.m_downLeftLight.hidden = true;
		for (int l = 0; l < this.m_downRightLights.Length; l++)
		{
			this.m_downRightLights[l].hidden = true;
		}
		this.m_logoBright.hidden = true;
		this.m_butPlay.SetHidden(true);
		this.m_harryShadowAnim.Hide(true);
		this.m_harryStairWalkAnim.Hide(true);
		for (int m = 0; m < this.m_batAnim.Length; m++)
		{
			this.m_batAnim[m].Hide(true);
		}
		this.m_randomlyFlyBat.Hide(true);
		ScreenManager._instance.sprCurtain.hidden = true;
	}

	/// <summary>
	/// Maps indices 0 to 5 to shadow sprite names, and any other index gives an empty string; Init
	/// builds its six-sprite pool from exactly these indices.
	/// </summary>
	public string GetMonsterShadowFile(int index)
	{
		string result = string.Empty;
		switch (index)
		{
		case 0:
			result = "frankenstien_shadow";
			break;
		case 1:
			result = "scarecrow_shadow";
			break;
		case 2:
			result = "mummy_shadow";
			break;
		case 3:
			result = "vampire_shadow";
			break;
		case 4:
			result = "zombie_shadow";
			break;
		case 5:
			result = "werewolf_shadow";
			break;
		}
		return result;
	}

	public void Init()
	{
		this.ResetScreenParameters();
		// This is 1/255; it scales 0–255 channel values into Color's 0–1 range, so 76 becomes
		// about 0.298.
		float invColor = 0.003921569f;
		this.m_fontColor = new Color(76f * invColor, 236f * invColor, 255f * invColor);
		this.m_background = gtSpriteManager.AddSprite(1, "mainmenu_background", -20);
		this.m_midground = gtSpriteManager.AddSprite(1, "mainmenu_midground", -18);
		this.m_lineFillerStrip = gtSpriteManager.AddSprite(5, "line_overlay", -17);
		this.m_fog_background = new gtSprite[5];
		for (int i = 0; i < this.m_fog_background.Length; i++)
		{
			this.m_fog_background[i] = gtSpriteManager.AddSprite(5, "fog", -19);
			// Both fog arrays use the same "Fog - i" names, so names repeat across the two sets.
			this.m_fog_background[i].name = "Fog - " + i;
		}
		this.m_fog_foreground = new gtSprite[5];
		for (int j = 0; j < this.m_fog_foreground.Length; j++)
		{
			this.m_fog_foreground[j] = gtSpriteManager.AddSprite(5, "fog", 88);
			this.m_fog_foreground[j].name = "Fog - " + j;
		}
		this.m_bottomWindowOverlay = gtSpriteManager.AddSprite(5, "bottom_windows", -13);
		this.m_topWindowOverlay = gtSpriteManager.AddSprite(5, "top_windows", -13);
		this.m_lightningOverlay = gtSpriteManager.AddSprite(5, "lightening_mask", -11);
		this.m_otherLightningOverlays = new gtSprite[6];
		this.m_otherLightningOverlays[0] = gtSpriteManager.AddSprite(5, "lightening_skull", -10);
		this.m_otherLightningOverlays[1] = gtSpriteManager.AddSprite(5, "light_on_stone1", -12);
		this.m_otherLightningOverlays[2] = gtSpriteManager.AddSprite(5, "light_on_stone2", -12);
		this.m_otherLightningOverlays[3] = gtSpriteManager.AddSprite(5, "lightening_wood1", -10);
		this.m_otherLightningOverlays[4] = gtSpriteManager.AddSprite(5, "lightening_wood2", -12);
		this.m_otherLightningOverlays[5] = gtSpriteManager.AddSprite(5, "lightening_wood3", -12);
		this.m_topLight = gtSpriteManager.AddSprite(5, "lights_menu/light_topmost", -12);
		this.m_downLeftLight = gtSpriteManager.AddSprite(5, "lights_menu/light_down_left", -12);
		this.m_downRightLights = new gtSprite[4];
		for (int k = 0; k < this.m_downRightLights.Length; k++)
		{
			this.m_downRightLights[k] = gtSpriteManager.AddSprite(5, "lights_menu/light_right_" + (k + 1), -12);
		}
		this.m_bottomMonsterShadow = new AnimatingSpritebyAngle();
		this.m_topMonsterShadow = new AnimatingSpritebyAngle();
		this.m_background.SetPos(480f, 400f);
		this.m_midground.SetPos(480f, 320f);
		this.m_lineFillerStrip.SetPos(570.5f, 256.5f);
		this.m_bottomWindowOverlay.SetPos(353.5f, 324.5f);
		this.m_topWindowOverlay.SetPos(156f, 482.5f);
		Vector2 pos = Vector2.zero;
		pos.x = 248f;
		// Places the overlay's centre half its height below y 640, so its top edge lines up with y
		// 640.
		pos.y = 640f - this.m_lightningOverlay.height * 0.5f;
		this.m_lightningOverlay.SetPos(pos);
		this.m_topLight.SetPos(176.5f, 573.5f);
		this.m_downLeftLight.SetPos(97.5f, 380.5f);
		this.m_otherLightningOverlays[0].SetPos(683f, 416f);
		this.m_otherLightningOverlays[1].SetPos(455.5f, 193f);
		this.m_otherLightningOverlays[2].SetPos(606.5f, 208.5f);
		this.m_otherLightningOverlays[3].SetPos(711f, 606f);
		this.m_otherLightningOverlays[4].SetPos(551.5f, 598.5f);
		this.m_otherLightningOverlays[5].SetPos(830f, 481f);
		this.m_downRightLights[0].SetPos(298f, 422.5f);
		this.m_downRightLights[1].SetPos(330f, 424f);
		this.m_downRightLights[2].SetPos(362f, 426.5f);
		this.m_downRightLights[3].SetPos(395f, 438.5f);
		for (int l = 0; l < this.m_fog_background.Length; l++)
		{
			// Background fog starts at x 0, 300, 600, 900 and 1200.
			this.m_fog_background[l].SetPos((float)(0 + l * 300), 402f);
		}
		for (int m = 0; m < this.m_fog_foreground.Length; m++)
		{
			// With the default m_offset of -40, foreground fog starts at x 0, 260, 520, 780 and
			// 1040 on y 40.
			this.m_fog_foreground[m].SetPos(0f + (float)m * (300f + this.m_offset), 40f);
		}
		this.m_shadowMonster = new gtSprite[6];
		for (int n = 0; n < this.m_shadowMonster.Length; n++)
		{
			this.m_shadowMonster[n] = gtSpriteManager.AddSprite(5, this.GetMonsterShadowFile(n), -15);
			// All six start hidden; only the two assigned below are then shown, which keeps the
			// hidden flag accurate as the free marker ChangeMonster relies on.
			this.m_shadowMonster[n].hidden = true;
		}
		this.m_topMonsterShadow.Sprite = this.m_shadowMonster[0];
		this.m_bottomMonsterShadow.Sprite = this.m_shadowMonster[1];
		this.m_topMonsterShadow.Sprite.hidden = false;
		this.m_bottomMonsterShadow.Sprite.hidden = false;
		this.m_bottomMonsterShadow.Sprite.SetPos(430f, 328f);
		this.m_topMonsterShadow.Sprite.SetPos(222f, 470f);
		this.m_harryShadowAnim = gtSpriteManager.AddAnimatedSprite(0, "harry_walk_mainmenu/harry_walk_", -15, 18f, 1, false);
		this.m_harryShadowAnim.SetPos(192f, 150f);
		// Uses the same frame prefix as the shadow walk but passes 6 instead of 18 as the fourth
		// argument; it gets no position here because HarryWalkAnimation copies the shared position
		// onto it.
		this.m_harryStairWalkAnim = gtSpriteManager.AddAnimatedSprite(0, "harry_walk_mainmenu/harry_walk_", -15, 6f, 1, false);
		this.InitBats();
		this.m_logoBright = gtSpriteManager.AddSprite(0, "ui/Others/game_logo", 80);
		this.m_logoBright.SetScale(0.9f);
		this.m_logoBright.SetPos(710f, 545f);
		this.m_butPlay = new Button(GameTextManager.GetLocalizedString("play"), "ui/Buttons/button_textured_rotated", SpriteSheet.ALPHA_1, 766f, 180f, FontName.BUTTON_FONT, this.m_fontColor);
		// The check stops a repeated Init from restarting a track that is already playing.
		if (!AudioManager.IsPlayingThis(MusicFile.MAIN_MENU_BG))
		{
			AudioManager.PlayMusic(MusicFile.MAIN_MENU_BG, true);
		}
		// Created hidden; while it is active, Update sends all input to it and skips the button.
		this.m_messageDialogBox = new MessageDialogBox(120);
		this.m_messageDialogBox.Show(false);
	}

	private void InitBats()
	{
		this.m_batAnim = new BatAnimation[2];
		for (int i = 0; i < this.m_batAnim.Length; i++)
		{
			this.m_batAnim[i] = new BatAnimation();
			this.m_batAnim[i].state = BatAnimation.State.LEFT;
			// The second bat (i = 1) is offset 24 up and, for its side view, 50 right, so it
			// starts at (500, 554).
			float currentYoffset = (float)(i * 24);
			float x = (float)(i * 50);
			this.m_batAnim[i].SideView.SetPos(450f + x, 530f + currentYoffset);
			this.m_batAnim[i].FrontView.SetPos(503f, 548f + currentYoffset);
			// Each bat cycles LEFT → RIGHT → FRONT → LEFT; these bounds end each leg and the
			// initial positions start the next one.
			this.m_batAnim[i].FrontBoundX = 440f;
			this.m_batAnim[i].FrontInitialPos = new Vector2(503f, 548f + currentYoffset);
			this.m_batAnim[i].LeftBoundX = -120f;
			this.m_batAnim[i].LeftInitialPos = new Vector2(438f, 556f + currentYoffset);
			this.m_batAnim[i].RightBoundX = 500f;
			this.m_batAnim[i].RightInitialPos = new Vector2(452f, 530f + currentYoffset);
		}
		this.m_randomlyFlyBat = new BatAnimation();
		this.m_randomlyFlyBat.state = BatAnimation.State.RIGHT;
		// Integer Range excludes the upper end, so the starting y is 300 to 459, and x -30 starts
		// the bat off screen to the left.
		int y = UnityEngine.Random.Range(300, 460);
		this.m_randomlyFlyBat.SideView.SetPos(-30f, (float)y);
		this.m_randomlyFlyBat.RightBoundX = 1000f;
		this.m_randomlyFlyBat.FrontView.Stop();
	}

	/// <summary>
	/// During the first phase the shadow animation drifts right at 32 units/s, plus a sine sway,
	/// and climbs at 100 units/s. When that animation finishes, the stair animation takes over,
	/// sways by only 5 units/s of sine and climbs at 60 units/s. Both sprites get the same position
	/// each frame, so the switch from one to the other does not jump.
	/// </summary>
	private void HarryWalkAnimation()
	{
		this.m_harryWalkAngle += 1f;
		// The active check makes the hand-over happen only once, on the first frame the shadow
		// animation reports completion.
		if (this.m_harryShadowAnim.IsAnimationCompleted() && !this.m_harryStairWalkAnim.gameObject.active)
		{
			this.m_harryShadowAnim.Hide(true);
			this.m_harryStairWalkAnim.PlayAnim();
			this.m_harryStairWalkAnim.loopCycles = 1;
		}
		Vector3 position = this.m_harryShadowAnim.transform.position;
		if (this.m_harryWalkAngle >= 360f)
		{
			this.m_harryWalkAngle = 0f;
		}
		float angleToRad = this.m_harryWalkAngle * Mathf.Deg2Rad;
		float xOffset = 15f * Time.deltaTime * Mathf.Sin(angleToRad) + Time.deltaTime * 32f;
		float yOffset = 120f;
		if (this.m_harryStairWalkAnim.gameObject.active)
		{
			position.x += 5f * Time.deltaTime * Mathf.Sin(angleToRad);
			yOffset = 60f;
		}
		else
		{
			position.x += xOffset;
			yOffset = 100f;
		}
		position.y += Time.deltaTime * yOffset;
		this.m_harryShadowAnim.transform.position = position;
		this.m_harryStairWalkAnim.transform.position = position;
		// Starting from the y of 150 set in Update, at 100 units/s the figure crosses 210 after
		// about 0.6 s if the first phase lasts that long.
		if (position.y > 210f)
		{
			this.m_walkCompleted = true;
			this.m_harryStairWalkAnim.PauseAnim(true);
			this.m_harryShadowAnim.PauseAnim(true);
		}
	}

	public void Update()
	{
		// Ambient animation runs before the mode checks, so the scene keeps moving while the
		// dialog is open or the walk plays.
		this.PlayAnimations();
		if (this.m_messageDialogBox != null && this.m_messageDialogBox.IsActive)
		{
			// A true return closes the dialog, and the early return keeps the button from reacting
			// on that same frame.
			if (this.m_messageDialogBox.Update())
			{
				this.m_messageDialogBox.Show(false);
			}
			return;
		}
		if (this.m_playClicked)
		{
			if (this.m_walkCompleted)
			{
				this.m_harryShadowAnim.Hide(true);
				this.m_harryStairWalkAnim.Hide(true);
				this.m_messageDialogBox.SetMessage("INFORMATION", GameTextManager.GetLocalizedString("iphone5_message"), MessageDialogBox.DisplayBtn.OK);
				this.m_messageDialogBox.Show(true);
				this.m_walkCompleted = false;
				this.m_playClicked = false;
			}
			else
			{
				this.HarryWalkAnimation();
			}
			return;
		}
		// While idle, the figure is snapped back to its start point every frame, so each walk
		// begins from (192, 150).
		this.m_harryShadowAnim.SetPos(192f, 150f);
		this.m_harryShadowAnim.PlayAnim();
		this.m_harryShadowAnim.gameObject.active = true;
		if (this.m_butPlay.Update())
		{
			this.m_playClicked = true;
			this.m_harryShadowAnim.PlayAnim();
			// Loop counts are set for the coming walk, and the angle is reset so the sway starts
			// from zero.
			this.m_harryShadowAnim.loopCycles = 0;
			this.m_harryStairWalkAnim.loopCycles = 2;
			this.m_harryWalkAngle = 0f;
			return;
		}
	}

	private void FogAnimation()
	{
		// Each fog sprite tests its position from before this frame's move; once that x is below
		// -160, it is sent back to the right and given a random rotation of 0 to 360 degrees.
		float offset = Time.deltaTime * 80f;
		for (int i = 0; i < this.m_fog_foreground.Length; i++)
		{
			Vector3 position = this.m_fog_foreground[i].transform.position;
			this.m_fog_foreground[i].transform.position = position + Vector3.left * offset;
			if (position.x < -160f)
			{
				int randRangeX = UnityEngine.Random.Range(0, 200);
				// The jump is added to the old position, so this frame's leftward move is dropped;
				// with the default offset, x = -161 becomes 1139 to 1338.
				this.m_fog_foreground[i].transform.position = position + Vector3.right * ((300f + this.m_offset) * 5f + (float)randRangeX);
				this.m_fog_foreground[i].transform.localEulerAngles = new Vector3(0f, 0f, (float)UnityEngine.Random.Range(0, 361));
			}
		}
		offset = Time.deltaTime * 30f;
		for (int j = 0; j < this.m_fog_background.Length; j++)
		{
			Vector3 position = this.m_fog_background[j].transform.position;
			this.m_fog_background[j].transform.position = position + Vector3.left * offset;
			if (position.x < -160f)
			{
				// Background fog gets a smaller random spread (0–119) than foreground fog (0–199),
				// while the base jump is the same.
				int randRangeX = UnityEngine.Random.Range(0, 120);
				this.m_fog_background[j].transform.position = position + Vector3.right * ((300f + this.m_offset) * 5f + (float)randRangeX);
				this.m_fog_background[j].transform.localEulerAngles = new Vector3(0f, 0f, (float)UnityEngine.Random.Range(0, 361));
			}
		}
	}

	/// <summary>
	/// Picks one of the six shadows at random and swaps only if that sprite is hidden, meaning
	/// neither shadow holder is using it. If the pick is already visible, the current monster is
	/// simply kept.
	/// </summary>
	private void ChangeMonster(AnimatingSpritebyAngle monster)
	{
		int newRandIdx = UnityEngine.Random.Range(0, 6);
		if (this.m_shadowMonster[newRandIdx].hidden)
		{
			monster.Sprite.hidden = true;
			monster.Sprite = this.m_shadowMonster[newRandIdx];
			monster.Sprite.hidden = false;
		}
	}

	/// <summary>
	/// Sends a shadow back and forth between leftBound and rightBound and adds a vertical sine bob.
	/// Reaching the left bound turns it rightward and mirrors it with a 180° y rotation. Reaching
	/// the right bound turns it leftward, may swap in another monster, and clears the rotation.
	/// Movement is (-1, yMoveFactor) * offset: for the bottom shadow at 34 units/s, moving left
	/// changes x by -34 and y by -6.8 per second, and moving right reverses both.
	/// </summary>
	private void MonsterAnimationMovement(AnimatingSpritebyAngle monster, float leftBound, float rightBound, float speedConst, float yMoveFactor, ref bool isLeftDir)
	{
		float offset = 0f;
		Vector3 position = monster.Sprite.transform.position;
		if (position.x < leftBound)
		{
			isLeftDir = false;
			monster.Sprite.gameObject.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
		}
		else if (position.x > rightBound)
		{
			isLeftDir = true;
			this.ChangeMonster(monster);
			// After ChangeMonster, Sprite may be a different sprite, so it is placed where the old
			// one was before moving on.
			monster.Sprite.SetPos(position);
			monster.Sprite.gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		}
		if (isLeftDir)
		{
			offset = Time.deltaTime * speedConst;
		}
		else
		{
			offset = -Time.deltaTime * speedConst;
		}
		position += new Vector3(-1f, yMoveFactor, 0f) * offset;
		monster.Sprite.transform.position = position;
		// Angle climbs 6° per frame; the y bob of 12 * fixedDeltaTime * sin is added to the
		// position read back each frame, so it builds into a wave.
		monster.Angle += 6f;
		Vector2 movementOffset = monster.MovementOffset;
		if (monster.Angle >= 360f)
		{
			movementOffset.y = 0f;
			monster.Angle = 0f;
		}
		float angleToRad = monster.Angle * Mathf.Deg2Rad;
		movementOffset.y = 12f * Time.fixedDeltaTime * Mathf.Sin(angleToRad);
		if (null != monster.Sprite)
		{
			position = new Vector3(position.x + movementOffset.x, position.y + movementOffset.y, position.z);
			monster.Sprite.transform.position = position;
		}
	}

	private void LightningEffect()
	{
		// A flash stays visible only until the timer falls below 1. With a new timer of 1.5, the
		// flash lasts about 0.5 s and the dark gap about 1 s. Any draw below 1 hides the flash on
		// the very next frame.
		if (!this.m_lightningOverlay.hidden && this.m_lightningTimer < 1f)
		{
			for (int i = 0; i < this.m_otherLightningOverlays.Length; i++)
			{
				this.m_otherLightningOverlays[i].hidden = true;
			}
			this.m_lightningOverlay.hidden = true;
		}
		this.m_lightningTimer -= Time.deltaTime;
		// The timer starts at 0, so the first frame always flashes.
		if (this.m_lightningTimer <= 0f)
		{
			this.m_lightningTimer = UnityEngine.Random.Range(0.2f, 1.6f);
			this.m_lightningOverlay.hidden = false;
			for (int j = 0; j < this.m_otherLightningOverlays.Length; j++)
			{
				this.m_otherLightningOverlays[j].hidden = false;
			}
		}
	}

	private void LightsBlinkAnimation()
	{
		this.BlinkEffect(this.m_topLight, ref this.m_toplightTimer, true);
		this.BlinkEffect(this.m_downLeftLight, ref this.m_leftlightTimer, true);
		this.BlinkEffect(this.m_downRightLights, ref this.m_rightlightTimer);
	}

	/// <summary>
	/// Both calls in this class pass isLight true: the sprite stays visible while the timer is at
	/// or above 1.4, and a new timer is drawn from 0.2 to 5.0. For example, a timer of 3.0 gives
	/// about 1.6 s on and then 1.4 s off.
	/// </summary>
	private void BlinkEffect(gtSprite blinkingSprite, ref float timer, bool isLight)
	{
		float checkTimerMax = 0f;
		if (isLight)
		{
			checkTimerMax = 1.4f;
		}
		if (!blinkingSprite.hidden && timer < checkTimerMax)
		{
			blinkingSprite.hidden = true;
		}
		timer -= Time.deltaTime;
		if (timer <= 0f)
		{
			timer = UnityEngine.Random.Range(0.2f, 3.6f + checkTimerMax);
			blinkingSprite.hidden = false;
		}
	}

	/// <summary>
	/// Uses a fixed 2.6 s cycle. When the timer runs out, one random light of the four is hidden;
	/// once the timer drops below 1.4, all four are shown again. So one light stays dark for about
	/// 1.2 s in each cycle.
	/// </summary>
	private void BlinkEffect(gtSprite[] blinkingSprite, ref float timer)
	{
		if (timer < 1.4f)
		{
			for (int i = 0; i < this.m_downRightLights.Length; i++)
			{
				this.m_downRightLights[i].hidden = false;
			}
		}
		timer -= Time.deltaTime;
		if (timer <= 0f)
		{
			timer = 2.6f;
			// Integer Range gives 0 to 3, which matches the four light indices.
			int chooseRandBlink = UnityEngine.Random.Range(0, 4);
			for (int j = 0; j < this.m_downRightLights.Length; j++)
			{
				if (chooseRandBlink == j)
				{
					this.m_downRightLights[j].hidden = true;
				}
			}
		}
	}

	private void BatAnim()
	{
		float speedOffset = 200f;
		for (int i = 0; i < this.m_batAnim.Length; i++)
		{
			// This adds up across the loop: bat 0 moves at 200 and bat 1 at 220, and the free bat
			// below gets the final 220.
			speedOffset += (float)(i * 20);
			if (this.m_batAnim[i].state == BatAnimation.State.LEFT)
			{
				this.m_batAnim[i].SideView.Hide(false);
				this.m_batAnim[i].FrontView.Hide(true);
				this.BatLeftMovement(this.m_batAnim[i], speedOffset);
			}
			else if (this.m_batAnim[i].state == BatAnimation.State.RIGHT)
			{
				this.m_batAnim[i].SideView.Hide(false);
				this.m_batAnim[i].FrontView.Hide(true);
				this.BatRightMovement(this.m_batAnim[i], speedOffset);
			}
			else if (this.m_batAnim[i].state == BatAnimation.State.FRONT)
			{
				this.m_batAnim[i].SideView.Hide(true);
				this.m_batAnim[i].FrontView.Hide(false);
				this.BatFrontMovement(this.m_batAnim[i], speedOffset);
			}
		}
		this.BatRandomMovement(this.m_randomlyFlyBat, speedOffset);
	}

	private void BatRandomMovement(BatAnimation batAnimation, float speedConst)
	{
		gtAnimatedSprite sideView = batAnimation.SideView;
		float offset = Time.deltaTime * speedConst;
		Vector3 position = sideView.transform.position;
		float rightBoundX = batAnimation.RightBoundX;
		// Once past x 500, the bat's z is raised to 1.9 a single time; it goes back to 0 when the
		// bat wraps.
		if (position.x > 500f && position.z <= 1.1f)
		{
			position.z = 1.9f;
		}
		if (position.x > rightBoundX)
		{
			position.x = -60f;
			position.y = (float)UnityEngine.Random.Range(300, 460);
			position.z = 0f;
		}
		// The cast comes before the integer division, which splits x into 40-unit bands; bands 0
		// and 3 rise and bands 1 and 2 fall, so the bat zig-zags. C# keeps the sign of the
		// remainder, so x = -50 gives -1 and the bat falls, while x = -30 gives 0 and it rises.
		int index = (int)position.x / 40 % 4;
		float y = -0.2f;
		if (index == 0 || index == 3)
		{
			y = 0.2f;
		}
		position += new Vector3(1f, y, 0f) * offset;
		sideView.transform.position = position;
	}

	private void BatFrontMovement(BatAnimation batAnimation, float speedConst)
	{
		gtAnimatedSprite frontView = batAnimation.FrontView;
		float offset = Time.deltaTime * speedConst;
		Vector3 position = frontView.transform.position;
		float frontBoundX = batAnimation.FrontBoundX;
		// Ends the FRONT leg: the front view is reset to its start point, which still gets this
		// frame's move, and the next BatAnim shows the side view for the LEFT leg.
		if (position.x < frontBoundX)
		{
			batAnimation.state = BatAnimation.State.LEFT;
			batAnimation.Hide(true);
			position = batAnimation.FrontInitialPos;
		}
		int index = (int)position.x / 40 % 4;
		float y = -0.2f;
		if (index == 0 || index == 3)
		{
			y = 0.2f;
		}
		position += new Vector3(-1f, y, 0f) * offset;
		frontView.transform.position = position;
	}

	private void BatRightMovement(BatAnimation batAnimation, float speedConst)
	{
		gtAnimatedSprite sideView = batAnimation.SideView;
		float offset = Time.deltaTime * speedConst;
		Vector3 position = sideView.transform.position;
		float rightBoundX = batAnimation.RightBoundX;
		// Ends the RIGHT leg: the side view is parked at LeftInitialPos, ready for the LEFT leg
		// that follows FRONT, while the front view carries on from wherever it last stopped.
		if (position.x > rightBoundX)
		{
			batAnimation.state = BatAnimation.State.FRONT;
			batAnimation.Hide(true);
			position = batAnimation.LeftInitialPos;
		}
		int index = (int)position.x / 40 % 4;
		float y = -0.2f;
		if (index == 0 || index == 3)
		{
			y = 0.2f;
		}
		position += new Vector3(1f, y, 0f) * offset;
		sideView.transform.position = position;
	}

	private void BatLeftMovement(BatAnimation batAnimation, float speedConst)
	{
		gtAnimatedSprite sideView = batAnimation.SideView;
		float offset = Time.deltaTime * speedConst;
		Vector3 position = sideView.transform.position;
		float leftBoundX = batAnimation.LeftBoundX;
		// Ends the LEFT leg: the side view jumps to RightInitialPos, for example (452, 530) for
		// bat 0, and then moves right.
		if (position.x < leftBoundX)
		{
			batAnimation.state = BatAnimation.State.RIGHT;
			batAnimation.Hide(true);
			position = batAnimation.RightInitialPos;
		}
		int index = (int)position.x / 40 % 4;
		// The signs are the reverse of the rightward legs, so the zig-zag mirrors as the bat flies
		// the other way.
		float y = 0.2f;
		if (index == 0 || index == 3)
		{
			y = -0.2f;
		}
		position += new Vector3(-1f, y, 0f) * offset;
		sideView.transform.position = position;
	}

	private void PlayAnimations()
	{
		this.FogAnimation();
		// The bottom shadow wanders between x 250 and 450, sinking as it moves left; the top
		// shadow wanders between 62 and 250 with only a slight rise.
		this.MonsterAnimationMovement(this.m_bottomMonsterShadow, 250f, 450f, 34f, -0.2f, ref this.m_bottomShadowDirLeft);
		this.MonsterAnimationMovement(this.m_topMonsterShadow, 62f, 250f, 34f, 0.04f, ref this.m_topShadowDirLeft);
		this.LightningEffect();
		this.LightsBlinkAnimation();
		this.BatAnim();
	}
}
