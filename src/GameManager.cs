using UnityEngine;

public class GameManager : MonoBehaviour
{
	const string TWITTER_CONSUMER_KEY = "YOUR_TWITTER_CONSUMER_KEY";
	const string TWITTER_CONSUMER_SECRET = "YOUR_TWITTER_CONSUMER_SECRET";
	const string FACEBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID";
	
	private bool m_bLoadedNextScreen;
	void Awake()
	{
	}	
	
	public bool CheckNetworkAvailability()
	{
		bool retVal = true;
		NetworkReachability reachability = Application.internetReachability;
		switch(reachability)
		{
		case NetworkReachability.NotReachable:
			retVal = false;
			break;
			
		case NetworkReachability.ReachableViaCarrierDataNetwork:
			break;
			
		case NetworkReachability.ReachableViaLocalAreaNetwork:
			break;
		}
		
		return retVal;
	}
	
	//check for network availability
	void Start()
	{
		m_bLoadedNextScreen = false;

#if UNITY_ANDROID
		TwitterAndroid.init(TWITTER_CONSUMER_KEY, TWITTER_CONSUMER_SECRET);
#endif

#if UNITY_ANDROID
		FacebookAndroid.init(true);
#endif

		if(CheckNetworkAvailability())
		{
			StoreKitGameManager.Instance.isGoogleIABillingSupported = false;
			string publicKey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";
			GoogleIAB.init(publicKey);
		}

		GamePlayerInfo.SceneToLoad = "Splash";
		
		AddSpritesheets();
	}
	
	private void AddSpritesheets()
	{
		GameSpritesheets.LoadSceneSheets(GamePlayerInfo.SceneToLoad);
	}
	
	// Update is called once per frame
	void Update()
	{
		if(GameSpritesheets.AreAllLevelSpritesheetsLoaded(GamePlayerInfo.SceneToLoad))
		{
			m_bLoadedNextScreen = true;
			Input.multiTouchEnabled = false;
			Application.LoadLevel("Splash");
		}
	}
}
