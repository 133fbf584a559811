/*
 * Builds a tilted helix of POINTCOUNT points in local space and hands them out in world space.
 * Awake fills the cache, and Update rebuilds it when radius changes. GetPoints also rebuilds it if
 * it is missing or shorter than POINTCOUNT.
 */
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
	private void Awake()
	{
		_radiusCache = radius;
		points = new Vector3[POINTCOUNT];
		for (int i = 0; i < POINTCOUNT; i++)
		{
			// t runs from 0 to (POINTCOUNT-1)/POINTCOUNT, so the last point stops just short of
			// the full 32 units along -x and of the end of the last revolution.
			float t = (float)i / POINTCOUNT;
			float angle = Mathf.PI * 2f * t * revolutions;
			float cos = Mathf.Cos(angle);
			float sin = Mathf.Sin(angle);
			float tilt = 0.2513274f * t;
			float tiltCos = Mathf.Cos(tilt);
			float tiltSin = Mathf.Sin(tilt);
			float x = -t * 32f;
			float y = sin * radius;
			float z = cos * radius;
			// z gets x times -sin(tilt) mixed in, and tilt grows with t, so the offset grows along
			// the length.
			points[i] = new Vector3(x, y, z * tiltCos + x * -tiltSin);
		}
	}
	private void Update()
	{
		// Only radius is watched; a change to revolutions takes effect only on the next Awake.
		if (_radiusCache != radius)
		{
			Awake();
		}
	}
	public override void GetPoints(ref Vector3[] outPoints)
	{
		if (points == null || points.Length < POINTCOUNT)
		{
			Awake();
		}
		for (int i = 0; i < POINTCOUNT; i++)
		{
			// The Vector3 to Vector4 cast sets w to 0, so the matrix applies rotation and scale
			// only, and the position is added separately.
			outPoints[i] = transform.position + (Vector3)(transform.localToWorldMatrix * points[i]);
		}
	}
}
