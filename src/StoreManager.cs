/*
 * Keeps the player's purchased upgrade levels in one persistent object that survives scene loads,
 * and saves them to a binary file in the documents folder. The first StoreManager to run Start
 * becomes the shared instance and loads the saved data once. Each setter changes a level in the
 * UpgradeInfo and rewrites the whole file right away. The file holds one Int32 per powerup slot
 * followed by one Int32 lives level. Loading also carries powerup levels over from an older file
 * format that has no lives value.
 */
using UnityEngine;

public class StoreManager : MonoBehaviour {
    
	UpgradeInfo m_upgradeInfo;
	private readonly string SM_PREVIOUS_FILE = "sm.dat";
	private readonly string SM_LATEST_FILE = "sm11.dat";
	
	public StoreManager() {
	}
	
	/// <summary>
	/// Stays null until the first StoreManager runs Start, so Instance returns null before then.
	/// </summary>
	private static StoreManager _instance = null;
	
	void Start()
	{
		// Later copies skip Init, so only the first instance ever loads the file.
		if(null == _instance)
		{
			_instance = this;
			//Don't destroy it. Move to the new Scene
			DontDestroyOnLoad(gameObject);
			_instance.Init();
		}
	}
	
	void Update () 
	{	
	}
	
	private void Init()
	{
		m_upgradeInfo = new UpgradeInfo();
		string dataPath = string.Empty;
		
		dataPath = FileUtils.GetAndroidDocumentsPath();
		
		// The directory is created only when it is missing.
		if( !System.IO.Directory.Exists( dataPath ) ) {
			System.IO.DirectoryInfo di = System.IO.Directory.CreateDirectory( dataPath );
			if( di.Exists ) {
			}
		}
		
		//Load Up the saved data, if we have on stored
		LoadDataFile();
	}
	
	public static StoreManager Instance
	{
		get { return _instance;}
	}
	
	//+++++++++++++++++++++++++++++ File functions ++++++++++++++++++++++++++
	void LoadDataFile()
	{
		string dataPath          = FileUtils.GetiPhoneDocumentsPath();
		UpgradeInfo previous_ui = null;
		
		//Try to get old file to see if we have any data that needs universal conversion
		string prevFileName = dataPath + "/"+SM_PREVIOUS_FILE;
		// The old file holds only powerup levels, one Int32 each, with no lives value.
		if (System.IO.File.Exists(prevFileName)) 
		{
			System.IO.FileStream fs = new System.IO.FileStream(prevFileName, System.IO.FileMode.Open);
			if(null != fs)
			{
				previous_ui = new UpgradeInfo();
				System.IO.BinaryReader br = new System.IO.BinaryReader(fs);
				if(null != br)
				{
					try
					{
					for(int i = 0; i < previous_ui.m_powerupLevel.Length; i++) {
						previous_ui.m_powerupLevel[i] = br.ReadInt32();
					}
					}
					finally
					{
						// Closing the reader also closes the FileStream under it, and this runs
						// even if a short file throws while reading.
						br.Close();
					}
				}
			}		
		}		
		
		//New File
		string latestFileName = dataPath + "/"+SM_LATEST_FILE;
		// When the new file exists, the old file is ignored and left in place.
		if (System.IO.File.Exists(latestFileName)) 
		{
			//Open this file
			System.IO.FileStream fs = new System.IO.FileStream(latestFileName, System.IO.FileMode.Open);
			if(null != fs)
			{				
				System.IO.BinaryReader br = new System.IO.BinaryReader(fs);
				if(null != br)
				{
					try
					{
					for(int i = 0; i < m_upgradeInfo.m_powerupLevel.Length; i++) {
						m_upgradeInfo.m_powerupLevel[i] = br.ReadInt32();
					}
					m_upgradeInfo.m_livesLevel = br.ReadInt32();
					}
					finally
					{
						br.Close();
					}
				}
			}
		}
		else
		{
			//If there was an old data
			if(null != previous_ui)
			{
				// The old levels are copied only when the new file is missing, and the old file is
				// then deleted so this runs once.
				for(int i = 0; i < m_upgradeInfo.m_powerupLevel.Length; i++) {
					m_upgradeInfo.m_powerupLevel[i] = previous_ui.m_powerupLevel[i];
				}			
				//No need for the previous file anymore
				System.IO.File.Delete(prevFileName);
			}	
			//Save the new data
			SaveDataFile();
		}
	}
	
