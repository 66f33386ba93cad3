/*
 * Runs the store screen: a paged, swipe-scrolled list of upgrade items with a scroll indicator, a
 * candy-total header, a confirmation alert and a message dialog. Init builds every sprite and item
 * once, Appear and Disappear toggle them through Show, and Update is called every frame. Each
 * frame Update hands input to one layer only, in this order: the confirmation alert if it is
 * displayed, else the message dialog if it is active, else the main page with its back button,
 * swipe paging and item clicks. Candy-priced upgrades are settled locally through SetPurchaseDone.
 * Other items go through StoreKitGameManager, whose State and PurchaseState are polled while the
 * message dialog is up.
 */
using UnityEngine;

public class StoreScreen : BaseScreen
{
	/// <summary>
	/// Items per page. It also sets how far one swipe scrolls, since m_maxPageScrollingDistance is
	/// this many item heights.
	/// </summary>
	private const int MAX_ITEMS_PER_PAGE = 4;

	#region Backgrounds - Bg assets for main page
	//Sprites
	gtSprite m_sprBgTop;
	gtSprite m_sprBgBottom;
	gtSprite m_sprBgLeft;
	gtSprite m_sprBgRight;
	gtSprite m_sprBgCenter;

	//Scroll bar
	gtSprite m_scrollIndicator;
	gtSprite m_scrollBar;
	gtSprite m_scrollBarInner;

	/// <summary>
	/// The indicator starts at y 480 on the first page and travels down to y 120 on the last page.
	/// </summary>
	Vector2 SCROLLBAR_INITIAL_POSITION = new Vector2(850, 300);
	Vector2 SCROLLBAR_INDICATOR_INITIAL_POSITION = new Vector2(850, 480);
	Vector2 SCROLLBAR_INDICATOR_FINAL_POSITION = new Vector2(850, 120);

	#endregion

	#region UI - UI elements for the main UI of the store screen
	//Buttons
	Button m_butBack;
	#endregion

	//Store Items
	GameObject m_upgradeItemsGO;
	System.Collections.Generic.List<UpgradeItem> m_upgradeItemsList;

	/// <summary>
	/// Reference point for the list. Item i (1-based) is placed i item heights below this y, so
	/// even the first item sits one item height lower.
	/// </summary>
	Vector2 ITEM_START_POSITION = new Vector2(460, 640);

	//Page scrolling
	int m_totalPages;
	int m_totalItems;

	/// <summary>
	/// Zero-based index of the page being shown, or being scrolled to while an animation runs.
	/// </summary>
	int m_currentPage;
	bool m_scrollingPage;
	
	/// <summary>
	/// Height of one page, which is MAX_ITEMS_PER_PAGE item heights, each being the row sprite's
	/// height plus 40.
	/// </summary>
	float m_maxPageScrollingDistance;
	/// <summary>
	/// Progress of the current page animation, from 0 up to m_maxPageScrollingDistance.
	/// </summary>
	float m_pageDistanceScrolled;
	/// <summary>
	/// Vertical offset applied to every item. It equals m_currentPage pages once an animation
	/// settles.
	/// </summary>
	float m_totalDistanceScrolled;

	/// <summary>
	/// Travel of the indicator between its first and last positions: 480 - 120 = 360.
	/// </summary>
	float m_scrollIndicatorDifference;
	/// <summary>
	/// Offset at the last page, used to turn m_totalDistanceScrolled into a fraction of the
	/// indicator travel.
	/// </summary>
	float m_maxDistanceScrollable;

	//User Input/Swipe
	Swipe m_swipe;
	Swipe.SwipeDirection m_swipeDirection;

	//Disclosure Panel
	UpgradeConfirmationAlert m_confirmationAlert;

	//Header
	Text m_title;
	TotalCandiesCollectedBar m_candiesBar;
	Vector2 CANDY_BAR_POSITION = new Vector2(800, 615);
	
	StoreManager m_storeManager;
	
	MessageDialogBox m_msgDialog;
	
	/// <summary>
	/// Item whose confirmation or purchase flow is under way. It is set back to NONE when the flow
	/// ends or is cancelled.
	/// </summary>
	UpgradeItemType m_itemSelected;
	
	/// <summary>
	/// These two flags tell the message-dialog branch of Update which StoreKit request it is
	/// waiting on: product info or a purchase.
	/// </summary>
	bool m_gettingProductInfo;
	bool m_purchasingItem;
	
	public StoreScreen() {}
	
	#region Init
	
