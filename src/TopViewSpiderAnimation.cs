using UnityEngine;

/// <summary>
/// Class for handling top view spider animation
/// </summary>
public class TopViewSpiderAnimation
{
    /// <summary>
    /// NONE stops the per-frame walk; FREE_SPACE and TITLES choose the steering rules in
    /// SplashScreen.
    /// </summary>
    public enum WalkingPlace
    {
        NONE,
        TITLES,
        FREE_SPACE

    };

    private gtAnimatedSprite m_spiderAnim;
    private WalkingPlace m_walkingPlace;
    private float m_angle;

    private Vector2 m_movementOffset;

    /// <summary>
    /// Constructor
    /// </summary>
    public TopViewSpiderAnimation()
    {
        // Created hidden above the top of the screen and starts in FREE_SPACE at angle 0; the
        // caller decides when it is shown.
        m_spiderAnim = gtSpriteManager.AddAnimatedSprite(5, "splash_spider_", -13, 16f, 1, true);
        m_spiderAnim.SetPos(540f, 680f);
        m_spiderAnim.Hide(true);

        m_walkingPlace = WalkingPlace.FREE_SPACE;
        m_angle = 0;
        m_movementOffset = Vector2.zero;
    }

    /// <summary>
    /// Walking place for spider object
    /// </summary>
    public WalkingPlace Place
    {
        get{ return m_walkingPlace; }
        set{ m_walkingPlace = value; }

    }

    /// <summary>
    /// Spider animation object
    /// </summary>
    public gtAnimatedSprite Sprite
    {
        get { return m_spiderAnim; }
    }

    /// <summary>
    /// Angle of spider animation
    /// </summary>
    public float Angle
    {
        get { return m_angle; }
        set { m_angle = value; }

    }

    /// <summary>
    /// Movement offsets of spider sprite
    /// </summary>
    public Vector2 MovementOffset
    {
        get { return m_movementOffset; }
        set { m_movementOffset = value; }

    }

}
