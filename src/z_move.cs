/*
 * Moves the object along its local negative z axis at SpeedZ units per second.
 */
using UnityEngine;

public class z_move : MonoBehaviour {
    public float SpeedZ;

    private void Update() {
        gameObject.transform.Translate(0f, 0f, -SpeedZ * Time.deltaTime);
    }
}
