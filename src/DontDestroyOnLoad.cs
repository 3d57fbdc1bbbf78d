/*
 * Marks its object during Awake, so it survives later scene loads.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour
{
	void Awake () 
	{
		DontDestroyOnLoad(transform.gameObject);
	}
}
