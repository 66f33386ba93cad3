/*
 * Maps scene names to the sprite sheets each scene needs and passes that set to gtSpriteManager,
 * either to load it or to check whether it has loaded. Both public methods build the set through
 * the same lookup. A check made with the same scene name as LoadSceneSheets therefore tests
 * exactly the sheets that were requested.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameSpritesheets
{
	/// <summary>
	/// Returns the resource name for a sheet; a value without a case returns the empty string.
	/// </summary>
	public static string GetSheetName(SpriteSheet spritesheet)
	{
		string spritesheetName = string.Empty;
		switch(spritesheet)
		{
			case SpriteSheet.ALPHA_1:
				spritesheetName = "alpha_1";
				break;
			case SpriteSheet.ALPHA_2:
				spritesheetName = "alpha_2";
				break;
			case SpriteSheet.WITHOUT_ALPHA_1:
				spritesheetName = "without_alpha_1";
				break;
			case SpriteSheet.WITHOUT_ALPHA_2:
				spritesheetName = "without_alpha_2";
				break;
			case SpriteSheet.HIGH_QUALITY_ALPHA:
				spritesheetName = "high_quality_alpha";
				break;
			case SpriteSheet.GAME_ASSETS:
				spritesheetName = "game_assets";
				break;
		}
		return spritesheetName;
	}
	
	/// <summary>
	/// Scene names are matched exactly and case-sensitively, and an unlisted name yields an empty
	/// array. Every listed scene gets HIGH_QUALITY_ALPHA, ALPHA_1 and ALPHA_2 first; only
	/// MatchingGame and Game add WITHOUT_ALPHA_1 and GAME_ASSETS, and Splash gets no further
	/// sheets.
	/// </summary>
	private static SpriteSheet[] GetSheetsForScene(string sceneLoaded)
	{
		List<SpriteSheet> spritesheets = new List<SpriteSheet>();
		
		if("Splash" == sceneLoaded)
		{
			spritesheets.Add(SpriteSheet.HIGH_QUALITY_ALPHA);
			spritesheets.Add(SpriteSheet.ALPHA_1);
			spritesheets.Add(SpriteSheet.ALPHA_2);
		}
		else if("Cutscene" == sceneLoaded)
		{
			spritesheets.Add(SpriteSheet.HIGH_QUALITY_ALPHA);
			spritesheets.Add(SpriteSheet.ALPHA_1);
			spritesheets.Add(SpriteSheet.ALPHA_2);
			spritesheets.Add(SpriteSheet.WITHOUT_ALPHA_2);
		}
		else if("MatchingGame" == sceneLoaded || "Game" == sceneLoaded)
		{
			spritesheets.Add(SpriteSheet.HIGH_QUALITY_ALPHA);
			spritesheets.Add(SpriteSheet.ALPHA_1);
			spritesheets.Add(SpriteSheet.ALPHA_2);
			spritesheets.Add(SpriteSheet.WITHOUT_ALPHA_1);
			spritesheets.Add(SpriteSheet.GAME_ASSETS);
		}
		else if("ScreenManager" == sceneLoaded || "iphone5" == sceneLoaded)
		{
			spritesheets.Add(SpriteSheet.HIGH_QUALITY_ALPHA);
			spritesheets.Add(SpriteSheet.ALPHA_1);
			spritesheets.Add(SpriteSheet.ALPHA_2);
			spritesheets.Add(SpriteSheet.WITHOUT_ALPHA_2);
		}
		
		SpriteSheet[] spritesheetsArray = new SpriteSheet[spritesheets.Count];
		for(int ctr = 0; ctr < spritesheets.Count; ctr++)
		{
			spritesheetsArray[ctr] = spritesheets[ctr];
		}
		return spritesheetsArray;
	}
	
	public static void LoadSceneSheets(string sceneLoaded)
	{
		SpriteSheet[] sheetsToLoad = GetSheetsForScene(sceneLoaded);
		gtSpriteManager.LoadSpriteSheets(sheetsToLoad);
	}
	
	public static bool AreAllLevelSpritesheetsLoaded(string sceneLoaded)
	{
		bool allSpritesheetsLoaded = false;
		SpriteSheet[] spritesheetsForScene = GetSheetsForScene(sceneLoaded);
		allSpritesheetsLoaded = gtSpriteManager.AreAllSpritesheetsLoaded(spritesheetsForScene);
		return allSpritesheetsLoaded;
	}
}
