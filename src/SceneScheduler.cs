using UnityEngine;
using System.Collections.Generic;

/**
 * Trigger Scene Script
 *
 * Just a script to set sub-scenes active or inactive at certain points of time
 * 
 * Correctness: Because sub-scene activation and deactivation is a concurrency resource we need to pay an ammount of time to this to not to thrash the game.
 * There are different options to guarantee correctness depending on specific needed behaviour:
 */

public class SceneScheduler : MonoBehaviour {

	/// <summary>
	/// Decides whether ApplyTrigger expands objects again, and whether it removes duplicates and
	/// pending opposites. See ApplyTrigger.
	/// </summary>
	private enum OptimizationType {
		Fast,						//def : work scenes seperately (overlapping scenes maybe cause errors)
		OverlappingScenes,			//def : reduced double activation of objects
		ExcessiveObjectCreation,	//def : parents work also as container for childs, those will stay active
		Slow,						//def : brute force (expand structure each traversal)
	};

	[System.Serializable]
	private class Trigger{
		public bool time_in_measures;	//if this is true the trigger time is not interpreted as seconds
		public float time;				//time or measure in which the scene should be activated/deactivated
		public int sceneId;				//scene to be influenced
		public bool enable = true;		//activate or deactivate the scene
	}
	
	[System.Serializable]
	private class SceneList{
		public GameObject[] objects = new GameObject[0];
	}

	[SerializeField]
	private OptimizationType onTriggerOptimization;
	[SerializeField]
	private int acceptedAmountPerFrame = 50;					//we allway pay for the un-triggering, because that needs additional memory, we only do it async so that there are no spikes
	[SerializeField]
	private SceneList[] scene_lists = new SceneList[0];			//all scenes, access them by id
	[SerializeField]
	private Trigger[] triggers = new Trigger[0];								//tells us which scene to trigger at what time and if it should be activated or disabled

	/// <summary>
	/// -1 lets a trigger at time 0 fire on the first frame.
	/// </summary>
	private float prev_time = -1;												//time stamp from last update 

	/// <summary>
	/// These are static, so pending work is shared by every SceneScheduler. Each one's Update pops
	/// its own budget from the same lists.
	/// </summary>
	private static List<GameObject> enableStack = new List<GameObject>();		//objects to enable
	private static List<GameObject> disableStack = new List<GameObject>();		//objects to disable

	private void Awake () {
		/**
		 * Init scheduler
		 * Expand tree structure if needed
		 * Convert troggers to seconds if in measures
		 */

		for (int i = 0; i < triggers.Length; i++) {
			if (triggers [i].time_in_measures) {
				// Converted once here, so later tempo changes do not move triggers. With 4 beats
				// at 120 bpm a measure is 2 s, so measure 8 becomes 16 s.
				triggers [i].time *= RealTime.secondsPerMeasure;	//convert measures to seconds
			}
		}

		foreach (SceneList scene in scene_lists) {					// expand object tree if needed
			// After this, each scene lists itself plus every descendant, inactive ones included.
			scene.objects = Expand(scene.objects);
		}
	}
	
	/// <summary>
	/// Static scratch lists are reused across calls. Expand leaves them empty when it returns.
	/// </summary>
	private static List<Transform> tmp = new List<Transform>();
	private static List<Transform> tmp2 = new List<Transform>();

	/**
	 * Expand
	 * 
	 * Expands an object to its tree structure
	 * (Finds all childs of a Gameobject and returns them, includes the object it self in the list)
	 * 
	 * The list will be sorted in a way that parents come before childs, so that a foreach and traversal of the array 
	 * will not lead to any issues.
	 */
	private static GameObject[] Expand(GameObject[] objects){
		foreach (GameObject obj in objects) {
			// This includes the object itself and inactive children. An object listed together
			// with its ancestor appears twice here.
			tmp.AddRange(obj.GetComponentsInChildren<Transform>(true));	//include childs
		}
		for (int i = 0; i < tmp.Count; i++) {
			// Skips entries already placed, so duplicates from overlapping subtrees end up only
			// once.
			if(tmp2.Contains(tmp[i])){
				continue;
			}
			bool isInserted = false;
			// The sort key is the path's character count. A child's path is its parent's path plus
			// its own name and a slash, so it is always longer.
			int comparisonCount = GetGameObjectPath(tmp[i]).Length;
			for(int j = 0; j < tmp2.Count; j++){		//insert object
				int insCount = GetGameObjectPath(tmp2[j]).Length;
				if(insCount > comparisonCount){
					tmp2.Insert(j,tmp[i]);
					isInserted = true;
					break;
				}
			}
			if(!isInserted){
				tmp2.Add(tmp[i]);
			}
		}

		GameObject[] objs = new GameObject[tmp2.Count]; //generate a proper array
		for (int i = 0; i < tmp2.Count; i++) {
			objs[i] = tmp2[i].gameObject;
		}
		// Cleared so the next call starts from empty lists.
		tmp.Clear();
		tmp2.Clear();
		return objs;
	}

