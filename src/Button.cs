/*
 * Builds a touch-driven on-screen button from a normal and a pressed sprite plus bitmap-font text,
 * all parented under one GameObject so they can be scaled together. The caller runs Update each
 * frame. Update reads the first touch, converts it to world space through the main camera and
 * tests it against the bounding rectangle. It then swaps between the NORMAL and PRESSED sprites
 * and returns true when a touch is released inside, playing the click or toggle sound. The
 * position, scale and rotation setters keep the sprites, text and hit rectangle in step, and
 * ReleaseAll destroys the sprites, text and GameObjects the button created.
 */
using UnityEngine;
using System.Collections.Generic;

public class Button
{
//VARIABLES ==========

		public enum ButtonState
		{
			/// <summary>
			/// NONE is only set by Zero, so the constructor's SetState(NORMAL) sees a change and
			/// shows the normal sprite.
			/// </summary>
			NONE,
			NORMAL,
			PRESSED,
			/// <summary>
			/// While HIDDEN, Update returns false at once, so touches are ignored.
			/// </summary>
			HIDDEN
		};
		
		private SfxFile m_sfxToggleFile = SfxFile.BUTTON_TOGGLE;
		private SfxFile m_sfxClickFile = SfxFile.BUTTON_STONE_CLICK;
		
		/// <summary>
		/// Unity Color takes 0–1 floats, hence each channel is divided by 255.
		/// </summary>
		public static Color BUTTON_COLOR = new Color( 112.0f/255.0f, 225.0f/255.0f, 225.0f/255.0f);
		
		private ButtonState m_state;
		
		private Vector2 m_position;
		
		//button sprites
		private gtSprite m_sprNormal;
		private gtSprite m_sprPressed;
		
		//button hit region
		private Rect m_boundingRect;

		//member vars
		private string m_text;
		/// <summary>
		/// Per-character sprites filled by gtBitmapFontManager.AddTextX; SetColor, SetDepth and the
		/// hide methods walk this list.
		/// </summary>
		private List<gtSprite> m_textSprites;
		private GameObject m_textGO;
		/// <summary>
		/// Added to m_position whenever the text object is placed, so the text can sit away from
		/// the sprite centre.
		/// </summary>
		private Vector2 m_textOffsetPos;
	
		//text settings
		private FontName m_font;
		private Color m_fontColor;
		private Color m_pressedFontColor;
		
		//physics --------
		private bool m_stillPressed;
		/// <summary>
		/// Input.touches is empty on the frame after a release, so Update hit-tests this saved
		/// position to judge where the release happened.
		/// </summary>
		private Vector2 m_lastTouchPos;
		private bool m_toggleButton;
		private bool m_toggleState;
		/// <summary>
		/// Toggle-mode latch: set once a touch lands inside, cleared on release (a click) or when
		/// the held pointer leaves the button.
		/// </summary>
		private bool m_touchedInButton;
		
		private GameObject m_cameraMain;
		
		private GameObject m_buttonGO;
//METHODS ======================================
		public Button( string text, string imageFile, SpriteSheet sheet, float x, float y, FontName font, Color color)
		{
			// Zero runs first so the state starts at NONE and the text list at null; the
			// assignments below override its defaults.
			Zero();

			//save settings
			m_text = text;
			m_font = font;
			m_fontColor = color;
			
			m_buttonGO = new GameObject("Button - " + text);
			m_cameraMain = GameObject.FindGameObjectWithTag("MainCamera");
			
			// With an empty image name no sprites are made, so UpdateBoundingRect returns early
			// and the hit rectangle keeps the zero size set in Zero.
			if(imageFile.CompareTo(string.Empty) != 0)
			{		
				// Sprite names come from the suffixes, e.g. "play" gives "play_normal" and
				// "play_pressed"; layer 80 sits one below the text's 81.
				string imageNormal = imageFile + "_normal";
				//setup our buttom sprites
				m_sprNormal = gtSpriteManager.AddSprite((int)sheet,imageNormal,80);
	
				string imagePressed = imageFile + "_pressed";		
				m_sprPressed = gtSpriteManager.AddSprite((int)sheet,imagePressed,80);
				
				// Parenting under m_buttonGO lets SetScale scale both sprites with the text.
				m_sprNormal.transform.parent = m_buttonGO.transform;
				m_sprPressed.transform.parent = m_buttonGO.transform;
				
			}
				
			
			// SetPosition runs before SetText so the text is created at the stored position.
			SetPosition(x,y);
			
			SetText();
			
			SetState(ButtonState.NORMAL);
			
		}
		
