using UnityEngine;

/// <summary>
/// Tapping this object's collider loads the next scene in build order.
/// </summary>
public class NewGameScript : MonoBehaviour 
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
		Application.LoadLevel(Application.loadedLevel+1);
	}

}