	/// <summary>
	/// Builds every sprite, button, item and dialog and computes the paging sizes. Because Update
	/// and Show use these fields, Init has to run before either of them.
	/// </summary>
	public override void Init( ScreenManager scrMgr )
	{
		//Init bg assets			
		m_sprBgTop = gtSpriteManager.AddSprite(4, "achievements_top_bg", 84);
		
		m_sprBgBottom = gtSpriteManager.AddSprite(4, "achievements_bottom_bg", 84);
		
		m_sprBgLeft = gtSpriteManager.AddSprite(1, "achievements_left_bg", 84);
		m_sprBgRight = gtSpriteManager.AddSprite(1, "achievements_right_bg", 84);
		
		m_sprBgCenter = gtSpriteManager.AddSprite(4, "achievements_bg_inner", -20);
		
		//Position them
		Vector2 pos = Vector2.zero;
		
		pos.x = (SceneManager.GAME_WIDTH * 0.5f);
		pos.y = SceneManager.GAME_HEIGHT - (m_sprBgTop.height * 0.5f);
		m_sprBgTop.SetPos(pos);
		
		pos.y = m_sprBgBottom.height * 0.5f;
		m_sprBgBottom.SetPos(pos);
		
		pos.y = 305;
		pos.x = m_sprBgLeft.width * 0.5f;
		
		m_sprBgLeft.SetPos(0, pos.y);
		
		pos.x = SceneManager.GAME_WIDTH - (m_sprBgRight.width * 0.5f);
		m_sprBgRight.SetPos(SceneManager.GAME_WIDTH, pos.y);
		
		m_sprBgCenter.SetPos(SceneManager.GAME_WIDTH * 0.5f, 300);
		
		//Swipe scroll bar
		m_scrollIndicator = gtSpriteManager.AddSprite(1, "scroll_indicator", -18);
		m_scrollIndicator.SetPos(SCROLLBAR_INDICATOR_INITIAL_POSITION);
		m_scrollIndicator.SetAlpha(0.5f);
		m_scrollIndicator.SetScale(0.5f, 1.0f);
		
		m_scrollBar = gtSpriteManager.AddSprite(1, "scroll_bar", -17);
		m_scrollBar.SetPos(SCROLLBAR_INITIAL_POSITION);
		
		m_scrollBarInner = gtSpriteManager.AddSprite(1, "scroll_groove", -19);
		m_scrollBarInner.SetPos(SCROLLBAR_INITIAL_POSITION);
		
		//Back button
		m_butBack = new Button(string.Empty, "ui/Buttons/ui_back", SpriteSheet.ALPHA_1,
		                       106, 55,
		                       FontName.BUTTON_FONT, Color.white);

		m_butBack.SetScale(0.5f, 0.5f);
		m_butBack.SetClickSound(SfxFile.BUTTON_STONE_CLICK_SMALL);
		
		//Store items
		m_totalItems = 20;
		// Ceiling division. With 20 items, 20 / 4 + 1 = 6; since 20 % 4 == 0 one is taken away,
		// giving 5 pages. With 21 items the result would stay at 6.
		m_totalPages = m_totalItems / MAX_ITEMS_PER_PAGE + 1;
		if (m_totalItems % MAX_ITEMS_PER_PAGE == 0)
			m_totalPages -= 1;
		
		m_upgradeItemsGO = new GameObject("Upgrade Items List");
		m_upgradeItemsList = new System.Collections.Generic.List<UpgradeItem>();
		
		Vector2 uiDimension = gtSpriteManager.GetSpriteDimension(1, "achievements_unlocked_bg");
		float offset = 40;
		float itemHeight = uiDimension.y + offset;
		m_maxPageScrollingDistance = itemHeight * MAX_ITEMS_PER_PAGE;
		
		// Counts from 1 because i is cast to UpgradeItemType, so the items get enum values 1
		// through m_totalItems in list order. The same i spaces them one itemHeight apart
		// downward.
		for (int i = 1; i <= m_totalItems; ++i)
		{
			UpgradeItem item = new UpgradeItem();
			item.SetItem((UpgradeItemType)(i));
			// This starting state stands only for types up to LIVES_1000.
			// UpdateAllUpgradeItemPurchaseState below recomputes the state of every type above it.
			item.SetPurchaseState(UpgradeItemPurchaseState.UNLOCKED);
			item.SetPosition(ITEM_START_POSITION.x, ITEM_START_POSITION.y - (i * itemHeight));
			item.SetParent(m_upgradeItemsGO);
			m_upgradeItemsList.Add(item);
		}

		m_scrollIndicatorDifference = SCROLLBAR_INDICATOR_INITIAL_POSITION.y - SCROLLBAR_INDICATOR_FINAL_POSITION.y;
		// Five pages allow four page-heights of scrolling; page 0 is at offset 0.
		m_maxDistanceScrollable = m_maxPageScrollingDistance * (m_totalPages - 1);

		//Get User Input
		m_swipe = new Swipe();
		
		//Store stuff
		m_storeManager = StoreManager.Instance;
		
		//Alerts
		m_confirmationAlert = new UpgradeConfirmationAlert(m_storeManager, this);
		
		//Title
		m_title = new Text(GameTextManager.GetLocalizedString( "store_title" ), FontName.HUD_FONT, SceneManager.GAME_WIDTH * 0.5f, 
		                   SceneManager.GAME_HEIGHT - 30, 85, Color.white, gtTextAlignment.Center);
		
		m_candiesBar = new TotalCandiesCollectedBar(85);
		m_candiesBar.SetPosition(CANDY_BAR_POSITION);
		
		// Has to come after m_storeManager is assigned, because GetPurchaseState queries it.
		UpdateAllUpgradeItemPurchaseState();
		
		m_msgDialog = new MessageDialogBox(86);
		
		m_gettingProductInfo = false;
		m_purchasingItem = false;
	}
	
	#endregion
	
