using System;
using UnityEngine;
[ExecuteInEditMode]
public class Spiral : LavaParticleBase
{
	[SerializeField]
	private float radius = 1f;
	[SerializeField]
	private float revolutions = 1f;
	private float _radiusCache;
	private Vector3[] points;
	/// <summary>
	/// The path runs from x 0 to just short of -32, circling y and z at radius, with a tilt that
	/// grows along it.
	/// </summary>
	private void Awake()
	{
		_radiusCache = radius;
		points = new Vector3[LavaParticleBase.POINTCOUNT];
		for (int i = 0; i < LavaParticleBase.POINTCOUNT; i++)
		{
			float num = (float)i / (float)LavaParticleBase.POINTCOUNT;
			float f = (float)Math.PI * 2f * num * revolutions;
			float num2 = Mathf.Cos(f);
			float num3 = Mathf.Sin(f);
			float f2 = 0.2513274f * num;
			float num4 = Mathf.Cos(f2);
			float num5 = Mathf.Sin(f2);
			float num6 = (0f - num) * 32f;
			float num7 = num3 * radius;
			float num8 = num2 * radius;
			points[i] = new Vector3(num6, num7, num8 * num4 + num6 * (0f - num5));
		}
	}
	private void Update()
	{
		// Only a radius change rebuilds the points.
		if (_radiusCache != radius)
		{
			Awake();
		}
	}
	public override void GetPoints(ref Vector3[] outPoints)
	{
		if (points == null || points.Length < LavaParticleBase.POINTCOUNT)
		{
			Awake();
		}
		for (int i = 0; i < LavaParticleBase.POINTCOUNT; i++)
		{
			// points[i] becomes a Vector4 with w 0, so the matrix only rotates and scales, and the
			// position is added separately. outPoints needs POINTCOUNT slots.
			outPoints[i] = base.transform.position + (Vector3)(base.transform.localToWorldMatrix * points[i]);
		}
	}
}
