using UnityEngine;
using System.Collections.Generic;

public class DynamicText
{	//VARIABLES =============================
	//dynamic text & variables
	private List<gtSprite> m_textSprites;
	private FontName m_font;
	private Color m_fontColor;
	private SpriteSheet m_fontSheet;
	
	private int m_currentTextLength;
	
	//text as a gameobject
	private GameObject m_dynamicTextGO;
	
	//METHODS ===============================
	public DynamicText(FontName fontToUse, Color color)
	{
		// Defaults are set first, and the values passed to the constructor then override font and
		// colour.
		Zero();
		
		//create our gameobject
		m_dynamicTextGO = new GameObject("Dynamic Text");
		
		m_textSprites = new List<gtSprite>();
		
		//save off our initial settings
		m_font = fontToUse;
		m_fontColor = color;
	}
	
	private void Zero()
	{
		m_textSprites = null;
		
		//text settings
		m_font = FontName.BUTTON_FONT;
		m_fontColor = Color.red;
		m_fontSheet = SpriteSheet.HIGH_QUALITY_ALPHA;
		
		m_currentTextLength = 0;
	}
		
	public void ReleaseTextSprites()
	{
		//destroy our text if theres any
		if(null != m_textSprites)
		{
			
			foreach( gtSprite spr in m_textSprites)
			{
				Object.Destroy(spr.gameObject);
			}
		}
		
		// Destroys the parent object as well, so this instance cannot be written to again after
		// release.
		if(null != m_dynamicTextGO)
		{
			Object.Destroy(m_dynamicTextGO);
		}
	}

	public void SetFontSpriteSheet(SpriteSheet fontSheet)
	{
		m_fontSheet = fontSheet;
	}
	
	public void Write(string text, float x, float y, int depth, gtTextAlignment textAlignment, float scaleValue)
	{
		WriteText(text,x,y,depth,textAlignment,m_font,m_fontSheet,m_fontColor, scaleValue);
		
		//move our new text objects to our text game object
		UpdateTextComponents(text.Length);
	}
	
	public void WriteColor(string text, float x, float y, int depth, gtTextAlignment textAlignment, Color color, float scaleValue)
	{

		WriteText(text,x,y,depth,textAlignment,m_font,m_fontSheet,color, scaleValue);
		
		//move our new text objects to our text game object
		UpdateTextComponents(text.Length);
	}
		
	private void WriteText(string text, float x, float y, int depth, gtTextAlignment textAlignment, FontName fontToUse, SpriteSheet fontSheet, Color colorToUse,float scaleValue)
	{	
		// The sprite list is passed by ref, so the font manager may add sprites to it or replace
		// it.
		gtBitmapFontManager.WriteText2(ref m_textSprites, text,fontToUse,fontSheet,(int)x,(int)y,depth,textAlignment,colorToUse,scaleValue);

	}
	
	
	private void UpdateTextComponents( int textLength)
	{
		//move our textSprites over to the text game object
		int start = m_currentTextLength;
		if(null != m_textSprites )
		{
			//how many letters are we writing to this text?
			m_currentTextLength = m_textSprites.Count;
			
			for( ; start < m_currentTextLength; start++)
			{
				//parent the new sprites to the text game object
				m_textSprites[start].transform.parent = m_dynamicTextGO.transform;
			}
		}
	}
	
	public void SetColor( Color color)
	{
		// This changes only the colour used by later Write calls; sprites already written keep
		// their colour.
		m_fontColor = color;
	}
	
	public void Show(bool show)
	{
		int textCount = 0;
		if(null != m_textSprites)
		{	
			foreach( gtSprite spr in m_textSprites)
			{	
				//are we hiding all of the text?
				if(!show)
				{	//yes
					spr.hidden = !show;
				}
				else
				{	//we want to show the text
					//are we just showing the string?
					if(textCount < m_currentTextLength)
					{	//show it
						spr.hidden = false;
					}
					else
					{	//turn off the "unused" text
						spr.hidden = true;
					}
				
					textCount++;
				}
			}
		}
	}
	
	public void SetAlpha( float alpha)
	{
		//set our color
		m_fontColor.a = alpha;
	}
	
	public void SetParent( GameObject parentGO)
	{
		if(null != m_dynamicTextGO)
		{
			m_dynamicTextGO.transform.parent = parentGO.transform;
		}
	}
}
