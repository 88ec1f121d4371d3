/*
 * While enabled, game time runs at a fifth of normal speed; disabling restores it.
 */
using UnityEngine;

public class BulletTime : MonoBehaviour
{	
	void OnEnable ()
	{
		Time.timeScale = 0.2f;
	}
	
	void OnDisable ()
	{
		Time.timeScale = 1.0f;
	}
}
