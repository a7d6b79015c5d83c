using UnityEngine;

/// <summary>
/// The wheelie button: while it is held the player rides on one wheel. The distance and near misses
/// on one wheel are counted; their score is banked and shown at once when the wheelie ends.
/// </summary>
public class OneWheelDrivingButton : GameButton
{
    public static bool IsOnOneWheel;
    public static float s_DistanceTravelled;
    public static int s_NearMisses;
    public static int s_NearMissScore;
    public static float s_TurnMod = 0.5f;

    void Start()
    {
        IsOnOneWheel = false;
        s_DistanceTravelled = 0f;
        s_NearMisses = 0;
        s_NearMissScore = 0;
    }

    void Update()
    {
        PlayerCarControl car = GameController.instance.playerObj;
        if (IsOnOneWheel && car.isMoving && !GameController.instance.isPaused)
            s_DistanceTravelled += Global.GetUnitySpeed(car.currentSpeed) * Time.deltaTime;
    }

    public override void OnTouchDown(Vector2 touchPos)
    {
        IsOnOneWheel = true;
    }

    public override void OnTouchUp()
    {
        Deactivate();
    }

    public void Deactivate()
    {
        if (!IsOnOneWheel)
            return;
        IsOnOneWheel = false;
        if (s_NearMissScore > 0)
        {
            GameController game = GameController.instance;
            Vector3 viewportPos = game.carCamera.GetComponent<Camera>().WorldToViewportPoint(game.playerObj.transform.position);
            GameInterface.instance.ShowFloatingText(viewportPos, s_NearMissScore, true);
            s_NearMissScore = 0;
        }
    }
}
