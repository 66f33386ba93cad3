/*
 * Shows a loading image and animated dots while spritesheets for GamePlayerInfo.SceneToLoad load,
 * then switches to that scene. Start places the sprites and starts loading the sheets; Update
 * advances the dots about every 0.2 s and, after at least 2 s and once all sheets report loaded,
 * loads the scene.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
    private gtSprite m_sprLoading;
    private gtSprite m_sprHarry;

    float m_fUpdateDotTimeElapsed;
    DynamicText m_loadingText;

    public string nextScreen;

    private bool m_bLoadedNextScreen;
    private float m_loadingTimeElapsed;
    private int m_dotCount;
    
    private void Awake()
    {
        // Any non-landscape orientation is forced to landscape-left, and only then is the
        // notification orientation set to horizontal.
        if (Screen.orientation != ScreenOrientation.LandscapeLeft &&
            Screen.orientation != ScreenOrientation.LandscapeRight &&
            Screen.orientation != ScreenOrientation.Landscape)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            // Add notifications related information
            NotificationManager.Instance.CurrentScreenOrientation = LevelOrientation.HORIZONTAL;
        }

    }

    private void Start()
    {
        m_loadingTimeElapsed = 0;

        m_sprHarry = gtSpriteManager.AddSprite(SpriteSheet.ALPHA_1, "loading", -20);
        m_sprHarry.SetPos(480, 344);

        m_sprLoading = gtSpriteManager.AddSprite(SpriteSheet.ALPHA_1, "loading_text", -19);
        m_sprLoading.SetPos(480, 48);

        m_loadingText = new DynamicText(FontName.HELP_FONT, Color.white);

        AddSpritesheets();
    }

    private void AddSpritesheets()
    {
        GameSpritesheets.LoadSceneSheets(GamePlayerInfo.SceneToLoad);
    }

    // Update is called once per frame
    private void Update()
    {
        m_fUpdateDotTimeElapsed += Time.deltaTime;
        if (m_fUpdateDotTimeElapsed > 0.2f)
        {
            m_dotCount++;
            m_fUpdateDotTimeElapsed = 0;
            m_loadingText.Write(GetDotText(), 600, 34, 80, gtTextAlignment.Left, 1.0f);
        }

        m_loadingTimeElapsed += Time.deltaTime;

        // The 2 s floor keeps the screen up even when the sheets are ready at once.
        if (m_loadingTimeElapsed > 2.0f && GameSpritesheets.AreAllLevelSpritesheetsLoaded(GamePlayerInfo.SceneToLoad))
        {
            m_bLoadedNextScreen = true;
            Application.LoadLevel(GamePlayerInfo.SceneToLoad);
        }
    }

    private string GetDotText()
    {
        string keyText = string.Empty;

        // Each string is nine characters so the left-aligned text keeps one width; after three
        // dots the count resets, so the next tick shows one dot again.
        switch (m_dotCount)
        {
            case 0:
                keyText = "         "; // 9 Spaces
                break;
            case 1:
                keyText = "  .      "; // 9 Spaces
                break;
            case 2:
                keyText = "  .  .   "; // 9 Spaces
                break;
            case 3:
                keyText = "  .  .  ."; // 9 Spaces
                m_dotCount = 0;
                break;
            default:
                break;
        }

        return keyText;
    }
}
