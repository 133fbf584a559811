using UnityEngine;


/**
 * AnimatedMaterialColor
 * 
 * Does just animate a material, do not use when applied material is needed by controll script
 */

[ExecuteInEditMode]
public class AnimatedMaterialColor : MonoBehaviour {
	[SerializeField]
	private Color colorAttrib;			//the color to applay
	[SerializeField]
	private string colorAttribName;		//the material color attribute index (make sure this is the color attribute name)
	[SerializeField]
	private Material material;			//material to change

	private void Update(){
		// Written to the referenced material every frame, also in edit mode. Anything else setting
		// this property on the same material is overwritten.
		if (colorAttribName != string.Empty) {		//if we want to change a color
			material.SetColor(colorAttribName, colorAttrib);
		}
	}
}
