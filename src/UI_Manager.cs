/*
 * Drives the main menu. On start it asks for a banner if an AppodealDemo instance exists, and
 * UI_Btn switches between the Menu and Shop panels, loads the next scene or opens external pages.
 */
using UnityEngine;

public class UI_Manager : MonoBehaviour 
{

	public GameObject Menu;

	public GameObject Shop;
	
	void Start () 
	{
		if(AppodealDemo.instance)
		{
			AppodealDemo.instance.ShowBanner();
		}
	}
		
	void Update () 
	{
	
	}
	
	
	/// <summary>
	/// Names that match no case do nothing.
	/// </summary>
	public void UI_Btn(string btnName)
	{
		switch (btnName) 
		{
			// Shows an interstitial first, if an instance exists, then loads the next scene by
			// build index.
			case "Play":				
				if(AppodealDemo.instance)
				{
					AppodealDemo.instance.showInterstitial();
				}							
				Application.LoadLevel(Application.loadedLevel+1);
				break;
			case "Shop":
				Shop.SetActive(true);
				Menu.SetActive(false);
				break;
			case "Back":
				Menu.SetActive(true);
				Shop.SetActive(false);
				break;
			case "Rate":
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.knifegame");
				break;
			case "More":
				Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Games+Studio");
				break;
			case "Policy":
				Application.OpenURL("http://studio.example/privacy.htm");
				break;
		}
				
	}
}
