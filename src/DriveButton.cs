using UnityEngine;

/// <summary>
/// A steer or pedal button of the race (options "Buttons" and "Manual"): while held it steers toward turn
/// (-1 left, 1 right) or, with turn 0, holds the brake or the throttle; released, it lets go and the
/// steering eases back to straight.
/// </summary>
public class DriveButton : Touchable
{
    public float turn;
    public bool brake;
    private bool _Held;

    private void Update()
    {
        if (_Held && turn != 0f)
        {
            GameController.instance.playerObj.SetTurnValue(turn);
        }
    }

    public override void OnTouchDown(Vector2 touchPos)
    {
        Hold(true);
    }

    public override void OnTouchUp()
    {
        Hold(false);
    }

    private void Hold(bool on)
    {
        _Held = on;
        PlayerCarControl car = GameController.instance.playerObj;
        if (turn != 0f)
        {
            car.turnToZero = !on;
        }
        else if (brake)
        {
            car.isBrakesOn = on;
        }
        else
        {
            car.isThrottleOn = on;
        }
    }
}
