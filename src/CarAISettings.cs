using UnityEngine;

/// <summary>
/// Tuning of an AI car's animation (CarRotation): yaw, wheel steer, roll and pitch limits and rates,
/// and the curves that scale them with the speed ratio.
/// </summary>
[System.Serializable]
public class CarAISettings
{
    public float minShift;
    public bool isCar = true;
    public float axisRotation;
    public float axisRotationBack;
    public AnimationCurve curveTurning;
    public AnimationCurve curveTurningSpeed;
    public AnimationCurve curveTiltingSide;
    public AnimationCurve curveTiltingForward;
    public float maxAngleTurning;
    public float maxAngleWheel;
    public float trackOffsetTurning;
    public float speedTurning;
    public float speedTurningBack;
    public float maxAngleTiltingSide;
    public float trackOffsetTiltingSide;
    public float speedTiltingSide;
    public float speedTiltingSideBack;
    public float maxAngleTiltingForward;
    public float speedTiltingForward;
    public float speedTiltingForwardBack;
    public float maxAccelerationTimeForward;
}
