/*
 * When created, adds this round's target hits to the saved cash and displays the new total.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelComplete : MonoBehaviour {
	void Start () 
	{
		PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + GameManager.instance.KnifeCounter);
		GameManager.instance.TotalCash.text = PlayerPrefs.GetInt("Cash").ToString();
	}
}
