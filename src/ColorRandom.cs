/*
 * Setting action gives the material one random colour at the next Update, then clears it.
 */
using UnityEngine;

public class ColorRandom : MonoBehaviour
{
	public bool action;

	void Update()
	{
		if (action)
		{
			GetComponent<Renderer>().material.color = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
			action = false;
		}
	}
}
