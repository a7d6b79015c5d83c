/*
 * Builds a small race scene in code from the game's own components, then steps it frame by frame
 * through Host while feeding a device tilt that keeps the player in lane 2. Objects that need
 * wiring are created inactive, filled in, then activated, so their Unity Awake and Start see
 * finished fields. The table manager and stage id come first because GameController.Start reads
 * them. Traffic is recycled ahead of the player, and a status line is printed each simulated
 * second until 75 seconds pass or the result window opens.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>The host's part of one race: builds it from the game's classes, tilts the device, runs the frames.</summary>
static class Program
{
    /// <summary>
    /// Number of traffic cars made so far; Traffic uses it to pick each new car's lane.
    /// </summary>
    static int next;

    /// <summary>
    /// Sets the active state before parenting; a null parent leaves the object at the scene root.
    /// </summary>
    static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.SetActive(active);
        if (parent) go.transform.SetParent(parent);
        return go;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Go(name, parent).AddComponent<T>();
    }

    // Lane i: z from 6 - 3i to 3 - 3i; lanes 0 and 1 oncoming.
    static TrafficCar Traffic(float x)
    {
        // The first car takes lane 2; later cars read the table at the already incremented count.
        // The second call reads index 2 (lane 1), the third index 3 (lane 0), the fourth index 4
        // (lane 3).
        int lane = next++ == 0 ? 2 : new[] { 1, 3, 1, 0, 3, 1, 3 }[next % 7];
        GameObject go = Go("Car", null, false);
        go.tag = "TrafficCar";
        go.layer = LayerMask.NameToLayer("TrafficCar");
        // 4.5 - 3·lane is the lane's middle: lane 2 gives -1.5, the player's own z.
        go.transform.position = new Vector3(x, 0, 4.5f - 3 * lane);
        // Lanes 0 and 1 face yaw 270, against the player's 90, matching backward below.
        go.transform.rotation = Quaternion.Euler(0, lane < 2 ? 270 : 90, 0);
        go.AddComponent<BoxCollider>().size = new Vector3(1.8f, 1.4f, 4.2f);
        TrafficCar car = go.AddComponent<TrafficCar>();
        car.maxSpeed = 50;
        car.backward = lane < 2;
        car.wheelObjs = new Transform[0];
        go.SetActive(true);
        return car;
    }

    static void Main()
    {
        Host.Reset();
        // Must come before any GameController starts: its constructor fills CarsData.carsInfo,
        // which GameController.Start reads for the extra-time level.
        new InGameTSVManager();
        // Stage ids are zero-based table rows, so 1 selects the stage table's second data row.
        StageController.s_currentStageID = 1;
        foreach (Type t in new[] { typeof(EngineSoundController), typeof(SoundManager), typeof(GyroControl), typeof(ModeManager), typeof(StageController) })
            Go(t.Name).AddComponent(t);

        GameController gc = Add<GameController>("Game");
        gc.tracks = new Track[4];
        for (int i = 0; i < 4; i++)
        {
            // Lane i runs from z 6 - 3i down to 3 - 3i, so lane 0 spans 6..3 and lane 3 spans
            // -3..-6. TrackAt compares only these z values.
            gc.tracks[i] = new Track { leftLine = Go("Line"), rightLine = Go("Line"), oncoming = i < 2 };
            gc.tracks[i].leftLine.transform.position = new Vector3(0, 0, 6 - 3 * i);
            gc.tracks[i].rightLine.transform.position = new Vector3(0, 0, 3 - 3 * i);
        }

        GameInterface gi = Go("HUD", null, false).AddComponent<GameInterface>();
        Transform h = gi.transform;
        gi.playerList = Add<PlayerList>("List", h);
        gi.playerList.box = Go("Box", h);
        EliminationListItem row = Add<EliminationListItem>("Row", h);
        row.posText = row.nameText = Add<TextMesh>("Text", h);
        gi.playerList.items.Add(row);
        gi.nearMissObjectives = Add<NearMissObjectives>("NearMiss", h);
        gi.hornButton = Add<OneWheelDrivingButton>("Horn", h);
        // CrashFlash.SetAlpha reads a Renderer's material, so the flash needs the MeshRenderer
        // added next.
        gi.whiteScreen = Go("Flash", h, false).AddComponent<CrashFlash>();
        gi.whiteScreen.gameObject.AddComponent<MeshRenderer>();
        gi.brokenGlass = Go("Glass", h, false);
        gi.comboText = Add<TextMesh>("Combo", h);
        gi.timeText = Add<TextMesh>("Time", h);
        gi.floatingText = Go("Float", h, false);
        gi.floatingText.AddComponent<FloatingText>().textMesh = gi.floatingText.AddComponent<TextMesh>();
        gi.resultWindow = Go("Result", h, false).AddComponent<ResultWindow>();
        GameObject rw = Go("Revive", h, false);
        gi.reviveWindow = rw.AddComponent<ReviveWindow>();
        foreach (string f in new[] { "_CounterText", "_HardPrice", "_VideoRevive", "_HardRevive", "_Skip" })
        {
            // If a name matches no private instance field, GetField returns null and SetValue
            // throws. Each matching field gets a new child holding a component of the field's own
            // type.
            var field = typeof(ReviveWindow).GetField(f, BindingFlags.NonPublic | BindingFlags.Instance);
            field.SetValue(gi.reviveWindow, Go(f, rw.transform).AddComponent(field.FieldType));
        }
        gi.gameObject.SetActive(true);

        GameObject p = Go("Player", null, false);
        p.transform.position = new Vector3(0, 0, -1.5f);
        p.transform.rotation = Quaternion.Euler(0, 90, 0);
        var car = p.AddComponent<PlayerCarControl>();
        car.carCollider = p.AddComponent<BoxCollider>();
        car.GetCollider().size = new Vector3(1.8f, 1.4f, 4.2f);
        car.gears = new Gear[4];
        for (int i = 0; i < 4; i++)
            car.gears[i] = new Gear { minVel = 60 + 40 * i, maxVel = 100 + 40 * i, timeToMax = 3 + i, curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)) };
        car.carBody = Go("Body", p.transform);
        car.wheelObjs = new Transform[0];
        gc.playerObj = car;
        p.SetActive(true);

        // Placed 7 units behind and 3 up at the player's z; CarCamera.Start keeps this offset.
        gc.carCamera = Add<Camera>("Camera").gameObject.AddComponent<CarCamera>();
        gc.carCamera.transform.position = new Vector3(-7, 3, -1.5f);
        gc.carCamera.transform.rotation = p.transform.rotation;

        TrafficCar[] traffic = new TrafficCar[8];
        for (int i = 0; i < 8; i++)
            traffic[i] = Traffic(40 + 30 * i);

        string ending = null;
        // Each outer pass is 50 steps of 0.02 s, or one second. The result window is checked only
        // between seconds.
        for (int s = 1; s <= 75 && !gi.resultWindow.gameObject.activeSelf; s++)
        {
            for (int f = 0; f < 50; f++)
            {
                // Tilt toward lane 2's middle.
                Host.Acceleration = new Vector3((car.transform.position.z + 1.5f) * 1.5f, 0, 0);
                // The tilt is 1.5 times the distance from z = -1.5. At z = -1.0 it is 0.75;
                // GyroControl clamps it to 1 from about 0.67 off centre.
                Host.Step(0.02f);
                float x = car.transform.position.x;
                for (int i = 0; i < 8; i++)
                    if (!traffic[i] || traffic[i].transform.position.x < x - 20)
                    {
                        if (traffic[i]) UnityEngine.Object.Destroy(traffic[i].gameObject);
                        traffic[i] = Traffic(x + 220);
                    }
                if (gc.gameOver && ending == null)
                    ending = gc.gameTime <= 0 ? "time ran out" : "last life lost";
            }
            Console.WriteLine("{0,2} s {1,4:0} km/h  gear {2}  {3,5:0} m  score {4,4}  combo {5,2}  lives {6}", s, car.currentSpeed,
                Array.FindIndex(car.gears, g => car.currentSpeed <= g.maxVel) + 1, gc.distanceTravelled, gc.score, car.overTakedCurrent, PlayerCarControl.LifeAmount);
        }
        Console.WriteLine("Race over: {0}; revive skipped; result open: {1}; {2} near misses, {3} crash(es).",
            ending, gi.resultWindow.isActiveAndEnabled, car.overTaked, gc.crashes);
    }
}
