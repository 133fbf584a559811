using UnityEngine;

public class enddemo : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Quits when the measure passes 162 or when Escape is pressed.
		if (RealTime.measure> (float)(162.00) || Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
}
