/*
 * Controls one thrown knife. While it is kinematic it waits for a mouse swipe, then turns physics
 * on and launches it with an impulse and spin. A target hit scores, sticks the knife and spawns
 * the next knife half a second later. Hitting the girl or a TargetObject ends the round as lost.
 * All outcomes go through GameManager's shared flags, which drive the win and loss panels and the
 * ads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


    public class PlayerFlipScript : MonoBehaviour {

	public AudioClip ScoreHitSound;

	private float timeWhenWeStartedFlying = 0;
    /// <summary>
    /// Kinematic means the knife is waiting to be thrown or is stuck; Update reads input only while
    /// it is kinematic.
    /// </summary>
    public Rigidbody rigidbody;

    [HideInInspector]
	public Transform direction1;

    public GameObject blood;

    public float forceSpeed, maxAngVel;

    public float torqueRotation;

    private Vector3 startSwipe, endSwipe;

	/// <summary>
	/// Holds the first knife only; knives spawned later do not replace it.
	/// </summary>
	public static PlayerFlipScript instance = null;

	public AudioClip WinGameSoundAudio;
    public GameObject EndGameSoundPrefab;
	public static int counter;
   


    void Awake ()
	{
		
    }

	void Start()
	{
		if (instance == null)
		{
			instance = this;
		}

		// Requires an object tagged target, whose distance drives the snap in Update.
		direction1 = GameObject.FindGameObjectWithTag("target").transform;
        
        EndGameSoundPrefab.SetActive(false);
        counter++;
	}

    private bool CheckBlood;
    float dis1;

    void Update () 
	{
        dis1 = Vector3.Distance(direction1.transform.position, transform.position);
        // Within 0.8 units of the target the orientation is forced every frame, whether or not the
        // knife has been thrown.
        if (dis1 < 0.8f)
        {
            transform.rotation = Quaternion.Euler(new Vector3(-90f, 0, -180f));
        }
        if (!rigidbody.isKinematic)
			return;

        // Input is read every frame, as button events last one frame; while paused (timeScale 0) no swipe counts.
        if (!GameManager.ShopOpen && Time.timeScale > 0)
        {
            
            if (Input.GetMouseButtonDown(0))
            {
                startSwipe = Camera.main.ScreenToViewportPoint(Input.mousePosition);
            }

            if (Input.GetMouseButtonUp(0))
            {
                endSwipe = Camera.main.ScreenToViewportPoint(Input.mousePosition);

                // A click without movement gives no swipe and is ignored.
                if (startSwipe == endSwipe)
                    return;

                Swipe();
            }
        }
    }


    void Swipe()
    {
        rigidbody.isKinematic = false;
        timeWhenWeStartedFlying = Time.time;
        // The swipe runs from end to start in viewport units. For example, swiping up by 0.3 gives
        // (0, -0.3, 0), so subtracting it from forward adds 0.3 upward before scaling.
        Vector3 direction = startSwipe - endSwipe; 
        rigidbody.AddForce((transform.forward - direction) * forceSpeed, ForceMode.Impulse);
        // Sets the spin cap before the torque, so rotation is limited to maxAngVel.
        rigidbody.maxAngularVelocity = maxAngVel;
        rigidbody.AddTorque(torqueRotation, 0, 0);
    }

    void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.tag == "target")
		{

			GameManager.score++;
			GameManager.instance.KnifeCounter++;
            // KnifeCounter was just incremented, so hit n hides the first child of icon n-1; the
            // first hit hides icon 0's child.
            GameManager.instance.knifeobjs[GameManager.instance.KnifeCounter - 1].gameObject.transform.GetChild(0).gameObject.SetActive(false);
            GameManager.instance.Scoretext.text = GameManager.score.ToString();
            rigidbody.isKinematic = true;
            GetComponent<AudioSource>().PlayOneShot(ScoreHitSound, 7.7f);
            StartCoroutine(wait());

        }
        if (col.gameObject.tag == "girl")
        {
            GetComponent<AudioSource>().PlayOneShot(WinGameSoundAudio, 7.7f);

            // The flag is per knife, so each knife spawns at most one blood object.
            if (!CheckBlood)
            {
                Instantiate(blood, transform.position, Quaternion.identity);
                CheckBlood = true;
            }
            GameObject.FindGameObjectWithTag("Finish").GetComponent<Animator>().SetBool("Idle", false);
            GameObject.FindGameObjectWithTag("Finish").GetComponent<Animator>().SetBool("Injured", true);
            rigidbody.isKinematic = true;
            GameManager.instance.shopbtn.SetActive(false);
            GameManager.instance.pausebtn.SetActive(false);
            GameManager.instance.gameover = true;
            GameManager.instance.adstatus = true;

        }

        if (col.gameObject.tag == "TargetObject")
        {
            GetComponent<AudioSource>().PlayOneShot(WinGameSoundAudio, 7.7f);
            rigidbody.isKinematic = true;
            GameManager.instance.gameover = true;
            GameManager.instance.shopbtn.SetActive(false);
            GameManager.instance.pausebtn.SetActive(false);
            GameManager.instance.adstatus = true;

        }

        // Checked after every collision; a win needs levelCounter + 1 hits, so levelCounter 2
        // needs three.
        if (GameManager.instance.KnifeCounter == GameManager.instance.levelCounter + 1)
        {
            GameManager.instance.gamewin = true;
            GameManager.instance.adstatus = true;
            GameManager.instance.shopbtn.SetActive(false);
        }
        // Disabling stops Update, so this knife no longer reads swipes or snaps its rotation.
        gameObject.GetComponent<PlayerFlipScript>().enabled = false;
    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(0.5f);
        // On the final hit, gamewin was set in the same collision, so no new knife spawns.
        if (!GameManager.instance.gamewin)
        {
            GameManager.instance.InstantiateKnife = Instantiate(GameManager.instance.knife[GameManager.selectedKnife]);
        }
    }

}
