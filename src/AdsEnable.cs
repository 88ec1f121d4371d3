using UnityEngine;

public class AdsEnable : MonoBehaviour {
	
	void Start () 
	{
		#if UNITY_PS3
		Device.Display.Initialize();
		Device.Display.Advertisement.Show();
		#endif
	}
	
}
