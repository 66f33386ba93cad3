/*
 * Keeps a player's per-powerup upgrade levels and lives state, and looks up powerup durations in
 * fixed tables indexed by powerup type minus one and upgrade level. Reset clears powerup levels
 * and the per-round lives count but keeps the lives level.
 */
using UnityEngine;

public class UpgradeInfo
{
    private int[] POWERUP_UPGRADE_LEVELS = { 3, 3, 3, 3, 3, 3 };
    /// <summary>
    /// Rows are indexed by (int)PowerupType - 1, columns by upgrade level 0 to 2.
    /// </summary>
    private int[,] POWERUP_UPGRADE_TIMES = { 
                                             { 5, 10, 20 },      // sugar rush
                                             { 10, 15, 20 },       // ghost
                                             { 10, 15, 20 },      // freeze
                                             { 10000, 20000, 30000 },     // time stopper
                                             { 15, 30, 45 },       // time teleport
                                             { 10, 15, 20 }        // candy basket
                                           };

    public int[] m_powerupLevel;
    public int m_livesLevel;
    public int m_livesForRound;		// reset after every wave

    // constructor
    public UpgradeInfo()
    {
        m_powerupLevel = new int[6];
        for (int i = 0; i < m_powerupLevel.Length; i++)
        {
            m_powerupLevel[i] = 0;
        }

        // Lives level starts at 1, unlike powerup levels at 0, and Reset leaves it unchanged.
        m_livesLevel = 1;
        m_livesForRound = 0;
    }

    public int LivesForRound
    {
        set
        {
            m_livesForRound = value;
        }
        get
        {
            return m_livesForRound;
        }
    }

    public int GetLivesLevel()
    {
        return m_livesLevel;
    }

    public int GetPowerupUpgradeTime(PowerupType type, int upgradeLevel)
    {
        int time = 0;
        // The type must map to rows 0 to 5, so (int)type must be 1 to 6, or the array index
        // throws.
        int max = POWERUP_UPGRADE_LEVELS[(int)type - 1];

        // Levels at or above the maximum return 0: for type 1, level 1 gives 10 and level 3 gives
        // 0.
        if (upgradeLevel < max)
        {
            time = POWERUP_UPGRADE_TIMES[(int)type - 1, upgradeLevel];
        }

        return time;
    }

    public int GetPowerupMaxLevel(PowerupType type)
    {
        return POWERUP_UPGRADE_LEVELS[(int)type - 1];
    }

    public void Reset()
    {
        if (m_powerupLevel != null)
        {
            for (int i = 0; i < m_powerupLevel.Length; i++)
            {
                m_powerupLevel[i] = 0;
            }
        }
        m_livesForRound = 0;
    }
}
