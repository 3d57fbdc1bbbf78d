using UnityEngine;

/// <summary>
/// Tapping this object's collider skips ahead five scenes in build order.
/// </summary>
public class NewGameScript5: MonoBehaviour 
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
		Application.LoadLevel(Application.loadedLevel+5);
	}
}
