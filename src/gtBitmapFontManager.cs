using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Bitmap text: each character is a glyph sprite named "fonts/FONT_NAME/character code" (e.g.
/// "fonts/HUD_FONT/65" for 'A') on the font's sheet. Widths come from the glyph frames; "\n" starts
/// a new line one glyph height lower. x is the left, centre or right of each line by the alignment,
/// and y the centre of the first line.
/// </summary>
public static class gtBitmapFontManager
{
	private const SpriteSheet FONT_SHEET = SpriteSheet.HIGH_QUALITY_ALPHA;	// the sheet holding the glyphs
	private const char NEW_LINE = '\n';

	private static string GetGlyphName(FontName font, char character)
	{
		return "fonts/" + font + "/" + (int)character;
	}

	private static float GetLineWidth(string line, FontName font, SpriteSheet sheet)
	{
		float width = 0f;
		foreach (char character in line)
		{
			width += gtSpriteManager.GetSpriteDimension((int)sheet, GetGlyphName(font, character)).x;
		}
		return width;
	}

	// The width of the widest line.
	public static float GetTextWidth(string text, FontName font)
	{
		float width = 0f;
		foreach (string line in text.Split(NEW_LINE))
		{
			float lineWidth = GetLineWidth(line, font, FONT_SHEET);
			if (lineWidth > width)
			{
				width = lineWidth;
			}
		}
		return width;
	}

	// Appends the glyph sprites of the text to outSprites and puts them under parent.
	public static void AddTextX(GameObject parent, SpriteSheet sheet, FontName font, string text, int x, int y, int depth, gtTextAlignment align, List<gtSprite> outSprites, Color color)
	{
		int first = outSprites.Count;
		WriteGlyphs(outSprites, first, text, font, sheet, x, y, depth, align, color, 1f);
		for (int i = first; i < outSprites.Count; i++)
		{
			outSprites[i].transform.parent = parent.transform;
		}
	}

	// Rewrites the text with the sprites already in the list, adds the ones missing and releases
	// the ones left over, so writing the same text every frame makes no new sprites.
	public static void WriteText2(ref List<gtSprite> sprites, string text, FontName font, SpriteSheet sheet, int x, int y, int depth, gtTextAlignment align, Color color, float scale)
	{
		int count = WriteGlyphs(sprites, 0, text, font, sheet, x, y, depth, align, color, scale);
		for (int i = count; i < sprites.Count; i++)
		{
			Object.Destroy(sprites[i].gameObject);
		}
		sprites.RemoveRange(count, sprites.Count - count);
	}

	// Lays the glyphs out from sprites[first] on, reusing the sprites there and adding new ones
	// after them. Returns the index after the last glyph.
	private static int WriteGlyphs(List<gtSprite> sprites, int first, string text, FontName font, SpriteSheet sheet, int x, int y, int depth, gtTextAlignment align, Color color, float scale)
	{
		int index = first;
		float lineY = y;
		foreach (string line in text.Split(NEW_LINE))
		{
			float lineWidth = GetLineWidth(line, font, sheet) * scale;
			float penX = x;
			if (align == gtTextAlignment.Center)
			{
				penX -= lineWidth * 0.5f;
			}
			else if (align == gtTextAlignment.Right)
			{
				penX -= lineWidth;
			}

			foreach (char character in line)
			{
				string glyph = GetGlyphName(font, character);
				gtSprite sprite;
				if (index < sprites.Count)
				{
					sprite = sprites[index];
					if (sprite.name != glyph)
					{
						SetGlyph(sprite, sheet, glyph);
					}
				}
				else
				{
					sprite = gtSpriteManager.AddSprite((int)sheet, glyph, depth);
					sprites.Add(sprite);
				}
				sprite.SetScale(scale);
				sprite.SetColor(color);
				sprite.SetLayer(depth);
				sprite.SetPos(penX + sprite.width * scale * 0.5f, lineY);
				penX += sprite.width * scale;
				index++;
			}
			lineY -= gtSpriteManager.GetSpriteDimension((int)sheet, GetGlyphName(font, ' ')).y * scale;
		}
		return index;
	}

	// Points a glyph sprite at another glyph frame of the sheet.
	private static void SetGlyph(gtSprite sprite, SpriteSheet sheet, string glyph)
	{
		Vector2 origin = gtSpriteManager.GetSpriteOrigin((int)sheet, glyph);
		Vector2 size = gtSpriteManager.GetSpriteDimension((int)sheet, glyph);
		sprite.lowerLeftUV = gtSpriteManager.PixelCoordToUVCoord((int)sheet, origin.x, origin.y + size.y);
		sprite.uvDimensions = gtSpriteManager.PixelSpaceToUVSpace((int)sheet, size.x, size.y);
		sprite.UpdateUV();
		sprite.SetSizeXY(size.x, size.y);
		sprite.name = glyph;
	}
}
