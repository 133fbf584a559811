/*
 * Spawns tentacles at seeded random points on top of this object's collider, then activates or
 * destroys them a few per frame according to state. Awake places all of them inactive and then
 * removes the collider. Setting state to 1 reveals them in index order and 2 destroys them in
 * index order. State 3 is set automatically once destruction finishes and removes this component.
 */
using UnityEngine;
public class Scene03Manager : MonoBehaviour
{
	[SerializeField]
	private GameObject prefab;
	[SerializeField]
	private int tentacleCount;
	[SerializeField]
	public float state;
	private GameObject[] tentacles;
	private float enableoffset;
	private float disableoffset;
	[SerializeField]
	private float enablespeed = 10f;
	[SerializeField]
	private float disablespeed = 100f;
	[SerializeField]
	private int seed = 1;
	private void Awake()
	{
		SpawnTentacles();
	}
	private void SpawnTentacles()
	{
		tentacles = new GameObject[tentacleCount];
		Bounds bounds = collider.bounds;
		Vector3 corner = new Vector3(bounds.min.x, bounds.max.y, bounds.min.z);
		Vector2 size = new Vector2(bounds.extents.x * 2f, bounds.extents.z * 2f);
		// A fixed seed gives the same layout on every run.
		Random.seed = seed;
		for (int i = 0; i < tentacleCount; i++)
		{
			// The product of two offsets in -0.5..0.5 lies in -0.25..0.25, so u and v stay in the
			// middle half of the box and cluster near its center.
			float u = (Random.value - 0.5f) * (Random.value - 0.5f) + 0.5f;
			float v = (Random.value - 0.5f) * (Random.value - 0.5f) + 0.5f;
			// The ray starts on the top face and reaches down the full height of the box.
			if (collider.Raycast(new Ray(new Vector3(u * size.x, 0f, v * size.y) + corner, -Vector3.up), out var hitInfo, bounds.extents.y * 2f))
			{
				// The tentacle is placed GrabbingTentacle.y below the hit, so its rise brings it
				// back to the surface.
				tentacles[i] = (GameObject)Object.Instantiate(prefab, hitInfo.point + Vector3.up * GrabbingTentacle.y, Quaternion.identity);
				tentacles[i].transform.parent = transform.parent;
				tentacles[i].SetActive(false);
			}
			else
			{
				// A miss retries the same index, so the loop ends only after tentacleCount hits.
				i--;
			}
		}
		Object.Destroy(collider);
	}
	private void Update()
	{
		// state is compared exactly, so only the whole values 1, 2 and 3 act. Because 3 is checked
		// first, a switch to 3 made during this frame removes the component on the next frame.
		if (state == 3f)
		{
			Object.Destroy(this);
		}
		if (state == 2f)
		{
			DestroyTentacles();
		}
		if (state == 1f)
		{
			EnableTentacles();
		}
	}
	private void EnableTentacles()
	{
		float prevOffset = enableoffset;
		enableoffset += Time.deltaTime * enablespeed;
		// Activates indices from the old whole part of the offset up to the new one. At 10 per
		// second and 60 frames per second, the offset gains about 0.17 a frame, so one tentacle
		// appears about every 6 frames.
		for (int i = (int)prevOffset; i < Mathf.Min(tentacleCount, (int)enableoffset); i++)
		{
			// Skips slots whose tentacle has already been destroyed.
			if (tentacles[i] != null)
			{
				tentacles[i].SetActive(true);
			}
		}
	}
	private void DestroyTentacles()
	{
		float prevOffset = disableoffset;
		disableoffset += Time.deltaTime * disablespeed;
		for (int i = (int)prevOffset; i < Mathf.Min(tentacleCount, (int)disableoffset); i++)
		{
			if (tentacles[i] != null)
			{
				Object.Destroy(tentacles[i]);
			}
		}
		// Once the offset reaches the count, switching to 3 ends the sequence.
		if (tentacleCount <= disableoffset)
		{
			state = 3f;
		}
	}
}
