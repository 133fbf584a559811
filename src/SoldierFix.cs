/*
 * Enabling switches rendering from the disable camera to the enable camera and points swap at its
 * transform; disabling reverses both.
 */
using UnityEngine;

public class SoldierFix : MonoBehaviour {
	public	Camera disable;
	public	Camera enable;
	public	PointConstraint swap;
	
	void OnEnable() {
		disable.enabled = false;
		enable.enabled  = true;
		swap.input = enable.transform;
	}
	
	void OnDisable(){
		disable.enabled = true;
		enable.enabled  = false;
		swap.input = disable.transform;
	}
}
