/*
 * Wobbles the object's local z rotation every 1.5 seconds while it is enabled, and sets the
 * rotation back to zero when it is disabled.
 */
using UnityEngine;
using System.Collections;

public class ShakeUIObject : MonoBehaviour
{
    Vector3 _StartPos;

    void OnEnable() 
    {
        InvokeRepeating("Shake", 0, 1.5f);
    }

    void OnDisable()
    {
        CancelInvoke("Shake");
        transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    public void Shake()
    {
        if(this.gameObject.activeSelf) 
            StartCoroutine(MoveAndShake());    
    }

    IEnumerator MoveAndShake()
    {
        yield return StartCoroutine(Shaking(this.gameObject.transform, 3, 1));
    }
    
    IEnumerator Shaking(Transform trans, float angle = 3f, float time = 1f)
    {
		// One wobble is a single sine period, with step advancing 2π/time per second. With time 1
		// and angle 3, the object swings to +3 and -3 degrees over about one second. Only z
		// changes; x and y keep their starting values.
		Quaternion currentRotation = trans.localRotation;
        Vector3 currentAng = currentRotation.eulerAngles;
		float step = 0;
		while (step < 2 * Mathf.PI)
        {			
			step += (2 * Mathf.PI / time) * Time.deltaTime;
            currentAng.z = Mathf.Sin(step) * angle;
            currentRotation.eulerAngles = currentAng;
            trans.localRotation = currentRotation;
			yield return null;
		}
	}
}
