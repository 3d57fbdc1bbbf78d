using UnityEngine;

public class TaptoRestart : MonoBehaviour 
{
	public GameObject GameManagerObj;
	
	/// <summary>
	/// When start is called, it activates GameManagerObj and then deactivates this object.
	/// </summary>
	public void start()
	{
		GameManagerObj.SetActive (true);
		this.gameObject.SetActive (false);
	}
}
