/*
 * Runs a knife shop whose saved state is kept in PlayerPrefs: Cash holds the balance,
 * isKnife<i>Purchased is 1 for each owned knife, and Knife holds the selected index. Start seeds
 * these keys and sets each price label and buy button, Update redraws the cash label and selection
 * markers every frame, and Purchaseknife, called with a knife index, spends cash and changes the
 * selection. KnifeBuybtn, Knifeprice, KnifePricetext and SelectedText all share the same knife
 * index.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopControlScript : MonoBehaviour {
	
	int cash=0;					
	int isKnifeSold=0;
	int itemNo;
	public bool deletePrefs=false;
	public Text cashText;
//Knifes
	public Button[] KnifeBuybtn;
	public int[] Knifeprice;
	public Text[] KnifePricetext;
	public Text[] SelectedText;

	void Start () {
		// With deletePrefs ticked, every saved key is wiped, so the player restarts with zero cash
		// and only knife 0 owned.
		if(deletePrefs)
		{
			PlayerPrefs.DeleteAll();
		}
		if(!PlayerPrefs.HasKey("Cash"))
			PlayerPrefs.SetInt("Cash", cash);
		
		// Knife 0 is marked owned again on every start, even right after a wipe.
		PlayerPrefs.SetInt("isKnife" + 0 + "Purchased", 1);    // presold first Knife
		cash = PlayerPrefs.GetInt("Cash");    
		
		// The loop runs over KnifePricetext, so KnifeBuybtn and Knifeprice need at least as many
		// entries. Owned knives lose their buy button, and the others show their price, so an
		// unowned knife priced 300 shows 300.
		for( int i = 0; i < KnifePricetext.Length; i++){
			if(i == 0)
			{
				KnifePricetext[i].text ="Free";
				KnifeBuybtn [i].gameObject.SetActive (false);
			}
			else if(PlayerPrefs.GetInt("isKnife" + i + "Purchased") == 1 )
			{
				KnifePricetext[i].text ="Purchased";
				KnifeBuybtn [i].gameObject.SetActive (false);
			}
			else
				KnifePricetext[i].text =  string.Empty+Knifeprice[i].ToString();

		}
			
	}
	
	void Update () {  
		cashText.text = "Cash: " + PlayerPrefs.GetInt("Cash").ToString()+"$";

		// GetInt returns 0 for a missing Knife key, so knife 0 shows as selected until another one
		// is chosen. This loop also clears the marker left on the old knife after Purchaseknife
		// selects a new one.
		for (int i=0;i<=SelectedText.Length-1;i++) {
			if (i == PlayerPrefs.GetInt ("Knife"))
				SelectedText [i].text = "Selected";
			else
				SelectedText [i].text = string.Empty;
		}
	}
	/// <summary>
	/// Indexes 1 to 4 all follow one rule: buy only if the knife is unowned and Cash covers its
	/// price, then select it if it is owned. With Cash 150 and price 100, Cash drops to 50 and the
	/// knife is owned and selected. With Cash 50 nothing changes. Index 0 is only selected, and
	/// other indexes are ignored.
	/// </summary>
	public void Purchaseknife(int itemNo){
		switch (itemNo) {
		case 0:
			PlayerPrefs.SetInt ("Knife", itemNo);
			SelectedText [itemNo].text = "Selected";
			break;
		case 1:
			if (PlayerPrefs.GetInt ("isKnife" + itemNo + "Purchased") == 0 && PlayerPrefs.GetInt ("Cash") >= Knifeprice [itemNo]) {
				PlayerPrefs.SetInt ("isKnife" + itemNo + "Purchased", 1);     //bought
				PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash") - Knifeprice [itemNo]);

				cashText.text = "Cash: " + PlayerPrefs.GetInt ("Cash").ToString () + "$";
				KnifePricetext [itemNo].text = "Purchased";
				SelectedText [itemNo].text = "Selected";
				KnifeBuybtn [itemNo].gameObject.SetActive (false);
				PlayerPrefs.SetInt ("Knife", itemNo);    // select for use
			}
			// Also re-selects an already owned knife without spending any cash.
			if (PlayerPrefs.GetInt ("isKnife" + itemNo + "Purchased") == 1) {
				PlayerPrefs.SetInt ("Knife", itemNo);    // if purchased, set it for use
				SelectedText [itemNo].text = "Selected";
			} 
			break;
		case 2:
			if (PlayerPrefs.GetInt ("isKnife" + itemNo + "Purchased") == 0 && PlayerPrefs.GetInt ("Cash") >= Knifeprice [itemNo]) {
			
				PlayerPrefs.SetInt ("isKnife" + itemNo + "Purchased", 1);   
				PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash") - Knifeprice [itemNo]);
				cashText.text = "Cash: " + PlayerPrefs.GetInt ("Cash").ToString () + "$";
				KnifePricetext [itemNo].text = "Purchased";
				SelectedText [itemNo].text = "Selected";
				KnifeBuybtn [itemNo].gameObject.SetActive (false);
				PlayerPrefs.SetInt ("Knife", itemNo);   

			}
			if (PlayerPrefs.GetInt ("isKnife" + itemNo + "Purchased") == 1) {
				PlayerPrefs.SetInt ("Knife", itemNo);    // if purchased, set it for use
				SelectedText [itemNo].text = "Selected";
			} 
			break;
		case 3:
			if (PlayerPrefs.GetInt ("isKnife" + itemNo + "Purchased") == 0 && PlayerPrefs.GetInt ("Cash") >= Knifeprice [itemNo]) {
				
				PlayerPrefs.SetInt ("isKnife" + itemNo + "Purchased", 1);     
				PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash") - Knifeprice [itemNo]);

				cashText.text = "Cash: " + PlayerPrefs.GetInt ("Cash").ToString () + "$";
				KnifePricetext [itemNo].text = "Purchased";
				SelectedText [itemNo].text = "Selected";
				KnifeBuybtn [itemNo].gameObject.SetActive (false);
				PlayerPrefs.SetInt ("Knife", itemNo);   

			}
			if (PlayerPrefs.GetInt ("isKnife" + itemNo + "Purchased") == 1) {
				PlayerPrefs.SetInt ("Knife", itemNo);   
				SelectedText [itemNo].text = "Selected";
			}
			break;
			case 4:
			if (PlayerPrefs.GetInt ("isKnife" + itemNo + "Purchased") == 0 && PlayerPrefs.GetInt ("Cash") >= Knifeprice [itemNo]) {
				
				PlayerPrefs.SetInt ("isKnife" + itemNo + "Purchased", 1);
				PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash") - Knifeprice [itemNo]);

				cashText.text = "Cash: " + PlayerPrefs.GetInt ("Cash").ToString () + "$";
				KnifePricetext [itemNo].text = "Purchased";
				SelectedText [itemNo].text = "Selected";
				KnifeBuybtn [itemNo].gameObject.SetActive (false);
				PlayerPrefs.SetInt ("Knife", itemNo);    
				
			}
			if (PlayerPrefs.GetInt ("isKnife" + itemNo + "Purchased") == 1) {
				PlayerPrefs.SetInt ("Knife", itemNo);    
				SelectedText [itemNo].text = "Selected";
			}
			break;
		
		

		}
	}
}
