/*
 * Sways each child along local x with a sine wave driven by RealTime.measure. The sway is scaled
 * by how far the child sits from the left end of the children's x span, and fades to nothing at
 * both ends of that span.
 */
using UnityEngine;

public class RippleChildren : MonoBehaviour {
    private Transform[] children;

    [SerializeField]
    private float amount = 1f, speed = 2f;

    [SerializeField]
    private float measureOffset = 0.5f;

    private Vector3 extents = Vector3.zero;

    private Vector3[] original;

    private void Awake() {
        children = new Transform[transform.childCount];
        original = new Vector3[transform.childCount];
        for (int j = 0; j < transform.childCount; j++) {
            children[j] = transform.GetChild(j);
            original[j] = children[j].localPosition;
            float x = original[j].x;
            extents.x = Mathf.Min(x, extents.x);
            extents.y = Mathf.Max(x, extents.y);
        }
        // Extents start at zero, so the x range always includes 0; extents.z stores the reciprocal
        // of the span so offsets map to 0..1.
        extents.z = 1f / (extents.y - extents.x);
    }

    private void Update() {
        // The wave ranges from -0.5 to 0.5, and measureOffset shifts its phase.
        float wave = Mathf.Sin(Mathf.PI * speed * (RealTime.measure + measureOffset)) * 0.5f;
        for (int j = 0; j < children.Length; j++) {
            float offset = original[j].x - extents.x;
            float falloff = offset * extents.z;
            // For example, a child halfway across the span gets a falloff of 1, and children at
            // either end get 0.
            falloff = Mathf.Sin(falloff * Mathf.PI);
            children[j].localPosition = original[j] + Vector3.right * amount * (wave * offset * falloff);
        }
    }
}
