/*
 * Runs one round of knife throwing. On start it picks a random number of knives for the level,
 * shows that many knife icons and spawns the knife chosen in the shop. Other scripts set the
 * gamewin or gameover flags, and Update starts the matching coroutine, which shows the result
 * panel, hides the icons and may show one interstitial ad. Reset runs when checkShowRewardVideo is
 * set and restores a lost round, while Restart and Home reload scenes. The knife script reads the
 * static instance, score, selectedKnife and ShopOpen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
	public static int score;
	/// <summary>
	/// Set by the first Awake only, so later managers leave it pointing at the first one.
	/// </summary>
	public static GameManager instance = null;

	/// <summary>
	/// When ticked, Awake wipes every saved pref, including purchases, the selected knife and cash.
	/// </summary>
	public bool deletePrefs;

	[HideInInspector]
	public int KnifeCounter;
	[HideInInspector]
	public int levelCounter;
	[HideInInspector]
	public bool showGUI = true;
	[HideInInspector]
	public bool showGUI2;
	[HideInInspector]
	public bool gamewin;
	[HideInInspector]
	public bool gameover;

	public GameObject[] knife;
    public GameObject[] knifeSprites;
    public Text Scoretext;
	public Text levelFailScoretext;
	public Text levelCompleteScoretext;
	public Text levelCompleteCash;
	public Text TotalCash;
	public Text leveltext;

	public GameObject ContinuePanel;
	public GameObject GameOverPanel;
	public GameObject LevelCompletePanel;
	public GameObject EndGameSoundPrefab;
	public GameObject pausepanel;
    public GameObject pausebtn;
    public static int counter;
	[HideInInspector]
	public bool checkShowRewardVideo;
	/// <summary>
	/// Set by the knife when a round ends, and cleared once a result coroutine has shown an
	/// interstitial.
	/// </summary>
	[HideInInspector]
	public bool adstatus;
    public List<GameObject> UnlockedKnife = new List<GameObject>();


    public static int selectedKnife;

    public static bool ShopOpen;

    public GameObject shopPanel;
    public GameObject shopbtn;

    /// <summary>
    /// Must hold at least eight slots, because Start fills indexes 0 to levelCounter.
    /// </summary>
    public GameObject[] knifeobjs;
    public GameObject InstantiateKnife; 


    void Awake()
	{
        if (deletePrefs)
        {
            PlayerPrefs.DeleteAll();
        }


        if (instance == null)
		{
			instance = this;
		}
		score = 0;
	}

	void Start()
	{
        ShopOpen = false;

		score = 0;
		KnifeCounter = 0;
        // Integer Random.Range excludes the upper bound, so this is 0 to 7. For example, 3 means
        // four icons and four hits to win.
        levelCounter = Random.Range(0,8);
        for (int i = 0; i <= levelCounter; i++)
        {

            // Icons come from knifeSprites at the same index, so it also needs at least eight
            // entries.
            knifeobjs[i] = Instantiate(knifeSprites[i]);
        }

        Scoretext.text = score.ToString();

        for (int i = 0; i <= knife.Length - 1; i++)
        {
            // A missing key reads as 0, so only knives saved as 1 are listed as unlocked.
            if (PlayerPrefs.GetInt("isKnife" + i + "Purchased") == 1)
            {
                UnlockedKnife.Add(knife[i]);
            }
        }

        selectedKnife = PlayerPrefs.GetInt("Knife");

        // The knife chosen in the shop; with no "Knife" key GetInt returns 0.
        InstantiateKnife = Instantiate(knife[selectedKnife]);
    }
    
	void Update()
	{
		//On Win
		if (gamewin)
		{
            // A new coroutine starts each frame the flag is true; the flag clears only after the
            // 1.5 second wait.
            StartCoroutine(WinGuiWait());  
		}

		//On Restart
		if (gameover)
		{
            StartCoroutine(RestartGuiWait());
           
       }
		// Lets the reward result restore the round from the main loop; the flag is cleared right
		// after Reset.
		if (checkShowRewardVideo)
		{
			Reset();
			checkShowRewardVideo = false;
		}

	}

	IEnumerator WinGuiWait()
	{
		yield return new WaitForSeconds(1.5f);
        pausebtn.SetActive(false);
		LevelCompletePanel.SetActive(true);
		levelCompleteScoretext.text = score.ToString();
		levelCompleteCash.text = score.ToString();
        

        // Indexes 0 to levelCounter are exactly the icons Start created.
        for (int i = 0; i <= levelCounter; i++)
        {
            knifeobjs[i].SetActive(false);
        }

        Scoretext.gameObject.SetActive(false);

        if (adstatus)
        {
            if (AppodealDemo.instance)
            {
                AppodealDemo.instance.showInterstitial();
            }
            adstatus = false;
        }

            gamewin = false;
	}

	IEnumerator RestartGuiWait()
	{
		yield return new WaitForSeconds(0.01f);
        pausebtn.SetActive(false);
        GameOverPanel.SetActive(true);
		levelFailScoretext.text = score.ToString();

        for (int i = 0; i <= levelCounter; i++)
        {

            knifeobjs[i].SetActive(false);
        }

        Scoretext.gameObject.SetActive(false);

        if (adstatus)
        {
            if (AppodealDemo.instance)
            {
                AppodealDemo.instance.showInterstitial();
            }

            adstatus = false;
        }
       
      
        gameover = false;
	}

    /// <summary>
    /// Undoes a lost round without reloading. It swaps the current knife for a fresh one of the
    /// selected type and returns the Finish-tagged character to idle. Score and KnifeCounter are
    /// kept, so earlier hits still count.
    /// </summary>
    public void Reset()
    {
        GameOverPanel.SetActive(false);
        pausebtn.SetActive(true);

        for (int i = 0; i <= levelCounter; i++)
        {
            knifeobjs[i].SetActive(true);
        }

        Destroy(InstantiateKnife.gameObject);
        // Needs a Finish-tagged object with an Animator, or this line throws.
        GameObject.FindGameObjectWithTag("Finish").GetComponent<Animator>().SetBool("Idle", true);
        GameObject.FindGameObjectWithTag("Finish").GetComponent<Animator>().SetBool("Injured", false);
        InstantiateKnife = Instantiate(knife[selectedKnife]);
        shopbtn.SetActive(true);
        if (GameObject.FindGameObjectWithTag("Blood") != null)
        {
            // Only one Blood-tagged object is removed per call.
            Destroy(GameObject.FindGameObjectWithTag("Blood").gameObject);
        }
    }

	/// <summary>
	/// Restores the time scale first, since a pause may have left it at 0, then loads build index
	/// 1.
	/// </summary>
	public void Restart()
	{
		Time.timeScale = 1;
		Application.LoadLevel(1);
    }

    public void Home()
    {
        Time.timeScale = 1;
        Application.LoadLevel(0);      
    }

	/// <summary>
	/// Only requests the video; Reset waits for checkShowRewardVideo to become true.
	/// </summary>
	public void RewardedVideobtn()
	{
		checkShowRewardVideo = false;
        if (AppodealDemo.instance)
        {
            AppodealDemo.instance.showRewardedVideo();
        }

    }

	/// <summary>
	/// Declining to continue marks the round lost, so the next Update shows the fail panel.
	/// </summary>
	public void SkipBtn()
	{
		ContinuePanel.SetActive(false);
		instance.gameover = true;
	}

    /// <summary>
    /// While ShopOpen is true, the knife script ignores swipes.
    /// </summary>
    public void ShopBtn()
    {
        pausebtn.SetActive(false);
        shopPanel.SetActive(true);
        shopbtn.SetActive(false);
        ShopOpen = true;

    }
    public void BackBtn()
    {
        pausebtn.SetActive(true);
        shopPanel.SetActive(false);
        shopbtn.SetActive(true);
        ShopOpen = false;
    }

    public void Pausebtn()
    {
        // A time scale of 0 freezes physics and WaitForSeconds timers, and the knife script also
        // stops reading swipes.
        Time.timeScale = 0;
        pausepanel.SetActive(true);
        pausebtn.SetActive(false);
        if (AppodealDemo.instance)
        {
            AppodealDemo.instance.showInterstitial();
        }
    }

    public void resumebtn()
    {
        Time.timeScale = 1;
        pausepanel.SetActive(false);
        pausebtn.SetActive(true);
    }

}
