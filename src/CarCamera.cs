using UnityEngine;

/// <summary>
/// The chase camera: it follows the player's car, leaning with the steering and pulling back under
/// acceleration. After a crash it drives on at speed (km/h), swinging to the crash side, until the
/// car respawns.
/// </summary>
public class CarCamera : MonoBehaviour
{
    public enum CrashDirection
    {
        Crash_Left,
        Crash_Right
    }

    public float speed;

    Vector3 offset;
    bool following = true;
    bool crashed;
    float crashZ;
    float acceleration;

    void Start()
    {
        offset = transform.position - GameController.instance.playerObj.transform.position;
    }

    void LateUpdate()
    {
        Vector3 pos = transform.position;
        if (following)
        {
            PlayerCarControl car = GameController.instance.playerObj;
            speed = car.currentSpeed;
            pos = car.transform.position + offset;
            pos.x -= acceleration * 0.5f;
        }
        else
        {
            pos.x += Global.GetUnitySpeed(speed) * Time.deltaTime;
            if (crashed)
                pos.z = Mathf.MoveTowards(pos.z, crashZ, 2f * Time.deltaTime);
        }
        transform.position = pos;
    }

    public void Accelerate(float value)
    {
        acceleration = value;
    }

    public void Turn(float value)
    {
        Vector3 angles = transform.localEulerAngles;
        angles.z = -value * 2f;
        transform.localEulerAngles = angles;
    }

    public void Crash(CrashDirection direction)
    {
        following = false;
        crashed = true;
        crashZ = transform.position.z + (direction == CrashDirection.Crash_Left ? 1.5f : -1.5f);
    }

    public void StartCamera()
    {
        following = true;
    }

    public void StopAnimation()
    {
        crashed = false;
    }
}