	#region Screen Management
	/// <summary>
	/// Clears both StoreKit wait flags, so a request left over from an earlier visit does not drive
	/// the message dialog. It then returns the list and indicator to page 0.
	/// </summary>
	public override void Appear()
	{
		m_gettingProductInfo = false;
		m_purchasingItem = false;

		Show(true);
		
		ResetCameraZoom();
		m_swipe.ResetExistenceTime();
		
		ResetScroll();
	}

	public override void Disappear()
	{
		Show(false);	
	}
	#endregion
	
	#region Update Display
	/// <summary>
	/// Shows or hides every part of the screen. The checks on each sprite use Unity's object truth
	/// test. Every call also refreshes the item purchase states and closes the confirmation alert,
	/// even when showing.
	/// </summary>
	private void Show(bool show)
	{
		if (m_sprBgTop)
			m_sprBgTop.hidden = !show;
	
		if (m_sprBgBottom)
			m_sprBgBottom.hidden = !show;
		
		if (m_sprBgLeft)
			m_sprBgLeft.hidden = !show;
		
		if (m_sprBgRight)
			m_sprBgRight.hidden = !show;
		
		if (m_sprBgCenter)
			m_sprBgCenter.hidden = !show;
		
		if (m_scrollBar)
			m_scrollBar.hidden = !show;
		
		if (m_scrollBarInner)
			m_scrollBarInner.hidden = !show;
		
		if (m_scrollIndicator)
			m_scrollIndicator.hidden = !show;
		
		m_candiesBar.Show(show);
		
		m_butBack.SetHidden(!show, true);
		
		UpdateAllUpgradeItemPurchaseState();
		ShowAllUpgradeItems(show);
		
		m_confirmationAlert.Display = false;
		
		m_title.Show(show);
	}
	
	void ShowAllUpgradeItems(bool show)
	{
		foreach (UpgradeItem item in m_upgradeItemsList)
		{
			item.Show(show);	
		}
	}
	
	#endregion
	
