/*
 * Plays the splash scene, then loads the loading scene with "Cutscene" as the next target. Start
 * places the logo, web, bricks, cracks and overlay sprites, then sends the spider along an iTween
 * path. While the tween runs, ChangeDirection turns the spider each update, and
 * OnFinishedAnimation pauses it and sets m_topViewFinished. Update then swaps in the hanging
 * spider after a short delay. On its own timer, Update steps through m_imgEndTimes, fades the
 * black overlay near each boundary and loads the next scene after the last entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class SplashScreen : MonoBehaviour
{

	bool m_bLoadedNextScreen;

    List<gtSprite> m_splashSprites;
    gtSprite m_transOverlay;
    gtSprite m_bg;
    gtSprite m_web;
    gtSprite[] m_bricks;
    gtSprite[] m_cracks;
    gtSprite m_presentsText;

    /// <summary>
    /// Countdown in seconds, started once the walk finishes, before the hanging spider replaces the
    /// walking one.
    /// </summary>
    float m_timeForImage = 0.6f;
    /// <summary>
    /// Length in seconds of the overlay fade around each image end time.
    /// </summary>
    float m_transitionTime = 0.4f;

    float m_timeElapsed;
    /// <summary>
    /// End time in whole seconds for each entry of m_splashSprites, matched by index.
    /// </summary>
    int[] m_imgEndTimes;
    int m_currentImageIndex;

    TopViewSpiderAnimation m_spider;
    gtAnimatedSprite m_spiderHanging;
    bool m_topViewFinished;

    gtSprite m_hangingThread;

    void Awake()
    {
        // FORCE ORIENTATION
        if(Screen.orientation != ScreenOrientation.LandscapeLeft
            && Screen.orientation != ScreenOrientation.LandscapeRight
                && Screen.orientation != ScreenOrientation.LandscapeLeft)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;

            NotificationManager.Instance.CurrentScreenOrientation = LevelOrientation.HORIZONTAL;
        }
    }

    // Use this for initialization
    void Start()
    {
		m_topViewFinished = false;
		
        // A single entry ending at 7 s, so the scene changes a little after seven seconds.
        m_imgEndTimes = new int[] { 7 };

        m_splashSprites = new List<gtSprite>();

        m_timeElapsed = 0;
		
        m_splashSprites.Add(gtSpriteManager.AddSprite(5, "developer_logo", -12));
		
        m_splashSprites[0].SetPos(480, 336);
        m_splashSprites[0].gameObject.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 8.0f);

        m_web = gtSpriteManager.AddSprite(1, "splash_web", -16);
		
        Vector2 webPos = Vector2.zero;

        // iPhone 5 and unrecognised iOS devices get a different web position and a larger web
        // scale.
        if(DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 ||
        	DeviceManager.Instance.CurrentReferenceDevice == Device.IOS_UNKNOWN_OR_NEW)
        {
    		webPos.x = 135.5f;
    		webPos.y = 489;
            m_web.SetScale(1.22f, 1.16f);
        }
        else
        {
            webPos.x = 178.5f;
            webPos.y = 494;
        }

        m_web.SetPos(webPos);

        m_bricks = new gtSprite[2];

        m_bricks[0] = gtSpriteManager.AddSprite(0, "splashscreen/top_brick", -17);
        m_bricks[1] = gtSpriteManager.AddSprite(0, "splashscreen/bottom_brick", -17);

        m_bricks[0].SetPos(558, 512.6f);
        m_bricks[1].SetPos(772, 19);

        m_cracks = new gtSprite[2];
        m_cracks[0] = gtSpriteManager.AddSprite(0, "splashscreen/crack1", -18);
        m_cracks[1] = gtSpriteManager.AddSprite(0, "splashscreen/crack2", -18);

        m_cracks[0].SetPos(157, 30);
        m_cracks[1].SetPos(806.5f, 403);
		
        m_presentsText = gtSpriteManager.AddSprite(5, "splash_presents", -14);
        m_presentsText.SetPos(690f, 290f);

        // The constructor creates the spider sprite at 540,680 in FREE_SPACE; the path set up in
        // SpiderWalkAnimation1 then moves it.
        m_spider = new TopViewSpiderAnimation();
        m_spider.Sprite.PlayAnim();
        m_spiderHanging = gtSpriteManager.AddAnimatedSprite(5, "spider_climbing/spider_eyeblink_", -11, 2f, 1, true);
        m_spiderHanging.Hide(true);
        m_spiderHanging.enabled = false;

        // Full-view black overlay used for the fades in Update; hidden until a fade window starts.
        m_transOverlay = gtSpriteManager.AddSprite(5, "flat", -10);
        m_transOverlay.Crop(gtSpriteManager.PixelSpaceToUVSpace(0, 2, 2));
        m_transOverlay.SetScale(154f, 80f);
        m_transOverlay.SetColor(Color.black);
        m_transOverlay.SetPos(480f, 320f);
        m_transOverlay.hidden = true;

        //Walking anim 1
        SpiderWalkAnimation1();

    }

    /// <summary>
    /// Steps the spider by hand each call, scaled by finalSpeed (about 3.3 at 60 fps). In
    /// FREE_SPACE it sways sideways with a sine of an angle growing 140 degrees per second and
    /// drifts down; below y 350 it switches to TITLES at angle 260. In TITLES it drifts left by
    /// 0.84 and sways vertically, then stops and pauses its animation left of x 280.
    /// </summary>
    void SpiderWalkAnimation()
    {
        if (m_spider.Place == TopViewSpiderAnimation.WalkingPlace.NONE)
            return;

        gtAnimatedSprite spiderSprite = m_spider.Sprite;
        float finalSpeed = Time.deltaTime * 200;

		Vector3 spidPos = spiderSprite.transform.position;
        // Left of x 320, a non-negative z is set to 1.1.
        if(spidPos.x < 320 && spidPos.z >= 0)
        	spidPos.z = 1.1f;
		
        Vector2 movementOffset = Vector2.zero;

        if (m_spider.Place == TopViewSpiderAnimation.WalkingPlace.FREE_SPACE)
        {
            float minimumY = 350;
            if (spidPos.y < minimumY)
            {
                m_spider.Place = TopViewSpiderAnimation.WalkingPlace.TITLES;
                m_spider.Angle = 260;
            }

            m_spider.Angle += Time.deltaTime * 140;
            if (m_spider.Angle >= 360)
            {
                m_spider.Angle = 0;
            }

            float mA = (m_spider.Angle * Mathf.Deg2Rad);

            movementOffset.x = 40 * Time.fixedDeltaTime * Mathf.Sin(mA);
            movementOffset.y = -1;

        }
        else if (m_spider.Place == TopViewSpiderAnimation.WalkingPlace.TITLES)
        {

            m_spider.Angle += Time.deltaTime * 180;
            if (m_spider.Angle >= 360)
            {
                m_spider.Angle = 0;
            }

            float minimumX = 280;
            if (spidPos.x < minimumX)
            {
                m_spider.Place = TopViewSpiderAnimation.WalkingPlace.NONE;
                m_spider.Sprite.PauseAnim(true);
            }

            float mA = (m_spider.Angle * Mathf.Deg2Rad);

            movementOffset.y = 50 * Time.fixedDeltaTime * Mathf.Sin(mA);
            movementOffset.x = -840 / 1000f;

        }
        spidPos = spidPos + (new Vector3(movementOffset.x, movementOffset.y, 0))*finalSpeed;
		
        spiderSprite.transform.position = spidPos;
    }

    void SpiderWalkAnimation1()
    {

        // Eleven waypoints, from above the top edge down and around to the left; the last three
        // have z 1.1 instead of 1.3.
        Vector3[] spiderPath = new Vector3[11];
        spiderPath[0] = new Vector3(620f, 640f, 1.3f);
        spiderPath[1] = new Vector3(687.5f, 575f, 1.3f);	
        spiderPath[2] = new Vector3(720.5f, 496, 1.3f);
        spiderPath[3] = new Vector3(727, 410.5f, 1.3f);
        spiderPath[4] = new Vector3(704f, 322.5f, 1.3f);
        spiderPath[5] = new Vector3(625, 282, 1.3f);
        spiderPath[6] = new Vector3(519.5f, 303.5f, 1.3f);
        spiderPath[7] = new Vector3(434f, 350.5f, 1.3f);
        spiderPath[8] = new Vector3(337, 384.0f, 1.1f);
        spiderPath[9] = new Vector3(279.5f, 328.5f, 1.1f);
        spiderPath[10] = new Vector3(268.5f, 300.5f, 1.1f);

        // Position is driven by iTween over 4 s linearly; ChangeDirection runs on each update to
        // rotate the sprite, and OnFinishedAnimation runs at the end, both on this object.
        iTween.MoveTo(m_spider.Sprite.gameObject, iTween.Hash("path", spiderPath, "time", 4.0f, "easetype", iTween.EaseType.linear,
        "onupdate", "ChangeDirection", "onupdatetarget", gameObject, "oncomplete", "OnFinishedAnimation", "oncompletetarget", this.gameObject));

        // The starting heading must match what ChangeDirection adjusts from.
        m_spider.Angle = 340f;
        m_spider.Sprite.transform.localEulerAngles = new Vector3(0f, 0f, m_spider.Angle);
        m_spider.Place = TopViewSpiderAnimation.WalkingPlace.FREE_SPACE;
    }

    void HangingAnimation()
    {
		
    }

    void OnFinishedAnimation()
    {
        // Setting the flag starts the countdown in Update toward the hanging spider.
        m_spider.Sprite.PauseAnim(true);
        m_topViewFinished = true;
    }

    /// <summary>
    /// Only rotates the sprite; iTween owns its position. In FREE_SPACE above y 400 it turns by -40
    /// degrees per second, and the first frame below 400 switches to TITLES without turning. In
    /// TITLES it turns by -90 degrees per second right of x 490 and by +84 elsewhere. At exactly y
    /// 400 in FREE_SPACE nothing changes.
    /// </summary>
    void ChangeDirection()
    {
        Vector2 pos = m_spider.Sprite.GetPos();

        float angle = m_spider.Angle;
        float stepAngle = Time.deltaTime * 40;

        if (pos.y > 400 && m_spider.Place == TopViewSpiderAnimation.WalkingPlace.FREE_SPACE)
            angle -= stepAngle;
        else if (pos.y < 400 && m_spider.Place == TopViewSpiderAnimation.WalkingPlace.FREE_SPACE)
            m_spider.Place = TopViewSpiderAnimation.WalkingPlace.TITLES;
        else if (m_spider.Place == TopViewSpiderAnimation.WalkingPlace.TITLES)
        {
            if (pos.x > 490)
            {
                angle -= Time.deltaTime * 90;
            }
            else
            {
                angle += Time.deltaTime * 84;
            }
        }

        m_spider.Sprite.transform.localEulerAngles = new Vector3(0f, 0f, angle);
        m_spider.Angle = angle;
    }

    // Update is called once per frame
    void Update()
    {
        // Runs once: after m_timeForImage (0.6 s) has passed, the walking spider is hidden and the
        // hanging sprite is placed at its last position and started.
        if (m_topViewFinished)
        {
            m_timeForImage -= Time.deltaTime;
            if (m_timeForImage <= 0)
            {
                m_spider.Sprite.Hide(true);

                // Converting to Vector2 drops z, so only x and y carry over.
                Vector2 spiderPos = m_spider.Sprite.transform.position;
                m_spiderHanging.SetPos(spiderPos);
                m_spiderHanging.enabled = true;
                m_spiderHanging.PlayAnim();

                m_topViewFinished = false;
            }
        }

        // Past the current image's end time, the image is hidden and the index advances; with one
        // entry, passing 7 s makes the index equal the length and loads the next scene.
        if (m_imgEndTimes[m_currentImageIndex] < m_timeElapsed)
        {
            m_splashSprites[m_currentImageIndex].hidden = true;
            m_currentImageIndex++;
            if (m_currentImageIndex == m_imgEndTimes.Length)
            {
                LoadScene();
                return;
            }
            m_splashSprites[m_currentImageIndex].hidden = false;
        }
        else if (m_currentImageIndex > 0 && (m_imgEndTimes[m_currentImageIndex - 1] + m_transitionTime) >= m_timeElapsed)
        {
            // Fade-in after a previous image: 0.1 s after its end time gives alpha 0.9.
            float coeff = 1.0f - ((m_timeElapsed) - m_imgEndTimes[m_currentImageIndex - 1]);
            if (m_transOverlay.hidden)
            {
                m_transOverlay.hidden = false;
            }
            m_transOverlay.SetColor(new Color(0, 0, 0, coeff));
        }
        else if ((m_imgEndTimes[m_currentImageIndex] - m_transitionTime) <= m_timeElapsed)
        {
            float coeff = 1.0f - (m_imgEndTimes[m_currentImageIndex] - m_timeElapsed);
            if (m_transOverlay.hidden)
            {
                m_transOverlay.hidden = false;
            }
            m_transOverlay.SetColor(new Color(0, 0, 0, coeff));
        }
        else
        {
            m_transOverlay.hidden = true;
        }

        // Elapsed time is advanced after the checks, so each frame compares against the total up
        // to the previous frame.
        m_timeElapsed += Time.deltaTime;

    }

    void LoadScene()
    {
		// The next scene name is stored before the loading scene opens.
		GamePlayerInfo.SceneToLoad = "Cutscene";

		Application.LoadLevel("loading");

    }
}
