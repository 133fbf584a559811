/*
 * Builds one mesh with a copy of the source at each direct child's placement, in this object's
 * local space, reversing winding for mirrored children and drawing a wire sphere per child.
 */
using UnityEngine;

public class CopyToChildren : Copier {
	protected override void Generate () {
		var thisTransform = transform;
		var childrenCount = thisTransform.childCount;
		var thisWorldToLocalMatrix = thisTransform.worldToLocalMatrix;
		
		for(var i = 0; i < childrenCount; i ++){
			var childTransform = thisTransform.GetChild(i);
			var flipped = false;
			
			// Only the child's own localScale is checked; an odd count of negative axes means the
			// copy is mirrored and needs reversed winding.
			if(childTransform.localScale.x < 0) flipped = !flipped;
			if(childTransform.localScale.y < 0) flipped = !flipped;
			if(childTransform.localScale.z < 0) flipped = !flipped;

			var localToLocalMatrix = thisWorldToLocalMatrix * childTransform.localToWorldMatrix;
			Append(inputMesh, localToLocalMatrix, flipped);
		}
	}

	void OnDrawGizmos () {
		var thisTransform = transform;
		var childrenCount = thisTransform.childCount;

		for(int i = 0; i < childrenCount; i ++){
			Gizmos.DrawWireSphere(thisTransform.GetChild(i).position, .2f);
		}
	}
}
