using UnityEngine;
public class GrabbingTentacle : LavaTentacle
{
	/// <summary>
	/// Spawn depth below the surface, also used by Scene03Manager when placing tentacles.
	/// </summary>
	public static float y = -5f;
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
		// Rises at 2 units per second until it has climbed back the spawn depth, so 5 units take
		// 2.5 s.
		if (GrabbingTentacle.y < 0f)
		{
			float y = _y;
			_y = Mathf.Min(_y + Time.deltaTime * 2f, 0f);
			transform.position += Vector3.up * (_y - y);
		}
		Color color = Aim();
		// Keeps recolouring until both the aim colour and the current colour are black.
		if (color != luminance || color != Color.black)
		{
			Colorize(color);
		}
		pulse = RealTime.measure * 2f;
	}
	private Color Aim()
	{
		Vector3 vector = transform.position + offset;
		int num = -1;
		float num2 = 1f;
		float num3 = 0f;
		Vector3 vector2 = Vector3.forward;
		Vector4 zero = Vector4.zero;
		for (int i = 0; i < GrabTarget.availableTargets.Count; i++)
		{
			Transform transform = GrabTarget.availableTargets[i];
			Light componentInChildren = transform.GetComponentInChildren<Light>();
			Vector3 position = transform.position;
			Vector3 vector3 = position - vector;
			float sqrMagnitude = vector3.sqrMagnitude;
			// Only targets within 8 units (64 squared) count. Each one needs a Light in its
			// children.
			if (!(sqrMagnitude > 64f))
			{
				num3 += sqrMagnitude;
				// The weight is (6/d²)³: 1 at d² 6, 1/8 at d² 12 and about 0.0008 at 64.
				zero += new Vector4(componentInChildren.color.r, componentInChildren.color.g, componentInChildren.color.b, componentInChildren.color.a) * Mathf.Pow(6f / sqrMagnitude, 3f);
				if (sqrMagnitude < num2 || num == -1)
				{
					num2 = sqrMagnitude;
					num = i;
					vector2 = vector3;
				}
			}
		}
		if (num == -1)
		{
			return Color.black;
		}
		float num4 = Mathf.Sqrt(num2);
		vector2 /= num4;
		// The bend scale drops with distance, from 1 at 1 unit to about 0.25 at 8 units.
		float num5 = 1f / Mathf.Pow(num4, 0.66f);
		Vector3 vector4 = Vector3.Cross(vector2, Vector3.up);
		float num6 = 0f - Mathf.Acos(Vector3.Dot(vector2, Vector3.up));
		// The angle is capped at 0.1 rad before distance scaling.
		if (Mathf.Abs(num6) > 0.1f)
		{
			num6 = 0.1f * Mathf.Sign(num6);
		}
		num6 *= num5;
		float num7 = Mathf.Sin(num6);
		float num8 = Mathf.Cos(num6);
		Quaternion quaternion = new Quaternion(vector4.x * num7, vector4.y * num7, vector4.z * num7, num8);
		blendRotation = Quaternion.Lerp(blendRotation, quaternion, Mathf.Clamp01(Time.deltaTime * bendSpeed));
		// This includes the tentacle's own transform. Each segment takes the same local bend on
		// top of its parent, so the tentacle curves.
		Transform[] componentsInChildren = GetComponentsInChildren<Transform>();
		foreach (Transform obj in componentsInChildren)
		{
			obj.localRotation = blendRotation;
		}
		return zero;
	}
}
