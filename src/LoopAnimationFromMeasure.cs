/*
 * Waits until RealTime.measure passes the set measure, then starts the clip looping on the
 * Animation and removes this component so it fires once.
 */
using UnityEngine;

public class LoopAnimationFromMeasure : MonoBehaviour {
    public Animation animator;

    public AnimationClip clip;

    public float measure;

    private void Update() {
        if (RealTime.measure > measure) {
            animator.clip = clip;
            animator.wrapMode = WrapMode.Loop;
            animator.Play();
            Object.Destroy(this);
        }
    }
}
