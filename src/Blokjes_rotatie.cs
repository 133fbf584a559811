/*
 * Spins the object every frame by the three per-axis rates, in degrees per second, scaled by frame
 * time.
 */
using UnityEngine;
public class Blokjes_rotatie : MonoBehaviour
{
	public float RotationX;
	public float RotationY;
	public float RotationZ;
	private void Update()
	{
		transform.Rotate(RotationX * Time.deltaTime, RotationY * Time.deltaTime, RotationZ * Time.deltaTime);
	}
}
