/*
 * Builds one mesh holding a copy of inputMesh at each direct child's position, rotation and scale,
 * expressed in this object's local space, and draws a wire sphere at each child.
 */
using UnityEngine;

public class ColorizeCopyToChildren : ColorizeCopier {
	protected override void Generate () {
		var thisTransform = transform;
		var childrenCount = thisTransform.childCount;
		var thisWorldToLocalMatrix = thisTransform.worldToLocalMatrix;
		
		for(var i = 0; i < childrenCount; i ++){
			// The child's matrix takes points to world space and this object's inverse brings them
			// back, so each copy lands where the child sits relative to this object.
			var localToLocalMatrix = thisWorldToLocalMatrix * thisTransform.GetChild(i).localToWorldMatrix;
			Append(inputMesh, localToLocalMatrix);
		}
	}

	void OnDrawGizmos () {
		var thisTransform = transform;
		var childrenCount = thisTransform.childCount;

		for(var i = 0; i < childrenCount; i ++){
			Gizmos.DrawWireSphere(thisTransform.GetChild(i).position, .2f);
		}
	}
}
