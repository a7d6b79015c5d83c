/*
 * Moves a car object each LateUpdate: it advances along its local z by the converted currentSpeed,
 * takes its yaw from the clamped turn value, is held between the outer lines of the first and last
 * tracks, and spins its wheel objects. Steering arrives through SetTurnValue. Nothing moves while
 * isMoving is false or the game is paused.
 */
using UnityEngine;

public class CarController : MonoBehaviour {
    public float turnSpeed = 10f;
    protected float steering = 1f;
    public GameObject carBody;
    public GameObject lightsBack;

    public GameObject singalRed;
    public GameObject signalBlue;

    public GameObject explosive;

    [System.NonSerialized]
    public float currentSpeed;

    [System.NonSerialized]
    public bool backward;
    public Vector2 blockZ = Vector2.zero;
    public float maxSpeed;
    [System.NonSerialized]
    public float _turnValue;

    protected float turnValueLeft = -1f, turnValueRight = 1f;

    /// <summary>
    /// Reads clamp the stored value to turnValueLeft..turnValueRight (-1..1 by default), so a
    /// stored 1.5 reads as 1; writes store the value unclamped.
    /// </summary>
    public float turnValue {
        get {
            return Mathf.Clamp(_turnValue, turnValueLeft, turnValueRight);
        }

        protected set {
            _turnValue = value;
        }
    }

    public bool isMoving = true;
    public Collider carCollider;

    public Transform[] wheelObjs;
    public float wheelSpeed;
    
    public bool wheelRotate;
    private void Awake() {
        carCollider = gameObject.GetComponent<Collider>();
    }

    /// <summary>
    /// When the boundary flag is on, the value is taken as given; otherwise a blockZ of
    /// Vector2.left refuses values at or above 0, and Vector2.right refuses values at or below 0.
    /// </summary>
    public void SetTurnValue(float value) {
        if (!FirebaseRemoteConfig.boundary) {
            bool isFindWall = false;
            if (value >= 0f && this.blockZ == Vector2.left) {
                isFindWall = true;
            }

            if (value <= 0f && this.blockZ == Vector2.right) {
                isFindWall = true;
            }

            // Blocked toward the wall: the input is ignored and the turn moves toward zero at 3
            // units per second, e.g. 0.5 becomes 0.44 at deltaTime 0.02, snapping to exactly 0
            // once it reaches or crosses it.
            if (isFindWall) {
                bool isRight = this.turnValue > 0f;
                if (isRight) {
                    this.turnValue -= Time.deltaTime * 3;
                    if (this.turnValue <= 0f) {
                        this.turnValue = 0f;
                        isFindWall = false;
                    }
                }
                else {
                    this.turnValue += Time.deltaTime * 3;
                    if (this.turnValue >= 0f) {
                        this.turnValue = 0f;
                        isFindWall = false;
                    }
                }
            }
            else {
                this.turnValue = value;
            }
        }
        else {
            this.turnValue = value;
        }
    }
    
    
    void LateUpdate() {
        if (!isMoving || GameController.instance.isPaused)
            return;

        gameObject.transform.Translate (new Vector3 (0, 0,
            Global.GetUnitySpeed(currentSpeed) * Time.deltaTime));

        // Yaw is 90 degrees, or 270 when backward, plus the steering offset; turnValue 0.5 with
        // turnSpeed 10 and steering 1 gives 95.
        gameObject.transform.rotation = Quaternion.Euler (gameObject.transform.rotation.x,
            turnValue * turnSpeed * steering + (backward ? 270 : 90),
            gameObject.transform.rotation.z);

        // If z minus half the collider's z size is above the first track's left line minus 1.8, z
        // is set to that line minus 1.8 plus half the collider size.
        if (transform.position.z - carCollider.bounds.size.z / 2 > GameController.instance.tracks[0].leftLine.transform.position.z - 1.8f) {
            Vector3 pos = transform.position;
            pos.z = GameController.instance.tracks[0].leftLine.transform.position.z + carCollider.bounds.size.z / 2 - 1.8f;
            transform.position = pos;
        }
            
        // Same limit mirrored against the last track's right line, with the signs reversed.
        if (transform.position.z + carCollider.bounds.size.z / 2 < GameController.instance.tracks[GameController.instance.tracks.Length - 1].rightLine.transform.position.z + 1.8f) {
            Vector3 pos = transform.position;
            pos.z = GameController.instance.tracks[GameController.instance.tracks.Length - 1].rightLine.transform.position.z - carCollider.bounds.size.z / 2 + 1.8f;
            transform.position = pos;
        }

        // Each wheel spins wheelSpeed degrees per second about local x, or about local z when
        // wheelRotate is set.
        foreach(Transform t in wheelObjs) {
            if (!wheelRotate) {
                t.Rotate(wheelSpeed * Time.deltaTime, 0, 0);
            }
            else {
                t.Rotate(0, 0, wheelSpeed * Time.deltaTime);
            }
        }
            
    }
}
