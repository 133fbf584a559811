/*
 * Drives a tentacle that rises out of the ground after spawning, bends toward the nearest grab
 * target in range, and glows with the summed light colors of nearby targets. Each frame, Update
 * raises the tentacle and calls Aim for the bend and the glow color. It then passes that color to
 * the inherited Colorize, which fades the vertex colors toward it.
 */
using UnityEngine;
public class GrabbingTentacle : LavaTentacle
{
	/// <summary>
	/// Shared start height below the spawn point; spawners add it to the position, and each
	/// tentacle climbs back up by the same amount.
	/// </summary>
	public static float y = -5f;
	/// <summary>
	/// Squared reach: targets farther than 8 units are ignored.
	/// </summary>
	private const float SQR_LIMITS = 64f;
	private const float SPAWN_ANIM_SPEED = 2f;
	private float _y;
	[SerializeField]
	private Vector3 offset = Vector3.up;
	private Quaternion blendRotation = Quaternion.identity;
	protected override void Awake()
	{
		base.Awake();
		luminance = Color.black;
		Colorize(Color.black);
		_y = y;
	}
	protected override void Update()
	{
		if (GrabbingTentacle.y < 0f)
		{
			float prevY = _y;
			// _y climbs to 0 at 2 units per second and the transform moves by the same step, so
			// with y at -5 the rise takes 2.5 seconds.
			_y = Mathf.Min(_y + Time.deltaTime * SPAWN_ANIM_SPEED, 0f);
			transform.position += Vector3.up * (_y - prevY);
		}
		Color color = Aim();
		if (color != luminance || color != Color.black)
		{
			Colorize(color);
		}
		pulse = RealTime.measure * 2f;
	}
	private Color Aim()
	{
		Vector3 origin = transform.position + offset;
		int nearest = -1;
		// The nearest == -1 test below lets the first in-range target win, whatever this starting
		// value is.
		float nearestSqrDistance = 1f;
		Vector3 direction = Vector3.forward;
		Vector4 glow = Vector4.zero;
		for (int i = 0; i < GrabTarget.availableTargets.Count; i++)
		{
			Transform target = GrabTarget.availableTargets[i];
			Light light = target.GetComponentInChildren<Light>();
			Vector3 toTarget = target.position - origin;
			float sqrDistance = toTarget.sqrMagnitude;
			if (!(sqrDistance > SQR_LIMITS))
			{
				// The glow weight (6 / squared distance)^3 is 1 at a squared distance of 6, 8 at
				// 3, and under 0.001 at the limit of 64.
				glow += new Vector4(light.color.r, light.color.g, light.color.b, light.color.a) * Mathf.Pow(6f / sqrDistance, 3f);
				if (sqrDistance < nearestSqrDistance || nearest == -1)
				{
					nearestSqrDistance = sqrDistance;
					nearest = i;
					direction = toTarget;
				}
			}
		}
		if (nearest == -1)
		{
			return Color.black;
		}
		float distance = Mathf.Sqrt(nearestSqrDistance);
		direction /= distance;
		// bendScale shrinks the bend with distance: it is 1 at 1 unit and about 0.25 at 8 units,
		// turning a clamped -0.1 into about -0.025.
		float bendScale = 1f / Mathf.Pow(distance, 0.66f);
		Vector3 axis = Vector3.Cross(direction, Vector3.up);
		// Acos gives the angle between the direction and up in 0..π, so angle is negative and is
		// clamped to -0.1 rad unless the target lies almost straight up.
		float angle = -Mathf.Acos(Vector3.Dot(direction, Vector3.up));
		if (Mathf.Abs(angle) > 0.1f)
		{
			angle = 0.1f * Mathf.Sign(angle);
		}
		angle *= bendScale;
		float sin = Mathf.Sin(angle);
		float cos = Mathf.Cos(angle);
		// An axis scaled by sin plus cos of the same angle is a half-angle quaternion, so the bend
		// turns by twice angle.
		Quaternion bend = new Quaternion(axis.x * sin, axis.y * sin, axis.z * sin, cos);
		blendRotation = Quaternion.Lerp(blendRotation, bend, Mathf.Clamp01(Time.deltaTime * bendSpeed));
		Transform[] segments = GetComponentsInChildren<Transform>();
		foreach (Transform segment in segments)
		{
			// Every transform under this object, itself included, gets the same blended local
			// rotation, so along a nested chain of segments the bend adds up.
			segment.localRotation = blendRotation;
		}
		return glow;
	}
}
