/*
 * Builds a popup menu under one GameObject: a background sprite stretched to fit a column of
 * buttons, plus an optional close button at its top-right corner. Each setter re-runs
 * UpdatePositions, which reads the background's size, so SetSubMenuBg must come before any button
 * is added. Show sets the orientation, lays out only when showing, and hides or shows every part.
 * Update is polled to report which button, if any, was clicked.
 */
using UnityEngine;
using System.Collections.Generic;

public class SubMenu
{
	GameObject m_subMenuGO;
	gtSprite m_bg;
	List<Button> m_buttonList;
	Button m_buttonClose;
	LevelOrientation m_orientation;
	
	bool m_isShown;
	
	public SubMenu(GameObject parentGO)
	{
		m_bg = null;
		m_buttonList = new List<Button>();
		
		m_subMenuGO = new GameObject("Sub Menu");
		m_subMenuGO.transform.parent = parentGO.transform;
		
		m_isShown = false;
	}
	
	public void SetSubMenuBg(string bgFile, SpriteSheet sheet)
	{
		// Only the first background is kept; later calls are ignored.
		if(null == m_bg)
		{
			m_bg = gtSpriteManager.AddSprite((int)sheet , bgFile, 110);
			m_bg.transform.parent = m_subMenuGO.transform;
		}
	}

	public void SetOrientation(LevelOrientation orientation)
	{
		m_orientation = orientation;
	}

	public void SetSubMenuButton(int buttonIndex, string buttonText, string buttonFile, SpriteSheet sheet)
	{
		Button buttonTemp = null;
		
		if(m_buttonList != null)
		{
			// An index past the end appends instead, so with two buttons, index 5 lands at
			// position 2.
			if(buttonIndex < m_buttonList.Count)
			{
				buttonTemp = m_buttonList[buttonIndex];
			}
			// If an existing entry's assets are gone, it is released and a new button is put back
			// in its slot, so indices after it stay the same.
			if(buttonTemp != null && buttonTemp.AreAssetsNull())
			{
				buttonTemp.ReleaseAll();
				buttonTemp = null;
			}
			
			if(buttonTemp == null)
			{
				buttonTemp = new Button(buttonText, buttonFile, sheet, 0f, 0f, FontName.HELP_FONT, Color.red);
				buttonTemp.SetDepth(111);
				buttonTemp.ButtonGameObject.transform.parent = m_subMenuGO.transform;
				buttonTemp.SetClickSound(SfxFile.BUTTON_CLICK);
				if(buttonIndex < m_buttonList.Count)
				{
					m_buttonList[buttonIndex] = buttonTemp;
				}
				else
				{
					m_buttonList.Add(buttonTemp);
				}
			}
		}

		UpdatePositions();
	}
	
	public void SetCloseButton(string buttonText, string buttonFile, SpriteSheet sheet)
	{
		if(m_buttonClose == null)
		{
			m_buttonClose = new Button(buttonText, buttonFile, sheet, 0f, 0f, FontName.HELP_FONT, Color.red);
			m_buttonClose.SetDepth(111);
			m_buttonClose.ButtonGameObject.transform.parent = m_subMenuGO.transform;
		}

		UpdatePositions();
	}

	public void UpdatePositions()
	{
		if(m_buttonList != null)
		{
			Vector2 centerPos = Vector2.zero;

			float maxWidth = GetButtonsHighestWidth();
			float totalHeight = GetAllButtonsHeight();

			// Example: three buttons 200 wide and 40 high give maxWidth 200 and totalHeight 120,
			// so the background is stretched to 250 by 170.
			float widthMargin = 50f;
			float heightMargin = 50f;

			float bgTotalWidth = maxWidth + widthMargin;
			float bgTotalHeight = totalHeight + heightMargin;
			
			float widthScale = bgTotalWidth/m_bg.width;
			float heightScale = bgTotalHeight/m_bg.height;
			
			// Vertical mode swaps the horizontal center's x and y.
			switch(m_orientation)
			{
			case LevelOrientation.HORIZONTAL:
				centerPos.x = 480f;
				centerPos.y = 320f;
				break;
			case LevelOrientation.VERTICAL:
				centerPos.x = 320f;
				centerPos.y = 480f;
				break;
			}

			int index = 0;
			foreach(Button button in m_buttonList)
			{
				Vector2 buttonPos = Vector2.zero;
				buttonPos.x = centerPos.x;
				// With center y 320 and totalHeight 120, the buttons sit at 355, 315 and 275. Each
				// step uses the current button's own height, so the steps match totalHeight only
				// when all heights are equal.
				buttonPos.y = centerPos.y + totalHeight*0.5f - index*button.BoundingRectHeight - 25;
				button.SetPosition(buttonPos.x, buttonPos.y);
				index++;
			}
			
			if(null != m_bg)
			{
				m_bg.SetScale(widthScale, heightScale);
				m_bg.SetPos(centerPos.x, centerPos.y);
			}
			if(m_buttonClose != null)
			{
				// This is the background's right edge, half the close button's height above the
				// top of the column.
				m_buttonClose.SetPosition(centerPos.x + bgTotalWidth*0.5f, centerPos.y + totalHeight*0.5f + m_buttonClose.BoundingRectHeight*0.5f);
			}
		}
	}

	private float GetButtonsHighestWidth()
	{
		float maxWidth = 0f;
		
		if(m_buttonList != null)
		{
			foreach(Button button  in m_buttonList)
			{
				if(maxWidth < button.BoundingRectWidth)
				{
					maxWidth = button.BoundingRectWidth;
				}
			}
		}
		
		return maxWidth;
	}

	private float GetAllButtonsHeight()
	{
		float totalHeight = 0f;
		
		if(m_buttonList != null)
		{
			foreach(Button button  in m_buttonList)
			{
				totalHeight += button.BoundingRectHeight;
			}
		}
		
		return totalHeight;
	}

	public void Show(bool show, LevelOrientation orientation)
	{
		m_orientation = orientation;
		// Layout runs only when showing; hiding keeps the last positions.
		if(show)
		{
			UpdatePositions();
		}
		
		m_isShown = show;
		
		if(null != m_bg)
		{
			m_bg.hidden = !m_isShown;
		}

		if(m_buttonList != null)
		{
			foreach(Button button  in m_buttonList)
			{
				button.SetHidden(!m_isShown);
			}
		}

		if(m_buttonClose != null)
		{
			m_buttonClose.SetHidden(!m_isShown);
		}
	}

	public bool IsShown
	{
		get
		{
			return m_isShown;
		}
	}

	/// <summary>
	/// The first list button whose Update returns true wins, and buttons after it are not polled
	/// that call.
	/// </summary>
	public bool Update(ref int buttonIndexSelected)
	{
		if(m_buttonList != null)
		{
			int index = 0;
			foreach(Button button  in m_buttonList)
			{
				if(button.Update())
				{
					ResetAllButtonHighlight();
					buttonIndexSelected = index;
					return true;
				}
				index++;
			}
		}
		
		if(m_buttonClose != null)
		{
			// This is set to -1 whenever a close button exists and no list button fired, even when
			// the method then returns false.
			buttonIndexSelected = -1;
			if(m_buttonClose.Update())
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Runs after a list click and passes the extra flag to every list button and the close button.
	/// </summary>
	private void ResetAllButtonHighlight()
	{
		if(m_buttonList != null)
		{
			foreach(Button button in m_buttonList)
			{
				button.SetHidden(false, true);
			}
		}
		
		if(m_buttonClose != null)
		{
			m_buttonClose.SetHidden(false, true);
		}
	}
}
