/*
 * Stretches the object's x scale once, at Awake, by Device.UIRange divided by the 4:3 design
 * ratio.
 */
using UnityEngine;

public class HorizontalUIScaler : MonoBehaviour {

	public float designRatio = 4f / 3f;

	void Awake()
	{
		Vector3 scale = transform.localScale;
		// If UIRange were 16/9, x would be multiplied by (16/9)/(4/3) = 4/3.
		scale.x *= (Device.UIRange / designRatio);
		transform.localScale = scale;
	}
}
