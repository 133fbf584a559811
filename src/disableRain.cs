/*
 * Once RealTime.measure exceeds 59, hides its object and removes this component.
 */
using UnityEngine;

public class disableRain : MonoBehaviour {
	void Update () {
		if (RealTime.measure>59.0) {
			gameObject.SetActive(false);
			Destroy (this);
		}
	}
}
