/*
 * After two seconds, fades the sprite out in tenth-second steps, then deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DisappearAfter : MonoBehaviour
{

	void Start () 
	{
		StartCoroutine(fadeOut());
	}

	IEnumerator fadeOut()
	{
		yield return new WaitForSeconds(2);
		float opacity = 1;
		while (opacity > 0)
		{
			opacity -= 0.1f;
			// Each step also resets the sprite's colour to white.
			gameObject.transform.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, opacity);
			yield return new WaitForSeconds(0.1f);
		}
		// Deactivates only when opacity ended strictly below zero.
		if (opacity < 0)
			transform.gameObject.SetActive(false);
		yield return null;
	}

}
