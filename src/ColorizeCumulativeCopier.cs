/*
 * Stacks count copies of inputMesh, each moved one more step of a single translate, rotate and
 * scale transform than the last, reversing triangle winding on alternate copies when the step
 * mirrors geometry.
 */
using System;
using System.Linq;
using UnityEngine;

public class ColorizeCumulativeCopier : ColorizeCopier
{
	[SerializeField] Vector3 @translate;
	[SerializeField] Vector3 @rotate;
	[SerializeField] bool startStepped;
	[SerializeField] Vector3 scale = Vector3.one;
	[SerializeField] Int32 count = 1;

	protected override void Generate ()
	{
		// Seeding first makes any random draws during generation repeat on every run.
		UnityEngine.Random.seed = paletteSeed;
		count = Math.Max(1, count);

		var accumulator = Matrix4x4.identity;
		var transform = Matrix4x4.TRS(@translate, Quaternion.Euler(@rotate), scale);
		var flipEveryOther = false;
		
		// An odd number of negative scale axes mirrors the step, so each further step flips
		// handedness; scale (-1,1,1) without startStepped gives copies unflipped, flipped,
		// unflipped.
		if(scale.x < 0) flipEveryOther = !flipEveryOther;
		if(scale.y < 0) flipEveryOther = !flipEveryOther;
		if(scale.z < 0) flipEveryOther = !flipEveryOther;
		
		var flipState = false;
		if(flipEveryOther) flipState = startStepped;

		for(var i = 0; i < count; i ++){
			if(startStepped)
				accumulator *= transform;

			Append(inputMesh, accumulator, flipState);
			if(flipEveryOther) flipState = !flipState;

			if(!startStepped)
				accumulator *= transform;
		}
	}
}