		private void Zero()
		{
			m_state = ButtonState.NONE;
			m_position = Vector2.zero;
			m_boundingRect = new Rect(0.0f,0.0f,0.0f,0.0f);
			m_text = string.Empty;
			m_textSprites = null;
			m_textOffsetPos = Vector2.zero;
	
		//text settings
			m_font = FontName.BUTTON_FONT;
			m_fontColor = Color.black;
			m_pressedFontColor = Color.gray;
			
			m_stillPressed = false;
			m_lastTouchPos =  Vector2.zero;			
		}
		
		public void ReleaseAll()
		{
			//does sprNormal exist
			if(null != m_sprNormal)
			{
				Object.Destroy(m_sprNormal.gameObject);
			}
			//does m_sprPressed exist
			if(null != m_sprPressed)
			{
				Object.Destroy(m_sprPressed.gameObject);
			}
			//release text
			ReleaseTextSprites();
			
			//does the text gets exist
			if(null != m_textGO)
			{
				Object.Destroy(m_textGO.gameObject);
			}
				
			if(null != m_buttonGO)
			{
				Object.Destroy(m_buttonGO.gameObject);
			}
		}
		 
		private void ReleaseTextSprites()
		{
			if(null != m_textSprites)
			{
				foreach( gtSprite spr in m_textSprites)
				{
					// Both the sprite's GameObject and the sprite component itself are destroyed.
					Object.Destroy(spr.gameObject);
					Object.Destroy(spr);
				}
			}
		}
		
		public bool AreAssetsNull()
		{
			// True when either sprite is missing, as after constructing with an empty image name.
			if(null == m_sprNormal ||
			   null == m_sprPressed)
			{
				return true;
			}
			
			return false;
		}
		
		public void SetPosition(float x, float y)
		{
			m_position.x = x;
			m_position.y = y;
			
			if(null != m_sprNormal)
			{
				m_sprNormal.SetPos(x,y);
			}
			
			if(null != m_sprPressed)
			{
				m_sprPressed.SetPos(x,y);
			}
			
			//move our text
			if(null != m_textGO)
			{
				m_textGO.transform.localPosition = (Vector3)(m_position + m_textOffsetPos);
			}
			
			// This recomputes the hit rectangle at scale 1, replacing any scaled rectangle from
			// SetScale or SetSpriteScale.
			UpdateBoundingRect(x,y);
		}
		
		public Vector2 GetPosition()
		{
			return m_position;
		}
		
		private void SetState( ButtonState state )
		{
			// Update calls this every frame, so sprites are only re-hidden and re-shown on an
			// actual change; HideAllImages(false) leaves the text visible.
			if( m_state != state )
			{
				m_state = state;
			
				HideAllImages(false);
			
				ShowCurrentStateImage();
			}
		}
		
		private void SetText()
		{
			//create our list for the correct sprites
			if(null == m_textSprites)
			{
				m_textSprites = new List<gtSprite>();	
			}
			
			//anything to show?
			if(m_text.CompareTo(string.Empty) != 0)
			{
				m_textGO = new GameObject("Button TEXT - " + m_text);
				m_textGO.transform.localPosition = (Vector3)(m_position + m_textOffsetPos);	
				
				// The text goes on layer 81, one above the sprites, and the position is passed
				// truncated to ints.
				gtBitmapFontManager.AddTextX (m_textGO, SpriteSheet.HIGH_QUALITY_ALPHA, m_font,m_text,(int)m_position.x,(int)m_position.y,81,gtTextAlignment.Center , m_textSprites, m_fontColor);
				
				//move the txt to our scaling gameobject
				m_textGO.transform.parent = m_buttonGO.transform;
			}
		}
		
