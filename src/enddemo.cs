using UnityEngine;

public class enddemo : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Quits when the measure passes 162 or when Escape is pressed.
		if (RealTime.measure> 162f || Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
}
