/*
 * Copies the inspector fog settings to the global RenderSettings each frame, writing a setting
 * only when it differs from the value last written. The previous-value fields start at default
 * values. So on the first frame, a setting that already equals its default is not written, and
 * RenderSettings keeps its own value.
 */
using UnityEngine;
public class FogAnimator : MonoBehaviour
{
	public bool fog;
	public Color color;
	public FogMode mode;
	public float expDensity;
	public float linearStartDistance;
	public float linearEndDistance;
	private bool prevFog;
	private Color prevColor;
	private FogMode prevMode;
	private float prevStartDistance;
	private float prevEndDistance;
	private float prevDensity;
	private void Update()
	{
		if (prevFog != fog)
		{
			RenderSettings.fog = fog;
			prevFog = fog;
		}
		if (prevColor != color)
		{
			RenderSettings.fogColor = color;
			prevColor = color;
		}
		if (prevMode != mode)
		{
			RenderSettings.fogMode = mode;
			prevMode = mode;
		}
		// Only the values of the active mode are checked. An edit to the other mode's value stays
		// pending and is written on the first frame after the mode switches to it.
		if (mode == FogMode.Linear)
		{
			if (prevStartDistance != linearStartDistance)
			{
				RenderSettings.fogStartDistance = linearStartDistance;
				prevStartDistance = linearStartDistance;
			}
			if (prevEndDistance != linearEndDistance)
			{
				RenderSettings.fogEndDistance = linearEndDistance;
				prevEndDistance = linearEndDistance;
			}
		}
		else if (prevDensity != expDensity)
		{
			RenderSettings.fogDensity = expDensity;
			prevDensity = expDensity;
		}
	}
}