		public void UpdateButtonRegion(float x, float y, float sx, float sy)
		{
			UpdateBoundingRect(x,y,sx,sy);
		}

		public void UpdateButtonRegion(float x, float y)
		{
			UpdateBoundingRect(x,y);
		}
		
		public void UpdateButtonRegion( Vector2 position)
		{
			UpdateButtonRegion(position.x,position.y);
		}
		
		private void UpdateBoundingRect(float x, float y)
		{
			UpdateBoundingRect(x,y,1.0f,1.0f);
		}
		
		private void UpdateBoundingRect(float x, float y , float scaleX, float scaleY)
		{	
			//update our hitRegion
			if(null == m_sprNormal)
			{
				return;
			}
			// Centred on (x, y) with the sprite's size times scale, e.g. width 100 at x 200 gives
			// 150..250 at scale 1 and 175..225 at scale 0.5.
			m_boundingRect.xMin  = x - (m_sprNormal.width*0.5f * scaleX);
			m_boundingRect.xMax  = x + (m_sprNormal.width*0.5f * scaleX);
			
			m_boundingRect.yMin = y - (m_sprNormal.height*0.5f * scaleY);
			m_boundingRect.yMax = y + (m_sprNormal.height*0.5f * scaleY);
		}
		
		public void UpdateText( string text )
		{
			//release our current textsprites
			ReleaseTextSprites();
			
			//remove text game object
			Object.Destroy(m_textGO);
			
			//drop our textsprite list
			m_textSprites = null;
			
			//update the text
			m_text = text;
			
			//set the text
			SetText();	
		}
		
		public void SetTextOffset(float x, float y)
		{
			m_textOffsetPos.x = x;
			m_textOffsetPos.y = y;
			
			//do we have a gameobject to set the position for?
			if(null != m_textGO)
			{
				m_textGO.transform.localPosition = (Vector3)(m_position + m_textOffsetPos);
			}
		}
		
		public void SetRotation( float angleToRotate )
		{
			SetSpriteRotation(angleToRotate);

			SetTextRotation(angleToRotate);
			
		}
		
		public void SetTextRotation( float angleToRotate )
		{
			if(null != m_textGO)
			{
				m_textGO.transform.localPosition = Vector3.zero;
				// Quaternion.Euler takes degrees, so this rotates the text about the z axis by
				// angleToRotate degrees.
				m_textGO.transform.localRotation = Quaternion.Euler(0.0f,0.0f,angleToRotate);
				m_textGO.transform.localPosition = (Vector3)(m_position + m_textOffsetPos);
			}
			
		}
		
		public void SetSpriteRotation( float angleToRotate )
		{
			if(null != m_sprNormal)
			{
				m_sprNormal.SetRotation(angleToRotate);
			}
			
			if(null != m_sprPressed)
			{
				m_sprPressed.SetRotation(angleToRotate);
			}
			
		}
		
		private void ShowCurrentStateImage()
		{
			switch(m_state)
			{
				case ButtonState.NORMAL:
					if(null != m_sprNormal)
					{
						m_sprNormal.hidden = false;
					}
					break;
				case ButtonState.PRESSED:
					if(null != m_sprPressed)
					{
						m_sprPressed.hidden = false;
					}
					break;
				case ButtonState.HIDDEN:
					break;
				
			}
		}
		
		private void HideAllImages( bool hideText)
		{
			if(null != m_sprNormal)
			{
				m_sprNormal.hidden = true;
			}
			
			if(null != m_sprPressed)
			{
				m_sprPressed.hidden = true;
			}
			
			if(hideText && m_textSprites != null)
			{
				foreach( gtSprite spr in m_textSprites)
				{
					spr.hidden = true;
				}
			}		
		}
		
		public bool Update()
		{
			return Update(false);
		}
		
