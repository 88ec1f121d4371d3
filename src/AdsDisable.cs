using UnityEngine;

public class AdsDisable : MonoBehaviour {
	
	void Start () 
	{
		#if UNITY_PS3
		Device.Display.Initialize();
		Device.Display.Advertisement.Hide();
		#endif

	}
	
}
