/*
 * Moves a traffic car sideways and up. The horn calls TryChangeTrack, which checks the lane on
 * each side, the lower index first. It picks the first lane whose direction matches the car's and
 * that has no other traffic car within FreeGap along x. Update then slides the car's z to that
 * lane's centre at LaneChangeSpeed. Jump sets an upward speed that gravity reduces until the car
 * is back at y 0.
 */
using UnityEngine;

/// <summary>
/// A traffic car: drives on at maxSpeed (km/h) in its lane, oncoming when backward. Asked by the
/// horn it moves to a free neighbouring lane of its direction; hit, it is removed, or burnt black
/// and thrown up.
/// </summary>
public class TrafficCar : CarController, CarIE
{
    const float LaneChangeSpeed = 3f;
    const float FreeGap = 15f;

    bool changingTrack;
    float targetZ;
    float jumpSpeed;

    void Start()
    {
        currentSpeed = maxSpeed;
    }

    void Update()
    {
        Vector3 pos = transform.position;
        if (jumpSpeed != 0f)
        {
            // Height never goes below 0, and landing zeroes the speed; a force of 9.81 rises for
            // about one second.
            pos.y = Mathf.Max(0f, pos.y + jumpSpeed * Time.deltaTime);
            jumpSpeed = pos.y > 0f ? jumpSpeed - 9.81f * Time.deltaTime : 0f;
        }
        // Lane changes wait while the game is paused; jumps do not.
        if (changingTrack && !GameController.instance.isPaused)
        {
            pos.z = Mathf.MoveTowards(pos.z, targetZ, LaneChangeSpeed * Time.deltaTime);
            // MoveTowards lands exactly on targetZ, so this equality ends the change.
            changingTrack = pos.z != targetZ;
        }
        transform.position = pos;
    }

    public void TryChangeTrack()
    {
        if (changingTrack)
            return;
        Track[] tracks = GameController.instance.tracks;
        int track = GameController.instance.TrackAt(transform.position.z);
        for (int next = track - 1; next <= track + 1; next += 2)
        {
            if (next >= 0 && next < tracks.Length && tracks[next].oncoming == backward && IsFree(next))
            {
                // The lane centre is the mean of its two lines' z, so lines at 4 and 2 give 3.
                targetZ = (tracks[next].leftLine.transform.position.z + tracks[next].rightLine.transform.position.z) / 2f;
                changingTrack = true;
                return;
            }
        }
    }

    bool IsFree(int track)
    {
        foreach (GameObject car in GameObject.FindGameObjectsWithTag("TrafficCar"))
        {
            // A car in the target lane closer than FreeGap along x, ahead or behind, blocks that
            // lane.
            if (car != gameObject && GameController.instance.TrackAt(car.transform.position.z) == track
                && Mathf.Abs(car.transform.position.x - transform.position.x) < FreeGap)
                return false;
        }
        return true;
    }

    public BoxCollider GetCollider()
    {
        return carCollider as BoxCollider;
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }

    public string GetName()
    {
        return name;
    }

    public bool GetBackward()
    {
        return backward;
    }

    public float GetCurrentSpeed()
    {
        return currentSpeed;
    }

    public float GetDistance()
    {
        return transform.position.x;
    }

    public bool CarBlink()
    {
        return false;
    }

    public void RemoveCar(bool afterCrash)
    {
        Destroy(gameObject);
    }

    public void BlackOut()
    {
        isMoving = false;
        foreach (Renderer r in GetComponentsInChildren<Renderer>())
            r.material.color = Color.black;
    }

    public void Jump(float force)
    {
        jumpSpeed = force;
    }
}
