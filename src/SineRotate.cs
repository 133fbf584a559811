using UnityEngine;

public class SineRotate : MonoBehaviour
{
	[SerializeField]
	private Vector2 limits = new Vector2(0, 180);
	[SerializeField] private float speed;
	[SerializeField] private axis localAxis;
	enum axis { X, Y, Z  }
	
	private float t;
	
	void Update()
	{
		t += Time.deltaTime * speed;
		// Maps sin in [-1,1] onto the limits; r is half that angle in radians, as the quaternion
		// takes it.
		float r = ((Mathf.Sin(t) + 1) * 0.5f * (limits.y - limits.x) + limits.x) * 0.5f * Mathf.Deg2Rad;
		switch(localAxis)
		{
			case axis.X:
				// Builds the quaternion from sin(r) and cos(r), so the actual rotation about the
				// axis is 2r.
				transform.localRotation = new Quaternion(Mathf.Sin(r), 0, 0, Mathf.Cos(r));
				break;
			case axis.Y:
				transform.localRotation = new Quaternion(0, Mathf.Sin(r), 0, Mathf.Cos(r));
				break;
			case axis.Z:
				transform.localRotation = new Quaternion(0, 0, Mathf.Sin(r), Mathf.Cos(r));
				break;
		}
	}
}
