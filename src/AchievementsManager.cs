using UnityEngine;

/// <summary>
/// Keeps a single AchievementsInfo alive across scene loads; later copies skip Init.
/// </summary>
public class AchievementsManager : MonoBehaviour
{
    private AchievementsInfo m_achievementsInfo;
    static AchievementsManager _instance = null;
    void Start()
    {
        if (null == _instance)
        {
            _instance = this;
            GameObject.DontDestroyOnLoad(gameObject);
        }
        else
        {
            return;
        }
        _instance.Init();
    }

    void Update()
    {
    }

    void Init()
    {
        _instance.m_achievementsInfo = new AchievementsInfo();
    }

    void OnApplicationQuit()
    {
        // Saves on quit if a counter, an unlock or a shown notification changed; unlocks and shown
        // notifications are also saved at once.
        if (_instance.m_achievementsInfo.m_updatedAchievementInfo)
        {
            _instance.m_achievementsInfo.SaveInfoToFile();
        }
    }

    /// <summary>
    /// Null until the first instance's Start has run.
    /// </summary>
    public static AchievementsInfo CurrentAchievementsInfo
    {
        get
        {
            return _instance.m_achievementsInfo;
        }
    }
}
