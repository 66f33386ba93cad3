using UnityEngine;

public class StoreParentGO : MonoBehaviour {
	
	public StoreParentGO ()
	{
	}
	
	private static StoreParentGO _instance = null;
	
	void Awake()
	{
		// Only the first instance is kept across scenes; later copies are not destroyed.
		if(null == _instance)
		{
			_instance = this;
			//Don't destroy it. Move to the new Scene
			DontDestroyOnLoad(gameObject);
		}
	}
	
	// Use this for initialization
	void Start () 
	{	
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}
}
