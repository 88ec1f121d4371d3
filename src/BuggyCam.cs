/*
 * Places the camera each frame, either as a smoothed chase view behind the target or at one of
 * several fixed viewpoints cycled with C, and draws a panel with key hints and buttons that load
 * scene 0 or 1. Switch 0 is the chase view, and values 1 to cameraSwitchView.Length select
 * cameraSwitchView[Switch-1].
 */
using UnityEngine;

public class BuggyCam : MonoBehaviour
{
	public Transform target;
	public float smooth = 0.3f;
	public float distance = 5.0f;
	private float yVelocity = 0.0f;
	public Transform[] cameraSwitchView;
	private int Switch = 0;
	public GUISkin skin;
	
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.C))
		{
			Switch++;
			// With two fixed views, presses go 1, 2, then back to 0.
			if(Switch > cameraSwitchView.Length)
			{
				Switch = 0;
			}
		}
		if(Switch == 0)
		{
			float yAngle = Mathf.SmoothDampAngle(transform.eulerAngles.y, target.eulerAngles.y, ref yVelocity, smooth);
			Vector3 position = target.position;
			position += Quaternion.Euler(0, yAngle, 0) * new Vector3(0, 1.0f, -distance);
			transform.position = position;
			transform.LookAt(new Vector3(target.position.x, target.position.y + 1, target.position.z));

		}
		else
		{
			transform.position = cameraSwitchView[Switch-1].position;
			transform.rotation = cameraSwitchView[Switch-1].rotation;
		}
	}

	public void OnGUI()
	{
		GUI.skin = skin;
		GUI.Box (new Rect (5, 5, 200, 150),string.Empty);
		GUI.Label(new Rect(10, 10, 200, 50), "Press C - Swich Camera");
		GUI.Label(new Rect(10, 30, 200, 50), "Press Space - Brake"); 
		if(GUI.Button(new Rect(15, 60, 100, 30), "BuggyCar"))
		{
			Application.LoadLevel(0);
		}
		if(GUI.Button(new Rect(15, 100, 100, 30), "JeepCar"))
		{
			Application.LoadLevel(1);
		}
	}
}