	#region Update
	/// <summary>
	/// Per-frame entry point. Nothing below runs while a screen transition is in progress.
	/// </summary>
	public override void Update( ScreenManager scrMgr )
	{
		UpdateTransition(scrMgr);
		
		if (currentTransition != TransitionState.TransNone)
			return;

		if (m_candiesBar != null)
			m_candiesBar.Update();
				
		//Check if disclosure panel is displayed, if yes, update and handle input accordingly
		if (m_confirmationAlert.Display)
		{
			// The block runs only on a frame where Update returns true, and then ClickedButton
			// says which button was pressed.
			if (m_confirmationAlert.Update())
			{
				switch (m_confirmationAlert.ClickedButton)
				{
					case UpgradeConfirmationAlert.ButtonType.YES:
						// Types strictly between LIVES_1000 and TOTAL_ITEMS are bought with candy
						// and settled here at once. All other types are sent to StoreKit.
						if (m_itemSelected > UpgradeItemType.LIVES_1000 &&
						    m_itemSelected < UpgradeItemType.TOTAL_ITEMS)
						{
							//Do the adjustment within here
							SetPurchaseDone();
							UpdateAllUpgradeItemPurchaseState();
							
							ShowAllUpgradeItems(true);
							// UpdateAllUpgradeItemPurchaseState resets every button as enabled.
							// This pass then disables the buttons of items that are PURCHASED or
							// LOCKED.
							foreach (UpgradeItem item in m_upgradeItemsList)
							{
								UpgradeItemPurchaseState purchaseState = GetPurchaseState(item.Type);
								bool isUnlocked = true;
								if (purchaseState == UpgradeItemPurchaseState.PURCHASED || purchaseState == UpgradeItemPurchaseState.LOCKED)
									isUnlocked = false;
								
								item.ResetButtonState(isUnlocked);
							}
							
							m_itemSelected = UpgradeItemType.NONE;
						}
						else
						{
							// The Cancel dialog makes the message-dialog branch take over from the
							// next frame. There, m_purchasingItem makes it poll PurchaseState for
							// the outcome.
							ShowMessageDialog(string.Empty, "Connecting ... Please wait",
							                  MessageDialogBox.DisplayBtn.CANCEL);
							
							StoreKitGameManager.Instance.Purchase(m_itemSelected);
							
							m_purchasingItem = true;
						}
						break;
					case UpgradeConfirmationAlert.ButtonType.NO:
						m_itemSelected = UpgradeItemType.NONE;
						break;
				}
			}
		}
		else if (m_msgDialog != null && m_msgDialog.IsActive)
		{
			//Check for purchase status only when the ui state is ENDED
			if (StoreKitGameManager.Instance.State == StoreKitGameManager.StoreKitGameManagerState.ENDED)
			{
				// Product info is polled only once State reaches ENDED. A null SkusList afterwards
				// means the lookup failed, so the selection is dropped.
				if (m_gettingProductInfo)
				{
					m_gettingProductInfo = false;
					
					if (StoreKitGameManager.Instance.SkusList == null)
					{
						m_itemSelected = UpgradeItemType.NONE;
						ShowMessageDialog(string.Empty,
						                  "Unable to retrieve product info at this time.\n" +
						                  "Try again later.",
						                  MessageDialogBox.DisplayBtn.OK);
					}
					else
					{
						// On success the confirmation alert is opened. Because Update checks the
						// alert first, it takes over input from the next frame even though the
						// message dialog is still active.
						m_confirmationAlert.SetUpgradeItemToDisplay(m_itemSelected);
						m_confirmationAlert.Display = true;
					}
				}
				else if (m_purchasingItem)
				{
					// NONE means StoreKit has reported nothing yet, so the dialog is left as it is
					// and polling continues next frame.
					if (StoreKitGameManager.Instance.PurchaseState != StoreKitGameManager.StoreKitPurchaseState.NONE)
					{
						
						bool showMessage = false;
						string msgTitle = string.Empty;
						string msg = string.Empty;
						
						switch (StoreKitGameManager.Instance.PurchaseState)
						{
							// Only SUCCESSFUL applies the purchase through SetPurchaseDone.
							// CANCELLED and FAILED just drop the selection before their result
							// dialog is shown.
							case StoreKitGameManager.StoreKitPurchaseState.AWAITING_CONFIRMATION:
								msg = "Awaiting confirmation ... Please Wait";
								break;	
							case StoreKitGameManager.StoreKitPurchaseState.CANCELLED:
								msgTitle = "PURCHASE CANCELLED";
								msg =   "Cancelled by User or System.";
								m_itemSelected = UpgradeItemType.NONE;
								break;
							case StoreKitGameManager.StoreKitPurchaseState.FAILED:
								msgTitle = "PURCHASE FAILED";
								msg = "Failed to make a purchase.";
								m_itemSelected = UpgradeItemType.NONE;
								break;
							case StoreKitGameManager.StoreKitPurchaseState.SUCCESSFUL:
								msgTitle = "PURCHASE SUCCESSFUL";
								msg = "You have successfully purchased the item.";
								if (m_itemSelected != UpgradeItemType.NONE)
								{
									SetPurchaseDone();
									UpdateAllUpgradeItemPurchaseState();
									ShowAllUpgradeItems(true);
								}
								m_itemSelected = UpgradeItemType.NONE;
								break;
						}
						
						// While awaiting confirmation, only the text of the open dialog changes,
						// and it is assigned only when it differs. Every other outcome opens a
						// final dialog with an OK button.
						if (StoreKitGameManager.Instance.PurchaseState == StoreKitGameManager.StoreKitPurchaseState.AWAITING_CONFIRMATION)
						{
							if (msg != m_msgDialog.Info)
								m_msgDialog.Info = msg;
						}
						else
							showMessage = true;
						
						// State is set back to NONE before the result dialog opens, so the ENDED
						// check fails on later frames and the same outcome is not handled twice.
						if (showMessage)
						{
							//Reset state
							StoreKitGameManager.Instance.State = StoreKitGameManager.StoreKitGameManagerState.NONE;
							ShowMessageDialog(msgTitle, msg, MessageDialogBox.DisplayBtn.OK);
						}
					}	
				}
			}
			
			// The dialog's own buttons are still processed on the same frame as the polling above.
			// OK only closes the dialog.
			if (m_msgDialog.Update())
			{
				switch (m_msgDialog.CurrentButton)
				{
					case MessageDialogBox.DisplayBtn.OK:
						m_msgDialog.Show(false);
						break;
					case MessageDialogBox.DisplayBtn.CANCEL:
						// Cancel drops the selection and the product-info wait, then swaps the
						// dialog for a left-aligned notice that only needs OK.
						m_gettingProductInfo = false;
						m_itemSelected = UpgradeItemType.NONE;
						ShowMessageDialog("REQUEST CANCELLED",
						                  "The transaction may not have been cancelled.\n" +
						                  "You may receive pop-ups regarding the\nin-app purchase.",
						                  MessageDialogBox.DisplayBtn.OK,
						                  gtTextAlignment.Left);
						break;
				}
			}
		}
		else	//Handle logic behind the main page normally
		{
			//Check for button event
			if (m_butBack.Update() || Input.GetKeyUp(KeyCode.Escape))
			{
				// The back button and the Escape key both return to the main menu.
				NextSubScreen(SubScreenID.MainMenu, true);
			}
			
			//Check if in the middle of scrolling
			if (m_scrollingPage)
			{
				bool pageScrollingCompleted = false;
				// Scrolls 600 units per second, scaled by the frame time.
				float distanceToScroll = Time.deltaTime * 600;
				
				m_pageDistanceScrolled += distanceToScroll;
				
				// Stops the animation once a full page has been covered. The size of this last
				// step does not matter for where the list ends up, because UpdateScroll(true) then
				// snaps m_totalDistanceScrolled to m_currentPage pages.
				if (m_pageDistanceScrolled >= m_maxPageScrollingDistance)
				{
					float remainingDistance = m_pageDistanceScrolled - m_maxPageScrollingDistance;
					m_pageDistanceScrolled = m_maxPageScrollingDistance;
					distanceToScroll += remainingDistance;
					
					m_scrollingPage = false;
					pageScrollingCompleted = true;
				}
				
				switch (m_swipeDirection)
				{
					// An UP swipe raises the offset and a DOWN swipe lowers it, matching the page
					// index changes made when the swipe was read.
					case Swipe.SwipeDirection.UP:
						m_totalDistanceScrolled += distanceToScroll;
						break;
					case Swipe.SwipeDirection.DOWN:
						m_totalDistanceScrolled -= distanceToScroll;
						break;
				}
				
				UpdateScroll(pageScrollingCompleted);	//Update the location of item positions
				
			}
			else
			{
				//Check for swipe, update accordingly
				bool swipedToAnotherPage = false;
				// Swipes are read only while no page animation is running, so one swipe moves at
				// most one page.
				if (m_swipe.Update() && m_swipe.m_swipeHandled)
				{
					Swipe.SwipeDirection swipeDir = m_swipe.GetVerticalSwipe();
					
					switch (swipeDir)
					{
						case Swipe.SwipeDirection.UP:
							// Moves forward only when a page remains. A swipe at either end
							// changes nothing, and the frame goes on to item click handling.
							if (m_currentPage < m_totalPages - 1)
							{
								m_currentPage += 1;
								swipedToAnotherPage = true;
							}
							break;
						case Swipe.SwipeDirection.DOWN:
							if (m_currentPage > 0)
							{
								m_currentPage -= 1;
								swipedToAnotherPage = true;
							}
							break;
					}
					
					if (swipedToAnotherPage)
					{
						ScrollPage(swipeDir);
						
						// After a page change, item buttons are reset and enabled only for items
						// that are neither PURCHASED nor LOCKED.
						foreach (UpgradeItem item in m_upgradeItemsList)
						{
							UpgradeItemPurchaseState purchaseState = GetPurchaseState(item.Type);
							bool isUnlocked = true;
							if (purchaseState == UpgradeItemPurchaseState.PURCHASED || purchaseState == UpgradeItemPurchaseState.LOCKED)
								isUnlocked = false;
							
							item.ResetButtonState(isUnlocked);
						}
					}
				}
				
				// Item clicks are ignored on a frame that started a page change.
				if (!swipedToAnotherPage)
				{
					foreach (UpgradeItem item in m_upgradeItemsList)
					{
						if (item.HandleClick())
						{
							bool getProductInfo = true;
							
							// A candy upgrade needs m_totalCandyCollected to be at least its
							// ECONOMY_VALUES entry, which is indexed by the item type. Otherwise
							// only the insufficient-candy dialog is shown.
							if (item.Type > UpgradeItemType.LIVES_1000 && item.Type < UpgradeItemType.TOTAL_ITEMS)
							{
								int candyCollected = AchievementsManager.CurrentAchievementsInfo.m_totalCandyCollected;
								int candyToSpend = (int)UpgradeItem.ECONOMY_VALUES[(int)item.Type];
								
								if (candyCollected < candyToSpend)
								{
									getProductInfo = false;
									ShowMessageDialog("INSUFFICIENT CANDY!",
									                  "Please buy more candy to upgrade this item.",
									                  MessageDialogBox.DisplayBtn.OK);
								}
							}
							
							if (getProductInfo)
							{
								m_itemSelected = item.Type;
								// The flag is cleared here and set again only when a product-info
								// lookup really starts below.
								m_gettingProductInfo = false;
								
								if (item.Type > UpgradeItemType.LIVES_1000 &&
								    item.Type < UpgradeItemType.TOTAL_ITEMS)
								{
									m_confirmationAlert.SetUpgradeItemToDisplay(item.Type);
									m_confirmationAlert.Display = true;
								}
								else
								{
									// Store items need the network. The product list is fetched
									// only once: if SkusList is already set, the alert opens at
									// once without waiting.
									if (NetworkManager.Instance.CheckNetworkAvailability())
									{
										//Attempt to get the product info only if it hasn't been retrieved yet
										if (StoreKitGameManager.Instance.SkusList == null)
										{
											ShowMessageDialog(string.Empty, "Getting product details ... Please wait",
											                  MessageDialogBox.DisplayBtn.CANCEL);
											
											m_gettingProductInfo = true;
										}
										else
										{
											m_confirmationAlert.SetUpgradeItemToDisplay(item.Type);
											m_confirmationAlert.Display = true;
										}
									}
									else
									{
										ShowMessageDialog("NETWORK UNAVAILABLE",
										                  "Unable to connect to Google Play.",
										                  MessageDialogBox.DisplayBtn.OK);
									}
								}
							}
							
							// Only the first item that reports a click is handled in a frame.
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Restores the default orthographic size and centres the camera on the game area.
	/// </summary>
	private void ResetCameraZoom()
	{
		Camera.mainCamera.orthographicSize = ( float ) SceneManager.ORTHO_SIZE;
		Camera.mainCamera.transform.position = new Vector3(SceneManager.GAME_WIDTH * 0.5f, SceneManager.GAME_HEIGHT * 0.5f, Camera.mainCamera.transform.position.z);
	}
	
	/// <summary>
	/// Starts an animated scroll in the given direction. The caller has already changed
	/// m_currentPage to the target page.
	/// </summary>
	private void ScrollPage(Swipe.SwipeDirection direction)
	{
		m_scrollingPage = true;
		m_swipeDirection = direction;
		m_pageDistanceScrolled = 0;
	}
	
	//resetToPagePosition - checks whether it's to a) do a smooth scroll between pages, or 2) force the absolute scroll position to that page
	private void UpdateScroll(bool resetToPagePosition)
	{
		// Snapping sets the offset from the page index alone, so any leftover from frame-time
		// steps is dropped.
		if (resetToPagePosition)
		{
			m_totalDistanceScrolled = m_currentPage * m_maxPageScrollingDistance;
		}
		
		foreach (UpgradeItem item in m_upgradeItemsList)
		{
			// All items share one offset, which keeps their spacing fixed while the list moves.
			item.SetOffset(0, m_totalDistanceScrolled);	
		}
		
		float percentScrolled;
		// The offset is never negative, so the fraction is zero or negative and moves the
		// indicator downward. Example with 5 pages: an offset of 2 pages gives -(2/4) = -0.5, and
		// 360 * -0.5 = -180, so y = 300.
		percentScrolled = -(m_totalDistanceScrolled / m_maxDistanceScrollable);
				
		float distanceToMove = (m_scrollIndicatorDifference * percentScrolled);
		
		if (resetToPagePosition)
		{
			// When snapping, the same position comes from the page index instead: page 2 of 5
			// gives 2 / 4 = 0.5 and a move of -180.
			float scrollPercent = ((float)m_currentPage) / ((float)m_totalPages - 1);
			distanceToMove = -m_scrollIndicatorDifference * scrollPercent;
		}
		
		m_scrollIndicator.SetPos(SCROLLBAR_INDICATOR_INITIAL_POSITION.x, 
		                         SCROLLBAR_INDICATOR_INITIAL_POSITION.y + distanceToMove);
		
	}
	
	/// <summary>
	/// Returns to page 0 with no animation and places items and indicator at once.
	/// </summary>
	private void ResetScroll()
	{
		m_currentPage = 0;
		m_scrollingPage = false;
		m_pageDistanceScrolled = 0;
		m_totalDistanceScrolled = 0;
		
		//Update the location of item positions
		UpdateScroll(true);
	}
	
	/// <summary>
	/// Only types above LIVES_1000 are recomputed. Types at or below it keep the UNLOCKED state set
	/// in Init. Every recomputed button is reset as enabled, even when the item is LOCKED or
	/// PURCHASED.
	/// </summary>
	private void UpdateAllUpgradeItemPurchaseState()
	{
		foreach (UpgradeItem item in m_upgradeItemsList)
		{
			if ((int)item.Type > (int)UpgradeItemType.LIVES_1000)
			{
				UpgradeItemPurchaseState purchaseState = GetPurchaseState(item.Type);
				item.SetPurchaseState(purchaseState);
				item.ResetButtonState(true);
			}
		}
	}
	
	/// <summary>
	/// Works out an item's state from saved progress. Types above NONE up to LIVES_1000 are always
	/// UNLOCKED. For a life upgrade n, lives level n makes it UNLOCKED, a higher level PURCHASED
	/// and a lower one LOCKED; for example, level 2 gives PURCHASED, UNLOCKED, LOCKED, LOCKED for
	/// upgrades 1 to 4.
	/// </summary>
	private UpgradeItemPurchaseState GetPurchaseState(UpgradeItemType type)
	{
		UpgradeItemPurchaseState purchaseState = UpgradeItemPurchaseState.NONE;
		
		if ((int)type > (int)UpgradeItemType.NONE && (int)type <= (int)UpgradeItemType.LIVES_1000)
		{
			return UpgradeItemPurchaseState.UNLOCKED;
		}
		else if ((int)type > (int)UpgradeItemType.NONE && 
		         type >= UpgradeItemType.LIFE_UPGRADE_1 && type <= UpgradeItemType.LIFE_UPGRADE_4)
		{
			purchaseState = UpgradeItemPurchaseState.LOCKED;
			
			int lifeLevel = m_storeManager.GetCurrentLivesLevel();
			
			if (type == UpgradeItemType.LIFE_UPGRADE_1)
			{
				if (lifeLevel == 1)
					purchaseState = UpgradeItemPurchaseState.UNLOCKED;
				else if (lifeLevel > 1)
					purchaseState = UpgradeItemPurchaseState.PURCHASED;
			}
			else if (type == UpgradeItemType.LIFE_UPGRADE_2)
			{
				if (lifeLevel == 2)
					purchaseState = UpgradeItemPurchaseState.UNLOCKED;
				else if (lifeLevel > 2)
					purchaseState = UpgradeItemPurchaseState.PURCHASED;
			}
			else if (type == UpgradeItemType.LIFE_UPGRADE_3)
			{
				if (lifeLevel == 3)
					purchaseState = UpgradeItemPurchaseState.UNLOCKED;
				else if (lifeLevel > 3)
					purchaseState = UpgradeItemPurchaseState.PURCHASED;
			}
			else if (type == UpgradeItemType.LIFE_UPGRADE_4)
			{
				if (lifeLevel == 4)
					purchaseState = UpgradeItemPurchaseState.UNLOCKED;
				else if (lifeLevel > 4)
					purchaseState = UpgradeItemPurchaseState.PURCHASED;
			}
			
			return purchaseState;
		}
		
		// Each powerup has two tiers. Level 0 makes _1 UNLOCKED and _2 LOCKED; level 1 makes _1
		// PURCHASED and _2 UNLOCKED; level 2 makes both PURCHASED. Any other level, or a type that
		// matches none of these cases, returns NONE.
		PowerupType powerup = m_storeManager.GetPowerupTypeFromUpgradeType(type);
		int upgradeLevel = m_storeManager.GetCurrentUpgradeLevel(powerup);
		
		switch (powerup)
		{
			case PowerupType.SUGAR_RUSH:
				if (type == UpgradeItemType.SUGAR_RUSH_UPGRADE_1)
				{
					switch (upgradeLevel)
					{
						case 0:
							purchaseState = UpgradeItemPurchaseState.UNLOCKED;
							break;
						case 1:
						case 2:
							purchaseState = UpgradeItemPurchaseState.PURCHASED;
							break;
					}
				}
				else if (type == UpgradeItemType.SUGAR_RUSH_UPGRADE_2)
				{
					switch (upgradeLevel)
					{
						case 0:
							purchaseState = UpgradeItemPurchaseState.LOCKED;
							break;
						case 1:
							purchaseState = UpgradeItemPurchaseState.UNLOCKED;
							break;
						case 2:
							purchaseState = UpgradeItemPurchaseState.PURCHASED;
							break;
					}
				}
				break;
			
			case PowerupType.MONSTER_COSTUME:
				if (type == UpgradeItemType.MONSTER_COSTUME_UPGRADE_1)
				{
					switch (upgradeLevel)
					{
						case 0:
							purchaseState = UpgradeItemPurchaseState.UNLOCKED;
							break;
						case 1:
						case 2:
							purchaseState = UpgradeItemPurchaseState.PURCHASED;
							break;
					}
				}
				else if (type == UpgradeItemType.MONSTER_COSTUME_UPGRADE_2)
				{
					switch (upgradeLevel)
					{
						case 0:
							purchaseState = UpgradeItemPurchaseState.LOCKED;
							break;
						case 1:
							purchaseState = UpgradeItemPurchaseState.UNLOCKED;
							break;
						case 2:
							purchaseState = UpgradeItemPurchaseState.PURCHASED;
							break;
					}
				}
				break;
			
			case PowerupType.FREEZE:
				if (type == UpgradeItemType.FREEZE_UPGRADE_1)
				{
					switch (upgradeLevel)
					{
						case 0:
							purchaseState = UpgradeItemPurchaseState.UNLOCKED;
							break;
						case 1:
						case 2:
							purchaseState = UpgradeItemPurchaseState.PURCHASED;
							break;
					}
				}
				else if (type == UpgradeItemType.FREEZE_UPGRADE_2)
				{
					switch (upgradeLevel)
					{
						case 0:
							purchaseState = UpgradeItemPurchaseState.LOCKED;
							break;
						case 1:
							purchaseState = UpgradeItemPurchaseState.UNLOCKED;
							break;
						case 2:
							purchaseState = UpgradeItemPurchaseState.PURCHASED;
							break;
					}
				}
				break;
			
			case PowerupType.TELEPORTATION_HAT:
				if (type == UpgradeItemType.TELEPORTATION_HAT_UPGRADE_1)
				{
					switch (upgradeLevel)
					{
						case 0:
							purchaseState = UpgradeItemPurchaseState.UNLOCKED;
							break;
						case 1:
						case 2:
							purchaseState = UpgradeItemPurchaseState.PURCHASED;
							break;
					}
				}
				else if (type == UpgradeItemType.TELEPORTATION_HAT_UPGRADE_2)
				{
					switch (upgradeLevel)
					{
						case 0:
							purchaseState = UpgradeItemPurchaseState.LOCKED;
							break;
						case 1:
							purchaseState = UpgradeItemPurchaseState.UNLOCKED;
							break;
						case 2:
							purchaseState = UpgradeItemPurchaseState.PURCHASED;
							break;
					}
				}
				break;
			
			case PowerupType.TIME_STOPPER:
				if (type == UpgradeItemType.TIME_STOPPER_UPGRADE_1)
				{
					switch (upgradeLevel)
					{
						case 0:
							purchaseState = UpgradeItemPurchaseState.UNLOCKED;
							break;
						case 1:
						case 2:
							purchaseState = UpgradeItemPurchaseState.PURCHASED;
							break;
					}
				}
				else if (type == UpgradeItemType.TIME_STOPPER_UPGRADE_2)
				{
					switch (upgradeLevel)
					{
						case 0:
							purchaseState = UpgradeItemPurchaseState.LOCKED;
							break;
						case 1:
							purchaseState = UpgradeItemPurchaseState.UNLOCKED;
							break;
						case 2:
							purchaseState = UpgradeItemPurchaseState.PURCHASED;
							break;
					}
				}
				break;
			
			case PowerupType.CANDY_BASKET:
				if (type == UpgradeItemType.CANDY_BASKET_UPGRADE_1)
				{
					switch (upgradeLevel)
					{
						case 0:
							purchaseState = UpgradeItemPurchaseState.UNLOCKED;
							break;
						case 1:
						case 2:
							purchaseState = UpgradeItemPurchaseState.PURCHASED;
							break;
					}
				}
				else if (type == UpgradeItemType.CANDY_BASKET_UPGRADE_2)
				{
					switch (upgradeLevel)
					{
						case 0:
							purchaseState = UpgradeItemPurchaseState.LOCKED;
							break;
						case 1:
							purchaseState = UpgradeItemPurchaseState.UNLOCKED;
							break;
						case 2:
							purchaseState = UpgradeItemPurchaseState.PURCHASED;
							break;
					}
				}
				break;
		}
		
		return purchaseState;
	}
	
	/// <summary>
	/// Uses centred text, and shows the dialog after writing its message.
	/// </summary>
	private void ShowMessageDialog(string title, string msg, MessageDialogBox.DisplayBtn button)
	{
		ShowMessageDialog(title, msg, button, gtTextAlignment.Center);
	}
	
	private void ShowMessageDialog(string title, string msg, MessageDialogBox.DisplayBtn button, gtTextAlignment textAlignment)
	{
		m_msgDialog.SetMessage(title, msg, button, textAlignment);
		m_msgDialog.Show(true);
	}
	
	/// <summary>
	/// Applies a purchase of m_itemSelected to saved progress. Types LIVES_100 through LIVES_1000
	/// add their ECONOMY_PURCHASED_VALUES entry to the candy total. Powerup and life upgrades take
	/// their ECONOMY_VALUES price away from the total and raise the stored level.
	/// </summary>
	private void SetPurchaseDone()
	{
		if (m_itemSelected >= UpgradeItemType.LIVES_100 && m_itemSelected <= UpgradeItemType.LIVES_1000)
		{
			int candies = UpgradeItem.ECONOMY_PURCHASED_VALUES[(int)m_itemSelected];
			AchievementsManager.CurrentAchievementsInfo.UpdateCandiesCollected(candies);
		}
		else if (m_itemSelected >= UpgradeItemType.SUGAR_RUSH_UPGRADE_1 && 
		         m_itemSelected <= UpgradeItemType.CANDY_BASKET_UPGRADE_2)
		{
			int candies = -(int)UpgradeItem.ECONOMY_VALUES[(int)m_itemSelected];
			PowerupType powerup = PowerupType.NONE;
			int upgradeLevel = 0;
			
			switch (m_itemSelected)
			{
				case UpgradeItemType.SUGAR_RUSH_UPGRADE_1:
				case UpgradeItemType.SUGAR_RUSH_UPGRADE_2:
					// The level is the item's distance from its _1 type plus one. So _1 gives
					// level 1, and _2 gives level 2 when it is the next enum value.
					upgradeLevel = (int)m_itemSelected - (int)UpgradeItemType.SUGAR_RUSH_UPGRADE_1 + 1;
					powerup = PowerupType.SUGAR_RUSH;
					break;
				case UpgradeItemType.MONSTER_COSTUME_UPGRADE_1:
				case UpgradeItemType.MONSTER_COSTUME_UPGRADE_2:
					upgradeLevel = (int)m_itemSelected - (int)UpgradeItemType.MONSTER_COSTUME_UPGRADE_1 + 1;
					powerup = PowerupType.MONSTER_COSTUME;
					break;
				case UpgradeItemType.FREEZE_UPGRADE_1:
				case UpgradeItemType.FREEZE_UPGRADE_2:
					upgradeLevel = (int)m_itemSelected - (int)UpgradeItemType.FREEZE_UPGRADE_1 + 1;
					powerup = PowerupType.FREEZE;
					break;
				case UpgradeItemType.TELEPORTATION_HAT_UPGRADE_1:
				case UpgradeItemType.TELEPORTATION_HAT_UPGRADE_2:
					upgradeLevel = (int)m_itemSelected - (int)UpgradeItemType.TELEPORTATION_HAT_UPGRADE_1 + 1;
					powerup = PowerupType.TELEPORTATION_HAT;
					break;
				case UpgradeItemType.TIME_STOPPER_UPGRADE_1:
				case UpgradeItemType.TIME_STOPPER_UPGRADE_2:
					upgradeLevel = (int)m_itemSelected - (int)UpgradeItemType.TIME_STOPPER_UPGRADE_1 + 1;
					powerup = PowerupType.TIME_STOPPER;
					break;
				case UpgradeItemType.CANDY_BASKET_UPGRADE_1:
				case UpgradeItemType.CANDY_BASKET_UPGRADE_2:
					upgradeLevel = (int)m_itemSelected - (int)UpgradeItemType.CANDY_BASKET_UPGRADE_1 + 1;
					powerup = PowerupType.CANDY_BASKET;
					break;
			}
			
			// Candy is taken only when a powerup was matched, so a type in the range but outside
			// these cases changes nothing.
			if (powerup != PowerupType.NONE)
			{
				AchievementsManager.CurrentAchievementsInfo.UpdateCandiesCollected(candies);
				m_storeManager.SetUpgradeLevelForPowerups(powerup, upgradeLevel);
			}
		}
		else if (m_itemSelected >= UpgradeItemType.LIFE_UPGRADE_1 && m_itemSelected <= UpgradeItemType.LIFE_UPGRADE_4)
		{
			int candies = -(int)UpgradeItem.ECONOMY_VALUES[(int)m_itemSelected];
			
			//Update candies
			AchievementsManager.CurrentAchievementsInfo.UpdateCandiesCollected(candies);
			
			// For life upgrades the item type itself is passed, and StoreManager derives the new
			// lives level from it.
			m_storeManager.SetUpgradeLevelForLives(m_itemSelected);
		}
	}
	
	#endregion
}
