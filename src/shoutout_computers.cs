/*
 * Moves toward negative z while growing, facing mainCamera and spinning about its own z at a
 * random rate. It loops any movie, stopping it and destroying itself once z is no longer above -5.
 */
using UnityEngine;

public class shoutout_computers : MonoBehaviour {

	public Transform mainCamera;
	public MovieTexture movieShoutout;
	public float startZ = 450f;
	private float rotationZ;
	private float scale;
	public float computerSpeed = 50;

	void OnEnable () {
		if (movieShoutout != null) {
			movieShoutout.Play();
			movieShoutout.loop = true;
		}
		transform.localScale = new Vector3(scale, scale, scale);
		// The spin rate is in degrees per second, from -30 to 30, because Update scales it by
		// deltaTime.
		rotationZ = UnityEngine.Random.Range (-30f,30f);
	}
	
	// Update is called once per frame
	void Update () {
		if (scale < 0.5f){
			transform.localScale = new Vector3(scale, scale, scale);
			// The scale step is per frame, so reaching 0.5 from 0 takes about 250 frames.
			scale += 0.002f;
		}
		transform.LookAt (mainCamera);
		gameObject.transform.Rotate (0,0,rotationZ*Time.deltaTime);

		if (gameObject.transform.position.z > -5) {
			gameObject.transform.position -= new Vector3 (0, 0, computerSpeed * Time.deltaTime);
		}
		else {
			if (movieShoutout != null) {
				movieShoutout.Stop();
			}
			Destroy (gameObject);
		}
		// Below z 90 the speed drops by 0.12 each frame until it is no longer above 16.
		if (gameObject.transform.position.z < 90f && computerSpeed > 16f) {
			computerSpeed -= 0.12f;
		}
	}
}
