/*
 * Turns the wheel clockwise about its local z axis at 200 degrees per second.
 */
using UnityEngine;

public class MoveThatWheel : MonoBehaviour
{
	public GameObject wheelObject;
	
	float speed = 200;

	// Update is called once per frame
	void Update ()
	{
		Vector3 eulerAngles = wheelObject.transform.localEulerAngles;
		// At 60 fps this subtracts about 3.3 degrees per frame.
		eulerAngles.z -= speed * Time.deltaTime;
		wheelObject.transform.localEulerAngles = eulerAngles;
	}
}
