/*
 * Animates a lane-changing vehicle from its sideways motion. Each Update marks the direction left
 * when z fell by more than settings.minShift since the last frame, or right when it rose by that
 * much. Turning then swings the object about a pivot ahead on its local z, and the body gets a
 * side lean and a forward pitch, all scaled by speed curves. LateUpdate spins the wheels.
 */
using UnityEngine;

public class CarRotation : MonoBehaviour {
	[Header("Debug Speed [0 == OFF DEBUG]")][Range(0.0f,300.0f)]
	public float debugTargetSpeed;

	[Header("AI")]
	public CarControl ai;
	public CarAISettings settings;

	//Turning
	float lastPosZ;
	Vector3 directionTturning = Vector3.zero;
	float turningAngle = 90;

	float timeAcceleration = 0;

	[Header("Turning parameters")]
	public bool drawAxisLine;
	public GameObject rightWheel;
	public GameObject leftWheel;
	public GameObject rightBackWheel;
	public GameObject leftBackWheel;

	[Header("Tilting parameters")]
	public GameObject body;
	[HideInInspector]
	public bool isBrake;
	[HideInInspector]
	public bool lastIsBrake;
	[HideInInspector]
	public float lastSpeed;

	bool debugSpeed;
	float offsetY;

	/// <summary>
	/// offsetY 90 is the resting yaw; lastPosZ starts at the spawn z, so the first frame sees no
	/// shift.
	/// </summary>
	private void Start() {
		lastPosZ = transform.position.z;
		debugSpeed = debugTargetSpeed == 0;

		offsetY = 90;
	}

	//Update
	private void Update() {
        // Without a GameController the animation still runs; with one it halts while paused or
        // before the game starts.
        if (GameController.instance != null) {
            if (GameController.instance.isPaused || !GameController.instance.GameStarted)
                return;
        }

        directionTturning = Vector3.zero;
		if (Mathf.Abs (lastPosZ - transform.position.z) > settings.minShift) {
		if (lastPosZ > transform.position.z) 
				directionTturning = Vector3.left;
		}
		if (Mathf.Abs (lastPosZ - transform.position.z) > settings.minShift) {
		if (lastPosZ < transform.position.z) 
			directionTturning = Vector3.right;
		}

		Turning ();
		body.transform.localEulerAngles = new Vector3 (TiltingForward (), 0, TiltingSide ());

		// Stored after turning and tilting so the next frame compares against this one; lastSpeed
		// feeds the braking check in TiltingForward.
		lastPosZ = transform.position.z;
		lastIsBrake = isBrake;
		lastSpeed = speed;
	}

