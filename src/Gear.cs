/*
 * Serializable gear settings; Duplicate returns a new Gear with each field copied, sharing the
 * same curve object.
 */
using UnityEngine;

[System.Serializable]
public class Gear {
	public float acceleration;
	public float minVel;
	public float maxVel;
	public float timeToMax;
    public AnimationCurve curve;
    public float minRPM = 1000;
    public float maxRPM = 5000;

	public Gear Duplicate(){
		return new Gear {
				acceleration = acceleration, 
		        minVel = minVel, 
		        maxVel = maxVel, 
		        timeToMax = timeToMax, 
		        curve = curve, 
		        minRPM = minRPM, 
		        maxRPM = maxRPM
			
		};
	}
}
