/*
 * Builds and runs the more-games promotion screen. It has a black backdrop, a panel sprite, a
 * close button, a link button, two game buttons, a rate button and a sub-menu. Show creates any
 * missing assets through CreateAssets, lays them out for horizontal or vertical orientation and
 * sets their visibility through ShowAll. MarketingManager calls Update every frame. Update serves
 * the sub-menu first while it is open; otherwise it checks the buttons in a fixed order and acts
 * on the first one pressed, returning true only for the close button. The link and game buttons go
 * through OpenLink, which picks a page using GetCurrentScreenType.
 */
using UnityEngine;

using System;

/// <summary>
/// This class handles more games promotion
/// </summary>
[Serializable()]
public class MoreGames
{
	/// <summary>
	/// Parent of every sprite and button built here, so moving or destroying it carries the whole
	/// screen with it.
	/// </summary>
	private GameObject  m_moreGamesObject				= null;
	
	
	public gtSprite     m_bg							= null;
	public gtSprite		m_bgMoreGames					= null;
	
	public Button 		m_butClose;
	public Button 		m_butLinkButton;	// to go to qualenex page
	
	public Button 		m_butShareButton;
	public Button 		m_butGloFloButton;
	public Button 		m_butBazzleButton;
	public Button 		m_butRateButton;
	
	/// <summary>
	/// While its IsShown is true, Update gives it all input and does not check the main buttons.
	/// </summary>
	public SubMenu		m_subMenu				= null;
	
	/// <summary>
	/// Kept from the last Show, so Update can hide the sub-menu with the same orientation.
	/// </summary>
	public LevelOrientation m_currentOrientation = LevelOrientation.NONE;
	
	#region Variables
	
	private string ITUNES_QUALENEX_DEVELOPER_PAGE = "http://itunes.apple.com/artist/qualenex-digital-entertainment/id455210174";
	
	private string ITUNES_GLO_FLO_PAGE      = "http://itunes.apple.com/us/app/glo-flo/id424719997?mt=8";
	private string ITUNES_GLO_FLO_HD_PAGE   = "http://itunes.apple.com/us/app/glo-flo-hd/id429438055?mt=8";
	
	private string ITUNES_BAZZLE_PAGE   	= "http://itunes.apple.com/us/app/bazzle/id455652339?mt=8";
	private string ITUNES_BAZZLE_HD_PAGE   	= "http://itunes.apple.com/us/app/bazzle/id455652339?mt=8";
	
	private string SWAMI_PAGE				= "http://www.partner.example/qualenex/bazzlehome.html";
	