	//Turning
    float TiltingSideAngle;
	/// <summary>
	/// targetAngle steps from the previous turningAngle toward 90 degrees, or toward 90 plus the
	/// curve-scaled maxAngleTurning for left and minus it for right. The transform is then rotated
	/// about axis by the gap from its current yaw.
	/// </summary>
	void Turning(){
		float targetAngle = turningAngle;
		float rightWheelAngle = 0;

		// Curves are sampled at speed over ai.maxSpeed clamped to 0..1, e.g. 50 of 100 samples at
		// 0.5; any speed at or above max samples at 1.
		float animAngle = settings.curveTurning.Evaluate(Mathf.Clamp(speed/ai.maxSpeed, 0, 1));
		float animSpeed = settings.curveTurningSpeed.Evaluate(Mathf.Clamp(speed/ai.maxSpeed, 0, 1));
		float animSpeedBack = settings.curveTurningSpeed.Evaluate(Mathf.Clamp(speed/ai.maxSpeed, 0, 1));

		float nowMaxAngleTurning = settings.maxAngleTurning * animAngle;
		float nowMaxAngleWheel = settings.maxAngleWheel * animAngle;

        // Straightens when there is no sideways motion, or when the remaining z distance to
        // ai.targetPos plus trackOffsetTurning is shorter than the spacing of the two pivot
        // points.
        if ((directionTturning == Vector3.zero && turningAngle != offsetY) || Mathf.Abs(ai.targetPos.z - transform.position.z) + settings.trackOffsetTurning < Mathf.Abs(axis.z - axisBack.z)) {
            targetAngle = Mathf.MoveTowardsAngle(turningAngle, offsetY, settings.speedTurningBack * animSpeedBack * Time.deltaTime);
            
            if (leftWheel != null)
				rightWheelAngle = Mathf.MoveTowardsAngle (leftWheel.transform.localEulerAngles.y, 0, settings.speedTurningBack * Time.deltaTime);
		}
        else if (directionTturning != Vector3.zero || Mathf.Abs(ai.targetPos.z - transform.position.z) < Mathf.Abs(axis.z - axisBack.z)) {
            float nowMinAngle = directionTturning == Vector3.left ? offsetY + nowMaxAngleTurning : offsetY - nowMaxAngleTurning;
            targetAngle = Mathf.MoveTowardsAngle(turningAngle, nowMinAngle, settings.speedTurning * animSpeed * Time.deltaTime);
			float turnSpeedRight = directionTturning == Vector3.left ? nowMaxAngleWheel : -nowMaxAngleWheel;
			
            if (leftWheel != null)
				rightWheelAngle = Mathf.MoveTowardsAngle (leftWheel.transform.localEulerAngles.y, turnSpeedRight, settings.speedTurning * Time.deltaTime);
		}

		transform.RotateAround (axis, new Vector3 (0, 1, 0), targetAngle - transform.localEulerAngles.y);
		turningAngle = targetAngle;
	}


	//LateUpdate
	void LateUpdate()
	{
        if (GameController.instance != null) {
            if (GameController.instance.isPaused || !GameController.instance.GameStarted)
                return;
        }

        // Each wheel turns about its own right axis through its origin at speed times 10 degrees
        // per second, e.g. 30 gives 300.
        if (rightWheel != null) {
			Vector3 point = rightWheel.transform.TransformPoint (Vector3.zero);
			Vector3 direction = rightWheel.transform.right;

			rightWheel.transform.RotateAround (point, direction, Time.deltaTime * speed * 10);
		}

		if (leftWheel != null) {
			Vector3 point = leftWheel.transform.TransformPoint (Vector3.zero);

			Vector3 direction = leftWheel.transform.right;

			leftWheel.transform.RotateAround (point, direction, Time.deltaTime * speed * 10);
		}

		if (rightBackWheel != null) {
			Vector3 point = rightBackWheel.transform.TransformPoint (Vector3.zero);
			Vector3 direction = rightBackWheel.transform.right;

			rightBackWheel.transform.RotateAround (point, direction, Time.deltaTime * speed * 10);
		}

		if (leftBackWheel != null) {
			Vector3 point = leftBackWheel.transform.TransformPoint (Vector3.zero);

			Vector3 direction = leftBackWheel.transform.right;

			leftBackWheel.transform.RotateAround (point, direction, Time.deltaTime * speed * 10);
		}
	}

	/// <summary>
	/// Lean eases back to 0 when not moving sideways or when within trackOffsetTiltingSide of the
	/// target z. Otherwise it eases toward the curve-scaled maxAngleTiltingSide, positive for left
	/// and negative for right, with the sign flipped when settings.isCar is false.
	/// </summary>
	float TiltingSide(){
        float needAngle = 0;

        float animAngle = settings.curveTiltingSide.Evaluate(Mathf.Clamp(speed / ai.maxSpeed, 0, 1));
        float nowMaxAngle = settings.maxAngleTiltingSide * animAngle;

        if (directionTturning == Vector3.zero || Mathf.Abs(ai.targetPos.z - transform.position.z) < settings.trackOffsetTiltingSide) {
            needAngle = Mathf.LerpAngle (body.transform.localEulerAngles.z, 0, settings.speedTiltingSideBack * Time.deltaTime);
            if (TiltingSideAngle == 0)
                TiltingSideAngle = needAngle;
        } else if (directionTturning != Vector3.zero || Mathf.Abs(ai.targetPos.z - transform.position.z) > settings.trackOffsetTiltingSide) {
            float nowAngle = directionTturning == Vector3.left ? nowMaxAngle : -nowMaxAngle;
            nowAngle *= settings.isCar ? 1 : -1;
            needAngle = Mathf.LerpAngle (body.transform.localEulerAngles.z, nowAngle, settings.speedTiltingSide * Time.deltaTime);
            TiltingSideAngle = 0;
        }

		return needAngle;
	}