	// Update is called once per frame
	void Update () {
		/**
		 * slightly more complex stuff to make sure there is no spikes if there are many enable and disables at once
		 */

		float time_now = RealTime.time;

		int i;	//helper variable
		for(i = 0;i < triggers.Length; i++){												//for every trigger
			float time_trigger = triggers[i].time;											//if triggered at the boundary of two fames => add to disable or enable stack (faster later on)
			// Fires when the trigger time lies after the last frame time and up to the current one.
			// If time jumps backwards, triggers fire again when passed again.
			if(time_trigger > prev_time && time_trigger <= time_now){
				// Ids past the end only print a warning.
				if(triggers[i].sceneId >= scene_lists.Length){								//boundary check
					print("WARNING: Attempting to deactivate / activate scene that does not exist.");
				}
				else if (triggers[i].enable) {
					ApplyTrigger(scene_lists[triggers[i].sceneId].objects,ref enableStack,ref disableStack,onTriggerOptimization);
				} else {
					// For a disable the lists swap roles: objects go to disableStack, and in the
					// checking modes they leave enableStack.
					ApplyTrigger(scene_lists[triggers[i].sceneId].objects,ref disableStack,ref enableStack,onTriggerOptimization);
				}
			}
		}
		prev_time = time_now;//reset time

		// Items are taken from the end of each list. Destroyed objects compare equal to null and
		// are dropped without a call.
		int enableCounter = enableStack.Count-1;	//this logic gets the job done, add objects to the stack and pop them of with an amount each frame
		int disableCounter = disableStack.Count-1;	//If the stack is empty, terminate
		// Each pass handles at most one enable and one disable. The loop stops once both lists are
		// empty.
		for (i = 0; i < acceptedAmountPerFrame; i++) {
			bool isPopped = enableCounter >= 0;
			if (isPopped) {
				bool isNotNull = enableStack[enableCounter] != null;
				if(isNotNull){
					enableStack[enableCounter].SetActive(true);	//splits the number of objects up over the frames
				}
				enableStack.RemoveAt(enableCounter);
				enableCounter--;
			}
			if(disableCounter >= 0){
				bool isNotNull = disableStack[disableCounter] != null;
				if(isNotNull){
					disableStack[disableCounter].SetActive(false); //splits the number of objects up over the frames
				}
				disableStack.RemoveAt(disableCounter);
				disableCounter--;
			}else if(!isPopped){//prevent useless loop operations
				break;
			}
		}
	}

	/**
	 * ApplyTrigger
	 * 
	 * Adds objects to the removeTree or appendTree (disableStack and enableStack)
	 * The difference between the settings is just when expand and some duplicate checks are executed
	 * 
	 * tldr: fast = timing problems if you overlap scenes and traverse at the same time, optimum = nothing is expandet until they should be active or until they should be disabled, slow = allways expand, also when operation is done
	 * 
	 */
	private static void ApplyTrigger (GameObject[] objects, ref List<GameObject> appendTo, ref List<GameObject> removeFrom, OptimizationType o){
		// Expanding again picks up descendants added since Awake.
		if (o == OptimizationType.ExcessiveObjectCreation || o == OptimizationType.Slow) {
			objects = Expand (objects);
		}
		// These modes append without checks, so one object can be pending in both lists or twice
		// in one.
		if (o == OptimizationType.ExcessiveObjectCreation || o == OptimizationType.Fast) {
			appendTo.AddRange (objects);
		} else if (o != OptimizationType.ExcessiveObjectCreation) {
			// The object is pulled from the pending opposite list and added once, so the latest
			// trigger for it wins.
			for (int i = 0; i < objects.Length; i++) {
				int removeId = removeFrom.IndexOf (objects [i]);
				if (removeId != -1) {
					removeFrom.RemoveAt (removeId);
				}
				if(!appendTo.Contains(objects[i])){
					appendTo.Add (objects [i]);
				}
			}
		}
	}

	/**
	 * GetGameObjectPath
	 * 
	 * Returns a string based absoulte name of an gameObject with based on its filesystem like hierarchy tree 
	 * (/parent1/child/gameobject)
	 * 
	 * Used for sorting the expand list
	 */
	private static string GetGameObjectPath (Transform obj){
		// The result has a trailing slash, e.g. "Root/Child/".
		string path = string.Empty;
		while (obj != null) {
			path = obj.name+ "/" + path;
			obj = obj.parent;
		}
		return path;
	}
}
