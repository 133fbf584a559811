/*
 * Copies each rendered frame through the material after loading the public _Gamma and _Exposure
 * values into its shader properties.
 */
using UnityEngine;

[AddComponentMenu("Image Effects/Custom/GammaCorrect")]
[ExecuteInEditMode]
public class GammaCorrect : ImageEffectBase
{
    public float _Gamma = 2.2f;
    public float _Exposure = 2.2f;
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        material.SetFloat("_Gamma", _Gamma);
        material.SetFloat("_Exposure", _Exposure);
        Graphics.Blit(source, destination, material);
    }
}
