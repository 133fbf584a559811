using UnityEngine;

/**
 * LookAt
 * 
 * LookAt with dampening and "automagic" framestep adaptation
 */

public class LookAt : MonoBehaviour {
	
	[SerializeField]
	private bool smooth;									//smoothing involved?
	[SerializeField]
	private bool useFixedUpdate;							//dependency with physics for not much reason, havent tested it yet
	[SerializeField]
	private Transform target;								//gameObject we look at
	[SerializeField]
	private float rigidity = 1.0f;							//damp
	
	void Update () {										//runs on update if fixed steps disabled else it returns
		// Exactly one of Update and FixedUpdate applies the rotation, chosen by useFixedUpdate.
		if (useFixedUpdate) {
			return;
		}
		Apply (Time.deltaTime);
	}
	
	void FixedUpdate () {									//opposite to previous
		if (!useFixedUpdate) {
			return;
		}
		Apply (Time.fixedDeltaTime);
	}

	/**
	 * Apply
	 * 
	 * This is where the rotation is calculated and applied
	 * 
	 * Parameters:
	 * 
	 * timestep 						framestep, to adjust rotation
	 * 
	 * Local vars:
	 * 
	 * rot 								Finds the rotation that creates a vector from the transform position to the target transform
	 * amt 								damping factor
	 * 
	 * Description:
	 * 
	 * Applay look rotation, 
	 * if we have damping we use spherical linear interpolation to damp the rotaion, 
	 * else we just override the quaternion
	 */

	void Apply (float timestep) {

		// Vector3.up fixes the roll, so the object stays upright while facing the target.
		Quaternion rot = Quaternion.LookRotation (target.position-transform.position,Vector3.up);	
		if (smooth) {												
			// Fraction of the remaining angle covered this step. At 60 fps with rigidity 1 that is
			// about 0.017. Slerp clamps it, so timestep * rigidity of 1 or more snaps straight to
			// the target.
			var amt = timestep * rigidity;
			transform.rotation = Quaternion.Slerp (transform.rotation, rot, amt);
		} else {
			transform.rotation = rot;
		}
	}

}
