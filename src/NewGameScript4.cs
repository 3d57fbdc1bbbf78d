using UnityEngine;

/// <summary>
/// Tapping this object's collider skips ahead four scenes in build order.
/// </summary>
public class NewGameScript4: MonoBehaviour 
{
	
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void OnMouseDown()
	{
		Application.LoadLevel(Application.loadedLevel+4);
	}
}
