/*
 * Keeps a shared static list of the transforms of all enabled instances, in edit mode and play
 * mode, for tentacles to aim at.
 */
using System.Collections.Generic;
using UnityEngine;
[ExecuteInEditMode]
public class GrabTarget : MonoBehaviour
{
	public static List<Transform> availableTargets = new List<Transform>();
	private void OnEnable()
	{
		availableTargets.Add(transform);
	}
	private void OnDisable()
	{
		availableTargets.Remove(transform);
	}
}