	private string QUALENEX_PAGE      	= "http://www.qualenex.example";
	#endregion
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	private void CreateAssets()
	{
		// HANDLE GAME OBJECT FIRST
		if (null == m_moreGamesObject)
		{
			// Each asset is built only when its field is null, so a second call after a partial
			// build adds just the missing pieces.
			m_moreGamesObject = new GameObject( "More Games Screen" );
		}

		// bg
		if (null == m_bg)
		{
			m_bg = gtSpriteManager.AddSprite(5, "flat", 100);
			m_bg.SetColor(Color.black);
			m_bg.transform.parent = m_moreGamesObject.transform;
		}
		
		// more games bg
		if (null == m_bgMoreGames)
		{
			m_bgMoreGames = gtSpriteManager.AddSprite(4, "more_games_bg", 101);
			m_bgMoreGames.transform.parent = m_moreGamesObject.transform;
		}
		
		// release previously bad loaded assets
		if (m_butClose != null)
		{
			// A button whose assets came back null is released and its field set to null here, so
			// the matching creation block below builds it again in the same call.
			if (m_butClose.AreAssetsNull() == true)
			{
				m_butClose.ReleaseAll();
				m_butClose = null;
			}
		}
		if (m_butLinkButton != null)
		{
			if (m_butLinkButton.AreAssetsNull() == true)
			{
				m_butLinkButton.ReleaseAll();
				m_butLinkButton = null;
			}
		}
		if (m_butShareButton != null)
		{
			if (m_butShareButton.AreAssetsNull() == true)
			{
				m_butShareButton.ReleaseAll();
				m_butShareButton = null;
			}
		}
		if (m_butGloFloButton != null)
		{
			if (m_butGloFloButton.AreAssetsNull() == true)
			{
				m_butGloFloButton.ReleaseAll();
				m_butGloFloButton = null;
			}
		}
		if (m_butBazzleButton != null)
		{
			if (m_butBazzleButton.AreAssetsNull() == true)
			{
				m_butBazzleButton.ReleaseAll();
				m_butBazzleButton = null;
			}
		}
		if (m_butRateButton != null)
		{
			if (m_butRateButton.AreAssetsNull() == true)
			{
				m_butRateButton.ReleaseAll();
				m_butRateButton = null;
			}
		}
		
		if (m_butClose == null)
		{
			// Every button starts at 0, 0; Show places it once the orientation is known.
			m_butClose = new Button(String.Empty, "more_games/cancel"
				, SpriteSheet.HIGH_QUALITY_ALPHA, 0, 0,			// sprite name, x, y
				FontName.BUTTON_FONT, Color.white);			// font name, text color
			
			m_butClose.SetDepth(102);
			m_butClose.ButtonGameObject.transform.parent = m_moreGamesObject.transform;
		}
		
		if (m_butLinkButton == null)
		{
			m_butLinkButton = new Button("QUALENEX", "more_games/graybutton"
				, SpriteSheet.HIGH_QUALITY_ALPHA, 0, 0,				// sprite name, x, y
				FontName.BUTTON_FONT, Color.white);			// font name, text color
			
			m_butLinkButton.SetDepth(102);
			m_butLinkButton.ButtonGameObject.transform.parent = m_moreGamesObject.transform;
			
			m_butLinkButton.SetTextOffset(0, 5);
			// The link button's text is offset by (0, 5) and turns gray, 0.6275 in each channel,
			// while pressed.
			m_butLinkButton.SetTextColorPressed(new Color(0.6275f, 0.6275f, 0.6275f));
		}
		
		if (m_butGloFloButton == null)
		{
			// The two game buttons share one sprite and one label; only their positions and the
			// page OpenLink picks tell them apart.
			m_butGloFloButton = new Button("GET IT NOW", "more_games/mg_button"
				, SpriteSheet.HIGH_QUALITY_ALPHA, 0, 0,				// sprite name, x, y
				FontName.HUD_SMALL_FONT, Color.white);			// font name, text color
			
			m_butGloFloButton.SetDepth(102);
			m_butGloFloButton.ButtonGameObject.transform.parent = m_moreGamesObject.transform;
		}		
		
		if (m_butBazzleButton == null)
		{
			m_butBazzleButton = new Button("GET IT NOW", "more_games/mg_button"
				, SpriteSheet.HIGH_QUALITY_ALPHA, 0, 0,				// sprite name, x, y
				FontName.HUD_SMALL_FONT, Color.white);			// font name, text color
			
			m_butBazzleButton.SetDepth(102);
			m_butBazzleButton.ButtonGameObject.transform.parent = m_moreGamesObject.transform;
		}
		
		if (m_butRateButton == null)
		{
			m_butRateButton = new Button("RATE GAME", "more_games/mg_button"
				, SpriteSheet.HIGH_QUALITY_ALPHA, 0, 0,				// sprite name, x, y
				FontName.HUD_SMALL_FONT, Color.white);			// font name, text color
			
			m_butRateButton.SetDepth(102);
			m_butRateButton.ButtonGameObject.transform.parent = m_moreGamesObject.transform;			
		}
		
		// create the sub menu
		if (m_subMenu == null)
		{
			// The sub-menu gets four localized buttons at indexes 0 to 3 plus a close button, and
			// starts hidden. Update treats index -1 from it as a close.
			m_subMenu = new SubMenu(m_moreGamesObject);
			
			// SUB-MENU
				m_subMenu.SetSubMenuBg("sub_menu_bg",SpriteSheet.HIGH_QUALITY_ALPHA);
				m_subMenu.SetSubMenuButton(0, GameTextManager.GetLocalizedString("facebook"), "ui/Buttons/plain_button",SpriteSheet.ALPHA_1);
				m_subMenu.SetSubMenuButton(1, GameTextManager.GetLocalizedString("twitter"), "ui/Buttons/plain_button",SpriteSheet.ALPHA_1);
				m_subMenu.SetSubMenuButton(2, GameTextManager.GetLocalizedString("sms"), "ui/Buttons/plain_button",SpriteSheet.ALPHA_1);
				m_subMenu.SetSubMenuButton(3, GameTextManager.GetLocalizedString("email"), "ui/Buttons/plain_button",SpriteSheet.ALPHA_1);
				m_subMenu.SetCloseButton(String.Empty, "ui/Buttons/close",SpriteSheet.ALPHA_1);
			m_subMenu.Show(false, LevelOrientation.NONE);
		}
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	public void Show(bool show, LevelOrientation orientation)
	{
		// Stored even when hiding, so Update always has the last orientation given.
		m_currentOrientation = orientation;
		
		// first check if assets have not been created
		if ((null == m_bg) || (null == m_bgMoreGames) || (m_butClose == null) || (m_butLinkButton == null) || (m_butShareButton == null)
		    || (m_butGloFloButton == null) || (m_butBazzleButton == null) || (m_butRateButton == null))
		{
			// Runs whenever any listed field is null, including on a hide, so a first Show(false)
			// also builds the screen before hiding it.
			CreateAssets();
		}
		
		

		// assets have been created
		if (show == true)
		{
			if ((null != m_bg) && (null != m_bgMoreGames) && (m_butClose != null) && (m_butLinkButton != null) 
			    && (m_butGloFloButton != null) && (m_butBazzleButton != null) && (m_butRateButton != null))
			{
				Vector2 bgPos 				= Vector2.zero;
				Vector2 moreGamesBgPos 		= Vector2.zero;
				Vector2 closePos 			= Vector2.zero;
				Vector2 qualenexButPos 	= Vector2.zero;
				Vector2 gloFloBtnPos		= Vector2.zero;
				Vector2 bazzleBtnPos		= Vector2.zero;
				Vector2 rateBtnPos			= Vector2.zero;
				
				// For any other orientation, such as NONE, x and y stay 1 and every position stays
				// at zero, so the pieces are shown without being laid out.
				float x = 1, y = 1;
				
				switch (orientation)
				{
					case LevelOrientation.HORIZONTAL:
						// These factors stretch the backdrop to the target size. Example: a
						// backdrop 64 wide gives x = 1280 / 64 = 20.
						x = 1280 / m_bg.width;
						y = 1280 / m_bg.height;
					
						bgPos.x 			= 480;
						// 800 / 2.5f is 320, so the horizontal backdrop is centred at (480, 320).
						bgPos.y 			= 800 / 2.5f;
						
						moreGamesBgPos.x 	= 850;
						moreGamesBgPos.y 	= 600;
					
						closePos.x 			= 340;
						closePos.y 			= 85;
					
						qualenexButPos.x 	= 680;
						qualenexButPos.y 	= 50;
					
						gloFloBtnPos.x		= 644;
						gloFloBtnPos.y		= 525;
					
						bazzleBtnPos.x 		= 314;
						bazzleBtnPos.y 		= 525;
					
						rateBtnPos.x		= 663;
						rateBtnPos.y		= 90;
					
						break;
					
					case LevelOrientation.VERTICAL:
						x = 600 / m_bg.width;
						y = 900 / m_bg.height;
					
						bgPos.x 			= 320;
						bgPos.y 			= 480;
						
						moreGamesBgPos.x 	= 550;
						moreGamesBgPos.y 	= 900;
						
						closePos.x 			= 320;
						closePos.y 			= 85;
						
						qualenexButPos.x 	= 520;
						qualenexButPos.y 	= 50;
					
						// The two game buttons keep their place on the background, which moves
						// from (480, 320) to (320, 480).
						gloFloBtnPos.x		= 484;
						gloFloBtnPos.y		= 685;
					
						bazzleBtnPos.x 		= 154;
						bazzleBtnPos.y 		= 685;
					
						rateBtnPos.x		= 520;
						rateBtnPos.y		= 90;
					
						break;
				}
				
				m_bg.SetScale(x, y);
				m_bg.SetPos(bgPos);
			
				// The panel takes the backdrop's position, so both are centred on the same point
				// in either orientation.
				m_bgMoreGames.SetPos(bgPos);
				
				m_butClose.SetPosition(moreGamesBgPos.x, moreGamesBgPos.y);
				m_butLinkButton.SetPosition(closePos.x, closePos.y);
				
				m_butGloFloButton.SetPosition(gloFloBtnPos.x, gloFloBtnPos.y);
				m_butBazzleButton.SetPosition(bazzleBtnPos.x, bazzleBtnPos.y);
				
				m_butRateButton.SetPosition(rateBtnPos.x, rateBtnPos.y);				
			}
			
			// Visibility is applied whether or not layout ran, so a screen with missing assets
			// still shows the pieces that exist.
			ShowAll(true);
		}
		else
		{
			ShowAll(false);
		}
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	private void ShowAll(bool show)
	{
		// Each piece is checked on its own, so hiding or showing a partly built screen touches
		// only what exists.
		if (null != m_bg)
		{
			m_bg.hidden = !show;
		}
		
		if (null != m_bgMoreGames)
		{
			m_bgMoreGames.hidden = !show;
		}
		
		if (m_butClose != null)
		{
			m_butClose.SetHidden((!show), true);
		}
		
		if (m_butLinkButton != null)
		{
			m_butLinkButton.SetHidden((!show), true);
		}
		
		if (m_butShareButton != null)
		{
			m_butShareButton.SetHidden((!show), true);
		}
		
		if (m_butGloFloButton != null)
		{
			m_butGloFloButton.SetHidden((!show), true);
		}
		
		if (m_butBazzleButton != null)
		{
			m_butBazzleButton.SetHidden((!show), true);
		}
		
		if (m_butRateButton != null)
		{
			m_butRateButton.SetHidden((!show), true);
		}
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	public bool Update()
	{		
		// While the sub-menu is open, this returns false and the main buttons are not updated, so
		// none of them can fire behind it.
		if ((m_subMenu != null) && (m_subMenu.IsShown == true))
		{
			int index = -7777;
			if (m_subMenu.Update(ref index) == true)
			{
				// process close
				switch (index)
				{
					// Only index -1 is handled; any other sub-menu index does nothing here.
					case -1:
						m_subMenu.Show(false, m_currentOrientation	);
						break;
				}
			}
			return false;
		}
		
		bool close = false;
		// The else-if chain handles at most one button per frame, in the order close, link, the
		// two game buttons, then rate. A later button's Update is not called in a frame where an
		// earlier one fired.
		if ((m_butClose != null) && (m_butClose.Update() == true))
		{
			// Only this branch makes Update return true, which MarketingManager uses to clear its
			// showing-screen flag.
			close = true;
		
			// hide all
			ShowAll(false);
		}
		else
		if ((m_butLinkButton != null) && (m_butLinkButton.Update() == true))
		{
			OpenLink(ButtonClicked.QUALENEX);
		}
		else
		if ((m_butGloFloButton != null) && (m_butGloFloButton.Update() == true))
		{
			m_butGloFloButton.SetHidden(false, true);
			OpenLink(ButtonClicked.GLO_FLO);
		}
		else
		if ((m_butBazzleButton != null) && (m_butBazzleButton.Update() == true))
		{
			m_butBazzleButton.SetHidden(false, true);
			OpenLink(ButtonClicked.BAZZLE);
		}
		else
		if ((m_butRateButton != null) && (m_butRateButton.Update() == true))
		{
			m_butRateButton.SetHidden(false, true);
			// Opens the same two-button alert as the automatic prompt, so its answer also goes
			// through MarketingManager.AlertButtonClicked and GameRatingManager.
			MarketingManager.ShowRatingAlertTwoButtons();
		}
		
		return close;
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	private enum ButtonClicked
	{
		QUALENEX = 0,
		GLO_FLO,
		BAZZLE,
		SWAMI
	}
	
	private void OpenLink(ButtonClicked clicked)
	{
		string HTML_LINK = "about:blank";
		switch (clicked)
		{
			case ButtonClicked.BAZZLE:
				// The HD page is chosen when GetCurrentScreenType reports IPAD_RETINA_DISPLAY or
				// IPAD_DISPLAY; any other result gets the regular page.
				if (GetCurrentScreenType() == Game.ScreenType.IPAD_RETINA_DISPLAY || GetCurrentScreenType() == Game.ScreenType.IPAD_DISPLAY)
				{
					HTML_LINK = ITUNES_BAZZLE_HD_PAGE;
				}
				else
				{
					HTML_LINK = ITUNES_BAZZLE_PAGE;
				}
				break;
			
			case ButtonClicked.QUALENEX:
				HTML_LINK = QUALENEX_PAGE;
				break;
			
			case ButtonClicked.GLO_FLO:
				if (GetCurrentScreenType() == Game.ScreenType.IPAD_RETINA_DISPLAY || GetCurrentScreenType() == Game.ScreenType.IPAD_DISPLAY)
				{
					HTML_LINK = ITUNES_GLO_FLO_HD_PAGE;
				}
				else
				{
					HTML_LINK = ITUNES_GLO_FLO_PAGE;
				}
				break;
			
			case ButtonClicked.SWAMI:
				HTML_LINK = SWAMI_PAGE;
				break;
		}
		Application.OpenURL(HTML_LINK);
	}
	
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	private Game.ScreenType GetCurrentScreenType()
	{
		Game.ScreenType retVal = Game.ScreenType.NONE;
		
		int currentScreenWidth 	= Screen.width;
		int currentScreenHeight = Screen.height;
		
		// One matching side is enough, and the checks run from largest to smallest, so the first
		// match wins. Example: 2048 x 1536 gives IPAD_RETINA_DISPLAY, 1280 x 768 gives
		// IPAD_DISPLAY because of its 768, and 1920 x 1080 matches nothing and returns NONE.
		if (currentScreenWidth == 2048 || currentScreenHeight == 1536 ||
			currentScreenWidth == 1536 || currentScreenHeight == 2048)
		{
			retVal = Game.ScreenType.IPAD_RETINA_DISPLAY;
		}
		else
		if (currentScreenWidth == 1024 || currentScreenHeight == 768 ||
			currentScreenWidth == 768 || currentScreenHeight == 1024)
		{
			retVal = Game.ScreenType.IPAD_DISPLAY;
		}
		else
		if (currentScreenWidth == 960 || currentScreenHeight == 640 || 
			currentScreenWidth == 640 || currentScreenHeight == 960)
		{
			retVal = Game.ScreenType.RETINA_DISPLAY;
		}
		else
		if (currentScreenWidth == 480 || currentScreenHeight == 320 ||
			currentScreenWidth == 320 || currentScreenHeight == 480)
		{
			retVal = Game.ScreenType.NORMAL_DISPLAY;
		}
		
		return retVal;
	}
}