	void SaveDataFile()
	{
		string dataPath = FileUtils.GetiPhoneDocumentsPath();
		string fileName    = dataPath + "/"+SM_LATEST_FILE;
		// FileMode.Create replaces any existing file, so every save rewrites all values.
		System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Create);
		if(null != fs)
		{
			System.IO.BinaryWriter bw = new System.IO.BinaryWriter(fs);
			if(null != bw)
			{
				// Writes in the same order LoadDataFile reads: all powerup slots first, then the
				// lives level.
				for(int i = 0; i < m_upgradeInfo.m_powerupLevel.Length; i++) {
					bw.Write(m_upgradeInfo.m_powerupLevel[i]);
				}
				bw.Write(m_upgradeInfo.m_livesLevel);
				bw.Close();
			}
		}
	}
	
	public int LivesForRound
	{
		set{m_upgradeInfo.LivesForRound = value;}
		get{return m_upgradeInfo.LivesForRound;}
	}
	
	public int GetCurrentLivesLevel()
	{
		return m_upgradeInfo.m_livesLevel;
	}
	public int GetCurrentUpgradeLevel (PowerupType type)
	{	
		// Slots are shifted down by one, so a powerup type with value 1 uses slot 0.
		return m_upgradeInfo.m_powerupLevel[(int)type - 1];
	}
	
	public int GetUpgradeTimeDuration(PowerupType type)
	{
		int level = GetCurrentUpgradeLevel(type);
		return m_upgradeInfo.GetPowerupUpgradeTime(type, level);
	}
	
	public int GetMaxUpgradeLevel(PowerupType type)
	{
		return m_upgradeInfo.GetPowerupMaxLevel(type);
	}
	
	public void SetUpgradeLevelForPowerups(PowerupType powerupType, int level)
	{
		m_upgradeInfo.m_powerupLevel[(int)powerupType - 1] = level;
		SaveDataFile();
	}
	
	public void SetUpgradeLevelForLives(UpgradeItemType type)
	{
		// The range check relies on the enum's numeric order of the four lifelong values.
		if((type >= UpgradeItemType.LIFELONG_UPGRADE_1 && type <= UpgradeItemType.LIFELONG_UPGRADE_4))
		{
			int level = (int )type - (int)UpgradeItemType.LIFELONG_UPGRADE_1;
			// LIFELONG_UPGRADE_1 gives offset 0 and stores lives level 2. If the four values are
			// consecutive, LIFELONG_UPGRADE_4 gives 3 + 2 = 5.
			m_upgradeInfo.m_livesLevel = level + 2;
			SaveDataFile();
		}
	}
	
	public PowerupType GetPowerupTypeFromUpgradeType(UpgradeItemType type)
	{
		PowerupType powerup = PowerupType.NONE;
		// The two upgrade tiers of each powerup map to the same PowerupType. Any other value,
		// including the lifelong upgrades, returns NONE.
		switch(type)
		{
		case UpgradeItemType.SUGAR_RUSH_UPGRADE_1:
		case UpgradeItemType.SUGAR_RUSH_UPGRADE_2:
			powerup = PowerupType.SUGAR_RUSH;
			break;
		case UpgradeItemType.MONSTER_COSTUME_UPGRADE_1:
		case UpgradeItemType.MONSTER_COSTUME_UPGRADE_2:
			powerup = PowerupType.MONSTER_COSTUME;
			break;
		case UpgradeItemType.FREEZE_UPGRADE_1:
		case UpgradeItemType.FREEZE_UPGRADE_2:
			powerup = PowerupType.FREEZE;
			break;
		case UpgradeItemType.TELEPORTATION_HAT_UPGRADE_1:
		case UpgradeItemType.TELEPORTATION_HAT_UPGRADE_2:
			powerup = PowerupType.TELEPORTATION_HAT;
			break;
		case UpgradeItemType.TIME_STOPPER_UPGRADE_1:
		case UpgradeItemType.TIME_STOPPER_UPGRADE_2:
			powerup = PowerupType.TIME_STOPPER;
			break;
		case UpgradeItemType.CANDY_BASKET_UPGRADE_1:
		case UpgradeItemType.CANDY_BASKET_UPGRADE_2:
			powerup = PowerupType.CANDY_BASKET;
			break;
		}
		return powerup;
	}
	
	public void Reset()
	{
		if(null != m_upgradeInfo)
		{
			m_upgradeInfo.Reset();
		}
		// Saves even when there is no UpgradeInfo to reset.
		SaveDataFile();
	}
}
