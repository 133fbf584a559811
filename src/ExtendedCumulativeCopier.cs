/*
 * Extends the cumulative copier with a starting transform and a seeded random jitter per copy. The
 * accumulator begins at the initial TRS and advances by the primary step as before; each copy is
 * then offset by its own random translate, rotate and scale before being appended.
 */
using System;
using System.Linq;
using UnityEngine;

public class ExtendedCumulativeCopier : CumulativeCopier
{
	[SerializeField] Vector3 initialtranslate;
	[SerializeField] Vector3 initialrotate;
	[SerializeField] Int32 seed;

	[SerializeField] Vector3 randomtranslate;
	[SerializeField] Vector3 randomrotate;
	[SerializeField] Vector3 randomscale;
	[SerializeField] Vector3 initialscale = Vector3.one;

	protected override void Generate ()
	{
		count = Math.Max(1, count);

		var accumulator = Matrix4x4.TRS(initialtranslate, Quaternion.Euler(initialrotate), initialscale);
		var primaryTransform = Matrix4x4.TRS(@translate, Quaternion.Euler(@rotate), scale);
		
		// Seeding here makes the jitter repeat identically each time the mesh is generated.
		UnityEngine.Random.seed = seed;
		
		var flipEveryOther = false;

		if(scale.x < 0) flipEveryOther = !flipEveryOther;
		if(scale.y < 0) flipEveryOther = !flipEveryOther;
		if(scale.z < 0) flipEveryOther = !flipEveryOther;
		
		var flipState = false;
		if(flipEveryOther) flipState = startStepped;

		for(var i = 0; i < count; i ++){
			if(startStepped)
				accumulator *= primaryTransform;
			
			// Random.value*2-1 spans -1 to 1, so randomtranslate.x of 0.5 gives an x offset
			// between -0.5 and 0.5.
			var randTranslate = new Vector3(
				(UnityEngine.Random.value*2 - 1) * randomtranslate.x, 
				(UnityEngine.Random.value*2 - 1) * randomtranslate.y, 
				(UnityEngine.Random.value*2 - 1) * randomtranslate.z
			);
			var randRotate = new Vector3(
				(UnityEngine.Random.value*2 - 1) * randomrotate.x, 
				(UnityEngine.Random.value*2 - 1) * randomrotate.y, 
				(UnityEngine.Random.value*2 - 1) * randomrotate.z
			);
			// Scale is centred on 1; randomscale.x of 0.2 gives an x scale between 0.8 and 1.2.
			var randScale = new Vector3(
				1 + (UnityEngine.Random.value*2 - 1) * randomscale.x, 
				1 + (UnityEngine.Random.value*2 - 1) * randomscale.y, 
				1 + (UnityEngine.Random.value*2 - 1) * randomscale.z
			);
			var randomMatrix = Matrix4x4.TRS(randTranslate, Quaternion.Euler(randRotate), randScale);
			// The jitter multiplies on the right, acting in the copy's local frame, and is never
			// stored in the accumulator, so it does not carry into later copies.
			Append(inputMesh, accumulator * randomMatrix, flipState);
			if(flipEveryOther) flipState = !flipState;

			if(!startStepped)
				accumulator *= primaryTransform;
		}
	}
}
