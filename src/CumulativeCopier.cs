/*
 * Repeats the source mesh count times, where copy i is transformed by the step matrix applied i
 * times, or i+1 times when startStepped is set. One accumulator matrix carries the growing
 * transform from copy to copy, and winding alternates when the step mirrors.
 */
using System;
using System.Linq;
using UnityEngine;

public class CumulativeCopier : Copier
{
	[SerializeField] protected Vector3 @translate;
	[SerializeField] protected Vector3 @rotate;
	[SerializeField] protected Boolean startStepped;
	[SerializeField] protected Vector3 scale = Vector3.one;

	[SerializeField] protected Int32 count = 1;

	protected override void Generate ()
	{
		// Clamping writes back to the serialized field, so a count of 0 becomes 1 permanently.
		count = Math.Max(1, count);

		var accumulator = Matrix4x4.identity;
		var transform = Matrix4x4.TRS(@translate, Quaternion.Euler(@rotate), scale);
		var flipEveryOther = false;
		
		if(scale.x < 0) flipEveryOther = !flipEveryOther;
		if(scale.y < 0) flipEveryOther = !flipEveryOther;
		if(scale.z < 0) flipEveryOther = !flipEveryOther;
		
		var flipState = false;
		// With startStepped the first copy already includes one mirrored step, so it starts
		// flipped.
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