		public bool Update( bool showDebugInfo)
		{
			if( m_state == ButtonState.HIDDEN )
			{
				return false;
			}
			
			bool clickedButton = false;
			
			//get our pointers position
			Vector2 pointerPos = Vector2.zero;
			
#region IPHONE/IPAD
			//iphone input
			int numTouches = Input.touchCount;
			if(numTouches > 0)
			{
				// Only the first touch is used.
				pointerPos = Input.touches[0].position;
	
				m_lastTouchPos = pointerPos;
	
				m_stillPressed = true;
			}
			else
			{
				// With no touch, the pointer falls back to the last touch, so the release frame is
				// tested where the finger lifted.
				pointerPos = m_lastTouchPos;
				m_stillPressed = false;
			}
#endregion
				
			//hit test with our pointer
			bool pointerHit = HitTest(pointerPos,showDebugInfo);
			
			// Toggle mode never calls SetState or changes m_toggleState here, so the caller flips
			// it, e.g. with ToggleButtonState, when this returns true.
			if(m_toggleButton)
			{				
				if(m_stillPressed && pointerHit)
				{
					m_touchedInButton = true;
				}
				//NOTE: Here we are locking inside of the button touch unlike the rest of the buttons 
				//since this is a toggle button we need to allow the user to hold down the toggle button.
				
				if(m_touchedInButton && !m_stillPressed)
				{
					// Trace: a touch inside sets the latch; next frame there is no touch and the
					// latch is set, so this counts as a click.
					m_touchedInButton = false;
					clickedButton = true;
				}
				else if(!pointerHit)
				{
					// Dragging outside while held clears the latch, so a later release is not a
					// click.
					m_stillPressed = false;
					m_touchedInButton = false;
				}
				
			}
			else
			{	
				
				//this next section will change our button from normal state to our pressed state
				if(m_stillPressed && pointerHit)
				{
					//set ourself as pressed
					SetState(ButtonState.PRESSED);
					// Pressed text is always black here; m_pressedFontColor is only used by
					// SetToggleState.
					SetColor(Color.black);
				}
				else
				{	//"NORMAL" Button
					
					//next section is to let the button know we've been pressed and let go
					if(!m_stillPressed && m_state == ButtonState.PRESSED && pointerHit)
					{
						//we've been clicked on!
						clickedButton = true;
					}
					
					//set our button as normal
					SetState(ButtonState.NORMAL);
					SetColor(m_fontColor);
				}
			
			}				
			
			
			if(clickedButton)
			{
				//play the proper sound
				if(m_toggleButton)
				{	
					AudioManager.PlaySfx(m_sfxToggleFile);
				}
				else
				{
					AudioManager.PlaySfx(m_sfxClickFile);
				}
			}
			
			return clickedButton;
		}
		
		private bool HitTest( Vector2 position)
		{
			return HitTest(position,false);
		}
		
		private bool HitTest( Vector2 position, bool showDebugInfo)
		{
			bool hitTest = false;
			
			// Without a main camera the hit test is always false.
			if( null != m_cameraMain )
			{
				//translate our touch into world space
				Vector3 worldTouchPos = m_cameraMain.camera.ScreenToWorldPoint((Vector3)position);
				
				//did we touch this button?
				hitTest = m_boundingRect.Contains(worldTouchPos);
			}
			
			return hitTest;
		}
		
		public void SetToggleButton( bool isToggleButton )
		{
			m_toggleButton = isToggleButton;
			// Switching toggle mode on or off resets to unselected, with the NORMAL sprite and
			// normal font colour.
			SetToggleState(false);
		}
				
		private void SetToggleState( bool selected )
		{
			m_toggleState = selected;
			
			if( selected )
			{
				SetState( ButtonState.PRESSED );
				SetColor(m_pressedFontColor);
			}
			else
			{
				SetState( ButtonState.NORMAL );
				SetColor(m_fontColor);
			}
		}
		
		public bool CurrentToggleState
		{
			get	{ return m_toggleState; }
			// The setter goes through SetToggleState so the sprite and text colour follow the
			// value.
			set	{ m_toggleState = value; SetToggleState( m_toggleState ); }
		}
		
		public void ToggleButtonState()
		{
			CurrentToggleState = !m_toggleState;
		}
		
		public void SetTextColorPressed(Color textPressedColor)
		{
			m_pressedFontColor = textPressedColor;
		}
		
