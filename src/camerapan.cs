using UnityEngine;

public class CameraPan : MonoBehaviour 
{
	/// <summary>
	/// Unused by the empty Start and Update.
	/// </summary>
	const float MAX_TIME = 3f;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
