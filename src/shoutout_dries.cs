/*
 * Moves toward negative z at a speed that starts at 30 while growing, facing mainCamera and
 * spinning about its z. It is destroyed once z is no longer above -5.
 */
using UnityEngine;

public class shoutout_dries : MonoBehaviour {

	public Transform mainCamera;
	private float rotationZ;
	private float scale;
	private float computerSpeed = 30;

	void OnEnable () {
		transform.localScale = new Vector3(scale, scale, scale);
		rotationZ = UnityEngine.Random.Range (-30f,30f);
	}
	
	// Update is called once per frame
	void Update () {
		if (scale < 0.5f){
			transform.localScale = new Vector3(scale, scale, scale);
			scale += 0.002f;
		}
		transform.LookAt (mainCamera);
		gameObject.transform.Rotate (0,0,rotationZ*Time.deltaTime);
		
		if (gameObject.transform.position.z > -5) {
			gameObject.transform.position -= new Vector3 (0, 0, computerSpeed * Time.deltaTime);
		}
		else {
			Destroy (gameObject);
		}
		// Below z 60 the speed drops by 0.24 per frame until it is no longer above 9.
		if (gameObject.transform.position.z < 60f && computerSpeed > 9f) {
			computerSpeed -= 0.24f;
		}
	}
}
