/*
 * Every frame, also in edit mode, moves this object to input's world position.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PointConstraint : MonoBehaviour
{
	[SerializeField]
	public Transform input;
	
	void Update()
	{
		transform.position = input.position;
	}
}
