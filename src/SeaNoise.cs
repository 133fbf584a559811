/*
 * Puts the inherited noise target texture on the renderer's shared material, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SeaNoise : UnityNoise {
    public override void Awake() {
        base.Awake();
        renderer.sharedMaterial.mainTexture = target;
    }
}
