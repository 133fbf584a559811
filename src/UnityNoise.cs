/*
 * Awake creates the texture and fills it once, and each Update refills it with grey Perlin noise
 * shifted along x by RealTime.time, so Fill needs Awake to have run first.
 */
using UnityEngine;

/**
 * UnityNoise
 * 
 * Fills a texture with perlin noise that moves on with the demo clock
 */

[ExecuteInEditMode]
public class UnityNoise : MonoBehaviour {
	[SerializeField]
	private int size = 64;					//width and height of the texture
	[SerializeField]
	private float scale = 4f;				//noise cells across the texture
	protected Texture2D target;				//the noise texture

	public virtual void Awake(){
		target = new Texture2D(size, size);
		Fill();
	}

	protected virtual void Update(){
		Fill();								//move the noise on with the clock
	}

	private void Fill(){
		float offset = RealTime.time;
		Color[] pixels = new Color[size * size];
		for (int i = 0; i < pixels.Length; i++) {
			// Index i is column i % size and row i / size: with size 64 and scale 4, i 130 samples
			// (0.125 + offset, 0.125).
			float noise = Mathf.PerlinNoise((i % size) * scale / size + offset, (i / size) * scale / size);
			pixels[i] = new Color(noise, noise, noise);
		}
		target.SetPixels(pixels);
		target.Apply();
	}
}
