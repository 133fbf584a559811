/*
 * Grows the object from its starting scale toward 0.5 while spinning it by the given degrees per
 * second about each axis.
 */
using UnityEngine;

public class ShoutoutRotatie : MonoBehaviour {
    public float RotationX;

    public float RotationY;

    public float RotationZ;

    private float scale;

    private void OnEnable() {
        transform.localScale = new Vector3(scale, scale, scale);
    }

    private void Update() {
        // Scale rises by 0.004 per frame rather than per second, and the applied scale lags the
        // field by one step; OnEnable does not reset it.
        if (scale < 0.5f) {
            transform.localScale = new Vector3(scale, scale, scale);
            scale += 0.004f;
        }
        transform.Rotate(RotationX * Time.deltaTime, RotationY * Time.deltaTime, RotationZ * Time.deltaTime);
    }
}
