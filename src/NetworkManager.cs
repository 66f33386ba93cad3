using UnityEngine;

public class NetworkManager
{
	protected static NetworkManager s_Instance = null;
	public static NetworkManager Instance
	{
		get
		{
			if(s_Instance == null)
				s_Instance = HelperFunctions.CreateManager<NetworkManager>();
			return s_Instance;
		}
	}
	
	private NetworkManager()
	{
	}
	
	/// <summary>
	/// False only when the internet cannot be reached at all; carrier data and local networks count.
	/// </summary>
	public bool CheckNetworkAvailability()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
