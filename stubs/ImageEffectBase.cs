// Stand-in for the engine's standard image-effect base class: an effect's material, made from its shader.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour {
	public Shader shader;
	private Material _material;

	protected Material material {
		get {
			if (_material == null) {
				_material = new Material(shader);
			}
			return _material;
		}
	}
}
