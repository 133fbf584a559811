/*
 * Moves its group of child keys toward negative z, growing it from zero scale, and destroys it
 * once z drops below -200. On enable it builds one empty marker per character of shoutout, sets
 * them out in a row offset from the camera and parents them to it. Each child whose name equals
 * one of those characters gets that marker as its finalPosition. Unmatched children may get
 * hasCancer set instead.
 */
using UnityEngine;

public class Keyboard_new : MonoBehaviour {

	public Transform mainCamera;
	public string shoutout = "aids";
	private float scale;
	public float keyboardSpeed = 70f;
	public int cancerChance = 4;
	private GameObject[] finalKeyPositions = new GameObject[0];

	void OnEnable(){
		// A fixed seed makes the marker tilts and the hasCancer picks come out the same on every
		// enable.
		UnityEngine.Random.seed = 10;
		finalKeyPositions = new GameObject[shoutout.Length]; 
		CreateFinalPositions();
		AssignFinalPositions();
		transform.localScale = new Vector3 (scale, scale, scale);
	}
	
	// Update is called once per frame
	void Update () {
		// This grows by 0.004 per frame, not per second, so going from 0 to 0.5 takes about 125
		// frames. The applied scale trails the increment by one frame.
		if (scale < 0.5f) {
			transform.localScale = new Vector3 (scale, scale, scale);
			scale += 0.004f;
		}
		// Speed is in units per second because it is multiplied by deltaTime.
		gameObject.transform.position -= new Vector3 (0, 0, keyboardSpeed * Time.deltaTime);
		if (gameObject.transform.position.z < -200) {
			Destroy (gameObject);	
		}
	}
	
	void CreateFinalPositions () {
		GameObject tempDad = new GameObject ("bla");
		tempDad.transform.position = mainCamera.transform.position;
		tempDad.transform.rotation = mainCamera.transform.rotation;
		for (int i = 0; i < shoutout.Length; i++) {
			finalKeyPositions[i] = new GameObject(shoutout.Substring(i,1));
			finalKeyPositions[i].transform.rotation = mainCamera.transform.rotation;
			finalKeyPositions[i].transform.position = mainCamera.position;
			finalKeyPositions[i].transform.Rotate (new Vector3(-90f, 0, 0));
			// A new object has a localScale of 1, so with n characters each marker moves 1 + 0.08n
			// down its own rotated y. Its x is -0.22n + 0.52i; for n = 4 that runs from -0.88 to
			// 0.68.
			finalKeyPositions[i].transform.Translate(new Vector3(0f,-1f-shoutout.Length*0.08f,0f));
			finalKeyPositions[i].transform.Translate(new Vector3(-((shoutout.Length)*(finalKeyPositions[i].transform.localScale.z*0.22f))+i*(finalKeyPositions[i].transform.localScale.z*0.5f+0.02f),0f,0));
			finalKeyPositions[i].transform.Rotate (new Vector3(0,UnityEngine.Random.Range(-10f,10f),0));
			finalKeyPositions[i].transform.parent = tempDad.transform;
		}
		tempDad.transform.Rotate (new Vector3(0f, 0f, UnityEngine.Random.Range(-10f,10f)));
		// Parenting to the camera makes the whole row follow it after setup.
		tempDad.transform.parent = mainCamera;
	}
	
	void AssignFinalPositions () {
		for (int i = 0; i < transform.childCount; i++) {
			// Resetting to null first means a child with no matching character stays unassigned.
			// With repeated letters, the last matching marker wins.
			transform.GetChild(i).gameObject.GetComponent<Key_new>().finalPosition = null;
			foreach (GameObject fp in finalKeyPositions) {
				if(fp.name == transform.GetChild(i).name){
					transform.GetChild(i).gameObject.GetComponent<Key_new>().finalPosition = fp;
				}
			}	
			// Random.Range with ints excludes its upper bound, so the chance is 1 in cancerChance.
			// The default of 4 gives 25%.
			if (transform.GetChild(i).gameObject.GetComponent<Key_new>().finalPosition == null && UnityEngine.Random.Range (0, cancerChance) == 0) {
				transform.GetChild(i).gameObject.GetComponent<Key_new>().hasCancer = true;
			}
		}
	}
}
