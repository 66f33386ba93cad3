/*
 * Models one clickable door cell on a matching grid. It is a Unity component that owns a closed
 * and an open door sprite, an optional image sprite that is shown when the door is open, and an
 * optional overlay set through DoorCloseOverlay. SetObjectSprites must run before state changes
 * take visual effect, since UpdateObjectState ignores calls while either door sprite is missing.
 * SetPosition and SetScale move every owned sprite together and rebuild the padded hit rectangle
 * from the closed sprite's size. The grid cell and the list of paired cells are plain data kept
 * alongside, and Reset clears them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class MatchObject : MonoBehaviour
{
	/// <summary>
	/// Padding added on each side of the hit rectangle; SetObjectRect subtracts it from the corner
	/// and adds twice it (20) to each size.
	/// </summary>
	private const float OBJECT_RECT_OFFSET = 10.0f;
	
	public int m_row;
	public int m_col_InRow;
	private State m_state;
	
	public int m_pairsCount;
	/// <summary>
	/// Cells this object pairs with. m_pairsCount is set from the list's Count only in SetAllPairs,
	/// SetPair and Reset, so items added through PairInfoList directly do not change MaxPairs.
	/// </summary>
	public List<RowColInfo> m_pairs;

    public Vector2 m_position;
	
	private gtSprite m_objectCloseSprite;
    private gtSprite m_objectOpenSprite;
	private gtSprite m_objectImageSprite;
	private gtSprite m_objectDisabledPreviewSprite;
	
	private Rect m_objectRect;
	
	private MatchingObjectAnimState m_objAnimState;

	private bool m_isHidden;
	private bool m_availableToClick;
	
	public MatchObject() 
	{ 
		m_row = m_col_InRow = -1;
		m_state = State.NONE;
		m_pairs = new List<RowColInfo>();
		m_availableToClick = true;
        m_position = Vector2.zero;
        // Until SetPosition or SetScale runs, Rectangle is this zero-size rect at (480, 320).
        m_objectRect = new Rect(480.0f, 320.0f, 0.0f, 0.0f);
		m_objAnimState = MatchingObjectAnimState.NONE;
	}
	
	public enum State
	{ 
	  NONE,
	  OPENED,
	  CLOSED, 
	  OPENING, 
	  CLOSING
	};
	
	public class RowColInfo
	{
		private int m_row;
		private int m_column;
		public RowColInfo(){}
		
		public int Row { get{ return m_row; } set{ m_row = value; } }
		public int Column { get{ return m_column; } set{ m_column = value; } }
	}
	
	/// <summary>
	/// Appends to any pairs already held rather than replacing them; pairs must not be null.
	/// </summary>
	public void SetAllPairs(RowColInfo[] pairs)
	{
		if(null != m_pairs)
		{
			for(int i=0; i<pairs.Length; i++)
			{
				m_pairs.Add(pairs[i]);
			}
		}
		
		m_pairsCount = m_pairs.Count;
	}
	
	public void SetPair(RowColInfo pair)
	{
		if(null != m_pairs)
		{
			m_pairs.Add(pair);
		}
		
		m_pairsCount = m_pairs.Count;
	}

	/// <summary>
	/// Destroys the game objects of every sprite that exists; the fields keep their references
	/// afterwards.
	/// </summary>
	public void Release()
	{
		if(null != m_objectCloseSprite)
		{
			GameObject.Destroy(m_objectCloseSprite.gameObject);
		}
		
		if(null != m_objectOpenSprite)
		{
			GameObject.Destroy(m_objectOpenSprite.gameObject);
		}
		
		if(null != m_objectImageSprite)
		{
			GameObject.Destroy(m_objectImageSprite.gameObject);
		}
		
		if(null != m_objectDisabledPreviewSprite)
		{
			GameObject.Destroy(m_objectDisabledPreviewSprite.gameObject);
		}
	}
	
	/// <summary>
	/// Once moved here, the image is no longer a child of this object, so RemoveImage leaves it
	/// attached to parentGO.
	/// </summary>
	public void SetParent(GameObject parentGO)
	{
		if(null != m_objectCloseSprite)
		{
			m_objectCloseSprite.gameObject.transform.parent = parentGO.transform;
		}
		
		if(null != m_objectOpenSprite)
		{
			m_objectOpenSprite.gameObject.transform.parent = parentGO.transform;
		}
		
		if (null != m_objectImageSprite)
		{
			m_objectImageSprite.gameObject.transform.parent = parentGO.transform;
		}
		
		if (null != m_objectDisabledPreviewSprite)
		{
			m_objectDisabledPreviewSprite.gameObject.transform.parent = parentGO.transform;
		}
	}
	
	/// <summary>
	/// Door sprites are created only on the first call. Later calls just rename the object, hide
	/// the open door and reapply m_state, which unhides it again when the state is OPENED.
	/// </summary>
	public void SetObjectSprites(int objectIndex)
	{
		gameObject.name = "Match Object - " + objectIndex;
		if(null == m_objectCloseSprite)
		{
			m_objectCloseSprite = gtSpriteManager.AddSprite((int)SpriteSheet.LEVEL_SPRITESHEET, "Door/door", 0);
			m_objectCloseSprite.gameObject.transform.parent = gameObject.transform;
		}
		
		if(null == m_objectOpenSprite)
		{
			m_objectOpenSprite = gtSpriteManager.AddSprite((int)SpriteSheet.LEVEL_SPRITESHEET, "Door/door_open", 0);
			m_objectOpenSprite.gameObject.transform.parent = gameObject.transform;
		}
		
		m_objectOpenSprite.hidden = true;
		
		UpdateObjectState(m_state);
	}
	
	public Vector2 GetObjectSpritePosition()
	{
		Vector2 pos = Vector2.zero;
		if(null != m_objectCloseSprite)
			pos = m_objectCloseSprite.GetPos();
		
		return pos;
	}
	
	public void SetPosition(float x, float y)
	{
		m_position.x = x; m_position.y = y;
		if(m_objectCloseSprite)
			m_objectCloseSprite.SetPos(x, y);
		if(m_objectOpenSprite)
			m_objectOpenSprite.SetPos(x, y);
		
		if(null != m_objectImageSprite)
			m_objectImageSprite.SetPos(x, y);
		
		if(null != m_objectDisabledPreviewSprite)
			m_objectDisabledPreviewSprite.SetPos(x, y);
		
		// SetPosition passes the closed sprite's width and height as they are, while SetScale
		// multiplies them by sx and sy.
		SetObjectRect(m_objectCloseSprite.width, m_objectCloseSprite.height);
    }

	private void SetObjectRect(float width, float height)
	{
        // Centres the rect on m_position with the padding. For example, position (100, 50) and
        // size 40 by 60 give x 70, y 10, width 60, height 80.
        m_objectRect.x = m_position.x - width * 0.5f - OBJECT_RECT_OFFSET;
        m_objectRect.y = m_position.y - height * 0.5f - OBJECT_RECT_OFFSET;
		m_objectRect.width = width + 20.0f;
		m_objectRect.height = height + 20.0f;			
	}
	
	public void SetPosition(Vector2 position)
	{
		SetPosition(position.x, position.y);		
    }

	public void SetScale(float sx, float sy)
	{
		if(m_objectCloseSprite)
			m_objectCloseSprite.SetScale(sx, sy);
		if(m_objectOpenSprite)
			m_objectOpenSprite.SetScale(sx, sy);
		
		if(null != m_objectImageSprite)
			m_objectImageSprite.SetScale(sx, sy);	
		
		if(null != m_objectDisabledPreviewSprite)
			m_objectDisabledPreviewSprite.SetScale(sx, sy);
		
		float width = m_objectCloseSprite.width * sx;
		float height = m_objectCloseSprite.height * sy;
		SetObjectRect(width, height);
    }
	
	public void SetImage(gtSprite image)
	{
		if(null == image)
			return;
		
		// The previous image is only detached, not destroyed, and only if it is still parented to
		// this object.
		RemoveImage();
		
		m_objectImageSprite = image;		
		m_objectImageSprite.transform.parent = gameObject.transform;
		m_objectImageSprite.SetPos(m_position);
		
		gameObject.name = "Match Object - " + image.gameObject.name;
		
		// Reapplying the state sets the new image's visibility: hidden while CLOSED, shown while
		// OPENED.
		UpdateObjectState(m_state);		
	}
	
	public void RemoveImage()
	{
		// m_objectImageSprite still refers to the detached sprite, so Image keeps returning it.
		if(null != m_objectImageSprite && m_objectImageSprite.transform.parent == gameObject.transform)
		{
			m_objectImageSprite.transform.parent = null;
		}
	}
	
	public void UpdateObjectState(State objState)
	{
		// When either door sprite is missing, the call returns before storing objState, so the
		// state stays unchanged.
		if(null == m_objectOpenSprite || null == m_objectCloseSprite)
			return;
		
		if(m_state != objState)
		{
			m_state = objState;
		}
		
		// State.NONE has no case here; it is stored but changes no sprite.
		switch(objState)
		{
			case State.CLOSED:
			{
				m_objectOpenSprite.hidden = true;
				m_objectCloseSprite.hidden = false;
				if(null != m_objectImageSprite)
					m_objectImageSprite.hidden = true;
				
				if(null != m_objectDisabledPreviewSprite)
					m_objectDisabledPreviewSprite.hidden = true;
				
			}break;
			// Transitional states only set the animation flag and toggle the open sprite; the
			// closed door, image and overlay keep their current visibility.
			case State.OPENING:
			case State.CLOSING:
			{
				m_objAnimState = MatchingObjectAnimState.STARTED;
				
				if(objState == State.CLOSING)
				{
					m_objectOpenSprite.hidden = true;
				}
				else if(objState == State.OPENING)
				{
					m_objectOpenSprite.hidden = false;
				}
			}break;
			case State.OPENED:
			{
				m_objectOpenSprite.hidden = false;
				m_objectCloseSprite.hidden = true;
				if(null != m_objectImageSprite)
					m_objectImageSprite.hidden = false;
				
				if(null != m_objectDisabledPreviewSprite)
					m_objectDisabledPreviewSprite.hidden = true;				
				
			}break;
		}	
	}
	
	public void Show(bool show)
	{
		// With show true, both door sprites and the image are unhidden together regardless of
		// m_state. Clickability is not restored; only hiding changes m_availableToClick.
		gameObject.SetActiveRecursively(show);
		
		if(null != m_objectOpenSprite && null != m_objectCloseSprite)
		{
			m_objectOpenSprite.hidden = !show;
			m_objectCloseSprite.hidden = !show;
		}
		
		if(null != m_objectImageSprite)
			m_objectImageSprite.hidden = !show;
		
		m_isHidden = !show;
		
		if(!show)
		{
			m_availableToClick = false;
			// The overlay is optional, so it is hidden only when DoorCloseOverlay has been set.
			if(null != m_objectDisabledPreviewSprite)
				m_objectDisabledPreviewSprite.hidden = true;
		}
    }
	
	public MatchingObjectAnimState DoorAnimState {get { return m_objAnimState; } }
	
	/// <summary>
	/// Shows the closed look and clears the animation flag but leaves m_state as it was.
	/// ResetDoorState does the opposite, storing CLOSED while keeping m_objAnimState.
	/// </summary>
	public void RestoreOriginalState()
	{
		if(null == m_objectOpenSprite || null == m_objectCloseSprite)
			return;
		
		m_objectCloseSprite.hidden = false;
		m_objectOpenSprite.hidden = true;
		
		if(null != m_objectImageSprite)
			m_objectImageSprite.hidden = true;

		if(null != m_objectDisabledPreviewSprite)
			m_objectDisabledPreviewSprite.hidden = true;
		
		m_objAnimState = MatchingObjectAnimState.NONE;
	}
	
	public void ResetDoorState()
	{
		UpdateObjectState(State.CLOSED);
	}
	
	/// <summary>
	/// Returns grid data, pairs and hit rectangle to constructor values; sprites and image are
	/// kept, only hidden through the CLOSED state.
	/// </summary>
	public void Reset()
	{
		UpdateObjectState(State.CLOSED);
				
		m_row = -1;
		m_col_InRow = -1;
		m_pairs.Clear();
		m_pairsCount = m_pairs.Count;
		
        m_position = Vector2.zero;
        m_objectRect = new Rect(480.0f, 320.0f, 0.0f, 0.0f);
		m_objAnimState = MatchingObjectAnimState.NONE;
	}
	
	public int Row { get{ return m_row; } set {m_row = value;} }
	public int Column {get{ return m_col_InRow; } set {m_col_InRow = value;} }
	/// <summary>
	/// Builds a new RowColInfo on each read, so changing the returned object does not move this
	/// one.
	/// </summary>
	public RowColInfo RowColumnInfo {get{ return new RowColInfo(){Row = m_row, Column = m_col_InRow}; } }
	
	public State state { get{ return m_state; } set{ m_state = value; } }
	public bool isHidden { get { return m_isHidden; } }
	public bool IsAvailable { get { return m_availableToClick; } set { m_availableToClick = value; } }
	public Rect Rectangle { get { return m_objectRect; } }
	
	public int MaxPairs {get{ return m_pairsCount; } }
	public List<RowColInfo> PairInfoList { get { return m_pairs; } }
	public gtSprite Image { get { return m_objectImageSprite; } }
	public gtSprite DoorCloseOverlay
	{
		set { m_objectDisabledPreviewSprite = value; }
		get { return m_objectDisabledPreviewSprite; }
	}
}
