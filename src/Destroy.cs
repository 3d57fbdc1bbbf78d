/*
 * Removes its own game object eight seconds after it starts.
 */
using UnityEngine;

public class Destroy : MonoBehaviour
{
	void Start () 
	{
		Destroy(gameObject, 8f);
	}
}
