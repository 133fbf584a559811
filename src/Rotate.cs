using UnityEngine;
public class Rotate : MonoBehaviour
{
	private enum axis
	{
		X,
		Y,
		Z
	}

	[SerializeField]
	private float speed;
	[SerializeField]
	private axis localAxis;
	private Quaternion rotation;
	/// <summary>
	/// Sin and cos of halfAngle form a half-angle quaternion, so each frame turns by twice speed
	/// in degrees. Speed 5 gives 10° per frame, not per second.
	/// </summary>
	private void Awake()
	{
		float halfAngle = speed * Mathf.Deg2Rad;
		switch (localAxis)
		{
		case axis.X:
			rotation = new Quaternion(Mathf.Sin(halfAngle), 0f, 0f, Mathf.Cos(halfAngle));
			break;
		case axis.Y:
			rotation = new Quaternion(0f, Mathf.Sin(halfAngle), 0f, Mathf.Cos(halfAngle));
			break;
		case axis.Z:
			rotation = new Quaternion(0f, 0f, Mathf.Sin(halfAngle), Mathf.Cos(halfAngle));
			break;
		}
	}

	private void Update()
	{
		transform.localRotation *= rotation;
	}
}