		public void SetColor(Color textColor)
		{
			if(null != m_textSprites)
			{
				foreach( gtSprite spr in m_textSprites)
				{
					spr.SetColor(textColor);
				}
			}			
		}
		
		public void SetHidden( bool hideButton)
		{
			SetHidden(hideButton,false);
		}
		
		public void SetHidden( bool hideButton, bool resetValues)
		{
			//set our "hidden state"
			if( hideButton )
			{
				// State is assigned directly rather than through SetState, and HideAllImages(true)
				// also hides the text.
				m_state = ButtonState.HIDDEN;
			}
			else
			{
				m_state = ButtonState.NORMAL;
			}
			
			//hide our images
			HideAllImages(true);
			
			//show most likely state
			if(!hideButton )
			{
				// Unhiding always shows the NORMAL sprite, since the state was just set to NORMAL,
				// whatever the toggle state.
				ShowCurrentStateImage();

				//show our text or not
				if(null != m_textSprites)
				{
					foreach( gtSprite spr in m_textSprites)
					{
						spr.hidden = false;
					}		
				}
			}
			
			if(resetValues)
			{
				// Clears press tracking so a stale last touch cannot register a click once the
				// button is shown again.
				m_stillPressed = false;
				m_lastTouchPos =  Vector2.zero;						
			}
		}
		
		public void ResetButtonPressed( bool resetState )
		{
			//reset it
			m_stillPressed = false;
			m_lastTouchPos =  Vector2.zero;
			
			if(resetState)
			{
				SetState(ButtonState.NORMAL);
			}
		}
		
		public void SetScale(float sx,float sy)
		{	
			//move our scalar to center
			if(null != m_buttonGO )
			{
				// The root is moved to the origin before scaling so the scale is applied about the
				// world origin.
				m_buttonGO.transform.position = Vector3.zero;
				
				m_buttonGO.transform.localScale = new Vector3(sx,sy,1.0f);
				
				
				//move our position back to where it originaly started
				Vector3 objPos = (Vector3)(m_position + m_textOffsetPos);
				
				//update our button hit region
				UpdateBoundingRect(objPos.x,objPos.y,sx,sy);

				// The offset p*(1-s) makes the scale pivot on p: for p=(100,0) and sx 0.5, a child
				// at 100 scales to 50, and 100*(1-0.5)=50 moves it back to 100.
				objPos.x *= 1.0f - sx;
				objPos.y *= 1.0f - sy;
				
				m_buttonGO.transform.position = objPos;
			}
		}
		
		public void SetDepth(int depth)
		{
			//update our sprite layers as well as our text layers
			if(null != m_sprNormal)
			{
				m_sprNormal.SetLayer(depth);
			}
			if(null != m_sprPressed)
			{
				m_sprPressed.SetLayer(depth);
			}
			
			if(null != m_textSprites)
			{
				foreach( gtSprite spr in m_textSprites)
				{
					//text is +1 to the button
					spr.SetLayer(depth+1);
				}	
			}
		}
		
		
		public void SetSpriteScale(float scaleX, float scaleY)
		{
			if(null != m_sprNormal)
			{
				m_sprNormal.SetScale(scaleX,scaleY);

			}
	
			if(null != m_sprPressed)
			{
				m_sprPressed.SetScale(scaleX,scaleY);
				
			}
			
			//update our hit region
			UpdateBoundingRect(m_position.x,m_position.y, scaleX, scaleY);
		}
		
		public GameObject ButtonGameObject
		{
			get { return m_buttonGO;}
		}
		
		
		public Rect BoundingRect
		{
			get{return m_boundingRect;}
		}
		
		public float BoundingRectWidth
		{
			get{return m_boundingRect.width;}
		}
		
		
		public float BoundingRectHeight
		{
			get{return m_boundingRect.height;}
		}
		
		public void SetClickSound( SfxFile file)
		{
			m_sfxClickFile = file;
		}
		
		
		public void SetToggleSound( SfxFile file)
		{	
			m_sfxToggleFile = file;
		}
		
		
		public ButtonState State
		{
			get{return m_state;}
		}
}
