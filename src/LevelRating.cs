/*
 * Shows a level's score as up to three candy sprites under one GameObject, so moving or parenting
 * that object carries all three.
 */
using UnityEngine;

public class LevelRating
{
    private const int MAX_RATING = 3;
    public GameObject m_ratingGO;
    private int m_currentRating;
    private gtSprite[] m_sprRatings;
    private Vector2 m_position;

    public LevelRating()
    {
        m_ratingGO = new GameObject("Rating");
        m_sprRatings = new gtSprite[MAX_RATING];
        for (int i = 0; i < MAX_RATING; i++)
        {
            m_sprRatings[i] = gtSpriteManager.AddSprite(SpriteSheet.ALPHA_1, "candy_win", 80 + i);
            m_sprRatings[i].SetScale(0.28f);

            m_sprRatings[i].transform.parent = m_ratingGO.transform;
        }
    }

    public void SetPosition(float x, float y)
    {
        // From the given point the row starts 25 left and 45 down, each next sprite 30 right and 3
        // up: (350,430) gives (325,385), (355,388), (385,391).
        m_position.x = x - 25;
        m_position.y = y - 45;

        for (int i = 0; i < MAX_RATING; i++)
        {
            float currentPosX = m_position.x + i * 30;
            float currentPosY = m_position.y + i * 3;
            m_sprRatings[i].SetPos(currentPosX, currentPosY);
        }
    }

    public void Show(bool show)
    {
        for (int i = 0; i < MAX_RATING; i++)
        {
            m_sprRatings[i].hidden = !show;
        }
    }

    public void UpdateRating(int ratingToShow)
    {
        // Values above three are ignored, keeping the old rating; zero or less hides every sprite.
        if (ratingToShow <= MAX_RATING)
        {
            Show(false);
            for (int count = 0; count < ratingToShow; count++)
            {
                m_sprRatings[count].hidden = false;
            }
        }
    }
}
