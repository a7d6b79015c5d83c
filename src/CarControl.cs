using UnityEngine;

/// <summary>
/// Drives an AI car: on along the road at speed (km/h, at most maxSpeed) and across toward the lane
/// of targetPos. CarRotation animates the car from these values.
/// </summary>
public class CarControl : MonoBehaviour
{
    public float maxSpeed;
    public float speed;
    public Vector3 targetPos;
    public float laneChangeSpeed = 3f;

    void Update()
    {
        if (GameController.instance != null && (GameController.instance.isPaused || !GameController.instance.GameStarted))
            return;

        Vector3 pos = transform.position;
        pos.x += Global.GetUnitySpeed(Mathf.Min(speed, maxSpeed)) * Time.deltaTime;
        pos.z = Mathf.MoveTowards(pos.z, targetPos.z, laneChangeSpeed * Time.deltaTime);
        transform.position = pos;
    }
}
