using UnityEngine;

/**
 * ActiveEvent
 * 
 * Tells a script when to activate / deactivate an object at a given time
 */

[System.Serializable]
public class ActiveEvent{
	public bool enable;
	public float measure;
	public GameObject obj;
}

/**
 * ActivateSchedule
 * 
 * Controls object activition via ActiveEvents (at given times)
 */

[ExecuteInEditMode]			//lightweight enough
public class ActivateSchedule : MonoBehaviour {
	[SerializeField]
	private ActiveEvent[] data;			//events to traverse
	/// <summary>
	/// Previous frame time, in measures.
	/// </summary>
	private float pt;					//prev time

	void Update () {
		float time_now = RealTime.measure;		//get current time
		for (int i = 0; i < data.Length; i++) {	//for each event, check if prev time and current time, if the activity checker if here, set active or deactivate if needed
			// The window is open below and closed above, so an event exactly on a frame's time
			// fires on that frame only. If time goes backwards, nothing fires until the event is
			// passed again.
			if(data[i].measure > pt&&data[i].measure <= time_now){
				data[i].obj.SetActive(data[i].enable);
			}
		}
		pt = time_now;							//set current time as prev time for next frame
	}
}