	/// <summary>
	/// Braking pitches toward maxAngleTiltingForward only while speed is above 0 and differs from
	/// the last frame. Without braking the body pitches to the negative angle until
	/// timeAcceleration passes maxAccelerationTimeForward; every braking frame resets that timer.
	/// </summary>
	float TiltingForward(){
		float needAngle = 0;

		float animAngle = settings.curveTiltingForward.Evaluate(Mathf.Clamp(speed/ai.maxSpeed, 0, 1));
		float nowMaxAngle = settings.maxAngleTiltingForward * animAngle;

		if (isBrake) {
			float nowAngle = speed > 0 && speed != lastSpeed ? settings.maxAngleTiltingForward : 0;
			float speedAngle = nowAngle == 0 ? settings.speedTiltingForwardBack : settings.speedTiltingForward;
			needAngle = Mathf.LerpAngle (body.transform.localEulerAngles.x, nowAngle, speedAngle* Time.deltaTime);
			timeAcceleration = 0;
		} else {
			float nowAngle = timeAcceleration > settings.maxAccelerationTimeForward ? 0 : -settings.maxAngleTiltingForward;
			float speedAngle = nowAngle == 0 ? settings.speedTiltingForwardBack : settings.speedTiltingForward;
			needAngle = Mathf.LerpAngle (body.transform.localEulerAngles.x, nowAngle, speedAngle * Time.deltaTime);
			timeAcceleration += Time.deltaTime;
		}

		return needAngle;
	}

	//AI
	public float speed{
		// A debugTargetSpeed of 0 uses the AI speed; any other value replaces it for every
		// animation.
		get{ 
			return debugTargetSpeed == 0 ? ai.speed : debugTargetSpeed;
		}
	}

	/// <summary>
	/// Pivot for Turning: the world-space point settings.axisRotation units along local z.
	/// </summary>
	public Vector3 axis{
		get{
			return transform.TransformPoint( new Vector3(0, 0, settings.axisRotation));
		}
	}

	public Vector3 axisBack{
		get{
			return transform.TransformPoint( new Vector3(0, 0, settings.axisRotationBack));
		}
	}

	//Gizmo
	private void OnDrawGizmos(){
		// Blue vertical lines mark both pivots and a yellow line follows the right wheel's local
		// x; this needs rightWheel set.
		if (drawAxisLine) {
			Gizmos.color = Color.blue;
			Gizmos.DrawLine (axis + new Vector3 (0, 10, 0), axis - new Vector3 (0, 10, 0));

			Gizmos.DrawLine (axisBack + new Vector3 (0, 10, 0), axisBack - new Vector3 (0, 10, 0));

			Gizmos.color = Color.yellow;

			Vector3 rightPoint = rightWheel.transform.TransformPoint (new Vector3 (10, 0, 0));
			Vector3 leftPoint = rightWheel.transform.TransformPoint (-new Vector3 (10, 0, 0));

			Gizmos.DrawLine (rightPoint, leftPoint);

			Gizmos.color = Color.black;
			Gizmos.DrawSphere (rightWheel.transform.TransformPoint (Vector3.zero), 0.1f);
		}
	}
}
