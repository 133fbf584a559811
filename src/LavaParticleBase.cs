/*
 * Base for shapes that write POINTCOUNT points into a caller-supplied array holding at least that
 * many entries.
 */
using UnityEngine;
public abstract class LavaParticleBase : MonoBehaviour
{
	public static int POINTCOUNT = 42;
	public abstract void GetPoints(ref Vector3[] outPoints);
}
