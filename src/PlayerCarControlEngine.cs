using System;
using UnityEngine;

/// <summary>
/// The player's engine and gearbox. In gear i the speed runs from minVel to maxVel over timeToMax
/// seconds along the gear's curve, acc_mod times as fast with the acceleration upgrade; braking runs
/// it back, a gear per second times braking_mod, shifting down. At maxVel it shifts up (the speed
/// holds for shiftTime) and raises ShiftAction; the RPM follows the speed within the gear. Nitro,
/// while its tank lasts, accelerates nitro_mod times as fast and lets the top gear run on to
/// maxVel x nitro_vmax_mod; after it the speed falls back to maxVel at the same rate.
/// </summary>
public abstract class PlayerCarControlEngine : CarController, CarIE
{
    public Gear[] gears;

    public float shiftTime = 0.3f;

    public event Action ShiftAction;

    protected float gearTime;
    protected float currRMP;
    protected int gearIndex;
    protected float currentAccelerationTime;
    protected float _AccelerationValue;
    protected bool braking;
    protected bool accelerating;
    protected float acc_mod = 1f;
    protected float braking_mod = 1f;
    protected bool nitroAvailable;
    protected bool nitroRunning;
    protected float nitro_mod = 1f;
    protected float nitro_vmax_mod = 1f;
    protected float nitroTime;
    protected float nitroMaxTime;
    protected float nitro_reg;

    public float SpeedRatio
    {
        get { return currentSpeed / maxSpeed; }
    }

    protected void SpeedCalculation()
    {
        float lastSpeed = currentSpeed;
        Gear gear = gears[gearIndex];
        if (nitroRunning)
        {
            nitroTime -= Time.deltaTime;
            if (nitroTime <= 0f)
            {
                nitroTime = 0f;
                StopNitro();
            }
        }
        float boost = nitroRunning ? nitro_mod : 1f;
        if (gearTime > 0f)
        {
            gearTime -= Time.deltaTime;
        }
        else if (accelerating)
        {
            currentAccelerationTime = Mathf.Min(currentAccelerationTime + Time.deltaTime * acc_mod * boost, gear.timeToMax);
            if (gearIndex == gears.Length - 1 && currentAccelerationTime >= gear.timeToMax)
                currentSpeed = Mathf.MoveTowards(currentSpeed, gear.maxVel * (nitroRunning ? nitro_vmax_mod : 1f),
                    (gear.maxVel - gear.minVel) / gear.timeToMax * acc_mod * boost * Time.deltaTime);
            else
                currentSpeed = GearSpeed(gear);
            if (currentSpeed >= gear.maxVel && gearIndex < gears.Length - 1)
            {
                gearIndex++;
                currentAccelerationTime = 0f;
                gearTime = shiftTime;
                if (ShiftAction != null)
                    ShiftAction();
            }
        }
        else if (braking)
        {
            currentAccelerationTime -= Time.deltaTime * braking_mod * gear.timeToMax;
            if (currentAccelerationTime < 0f && gearIndex > 0)
            {
                gearIndex--;
                gear = gears[gearIndex];
                currentAccelerationTime = gear.timeToMax;
            }
            currentAccelerationTime = Mathf.Max(currentAccelerationTime, 0f);
            currentSpeed = GearSpeed(gear);
        }
        _AccelerationValue = currentSpeed > lastSpeed ? acc_mod : currentSpeed < lastSpeed ? -braking_mod : 0f;
    }

    float GearSpeed(Gear gear)
    {
        return Mathf.Lerp(gear.minVel, gear.maxVel, gear.curve.Evaluate(currentAccelerationTime / gear.timeToMax));
    }

    protected void UpdateRPM()
    {
        Gear gear = gears[gearIndex];
        currRMP = Mathf.Lerp(gear.minRPM, gear.maxRPM, Mathf.InverseLerp(gear.minVel, gear.maxVel, currentSpeed));
    }

    protected void StartBraking()
    {
        braking = true;
    }

    protected void StopBraking()
    {
        braking = false;
    }

    protected void StartAcceleration()
    {
        accelerating = true;
    }

    protected void StopAcceleration()
    {
        accelerating = false;
    }

    public void StartNitro()
    {
        if (nitroAvailable && nitroTime > 0f)
            nitroRunning = true;
    }

    protected void StopNitro()
    {
        nitroRunning = false;
    }

    public void ResetNitro()
    {
        nitroRunning = false;
        nitroTime = nitroMaxTime;
    }

    public abstract string GetName();

    public abstract void InitUI();

    public abstract BoxCollider GetCollider();

    public abstract bool ChangeDirection();

    public abstract float GetDistance();

    public abstract bool IsLocalPlayer();

    public abstract bool CarBlink();

    public GameObject GetGameObject()
    {
        return gameObject;
    }

    public bool GetBackward()
    {
        return backward;
    }

    public float GetCurrentSpeed()
    {
        return currentSpeed;
    }

    /// <summary>
    /// The player's car is never removed, burnt or thrown: those calls reach only the car it hits.
    /// </summary>
    public void RemoveCar(bool afterCrash)
    {
    }

    public void BlackOut()
    {
    }

    public void Jump(float force)
    {
    }
}
