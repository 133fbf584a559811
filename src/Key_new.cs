using UnityEngine;

/**
 * Key_new
 * 
 * A key of the shoutout keyboard (see Keyboard_new): a key with a final position leaves the keyboard for its slot before the camera,
 * a key with cancer grows while it rides the keyboard, the other keys stay as they are
 */

public class Key_new : MonoBehaviour {
	public GameObject finalPosition;		//slot before the camera, null if the key stays on the keyboard
	public bool hasCancer;					//grows while it rides the keyboard
	[SerializeField]
	private float speed = 4f;				//how fast the key eases into its slot

	void Update () {
		if (finalPosition != null) {
			// The keyboard flies in -z: the key leaves it once it has passed its slot, so it has grown with the keyboard.
			if (transform.parent != finalPosition.transform && transform.position.z <= finalPosition.transform.position.z) {
				transform.parent = finalPosition.transform;	//keeps the world pose, and outlives the keyboard
			}
			if (transform.parent == finalPosition.transform) {
				float t = Mathf.Clamp01(Time.deltaTime * speed);
				transform.localPosition = Vector3.Lerp(transform.localPosition, Vector3.zero, t);
				transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.identity, t);
			}
		} else if (hasCancer) {
			transform.localScale *= 1f + Time.deltaTime;
		}
	}
}
