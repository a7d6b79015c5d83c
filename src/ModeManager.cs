/*
 * Awake makes this the shared Instance and adds objectives, multiplayer and VIP controllers to its
 * own GameObject, each reachable through its field.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>The race's mode controllers (story objectives, multiplayer, VIP) and its racers.</summary>
public class ModeManager : MonoBehaviour
{
    public static ModeManager Instance;

    public ObjectivesController objectivesController;
    public MultiplayerController multiplayerController;
    public VipModeController vipModeController;
    /// <summary>
    /// List.Add keeps duplicates, so a car added twice is listed twice.
    /// </summary>
    public List<CarIE> cars = new List<CarIE>();

    void Awake()
    {
        Instance = this;
        objectivesController = gameObject.AddComponent<ObjectivesController>();
        multiplayerController = gameObject.AddComponent<MultiplayerController>();
        vipModeController = gameObject.AddComponent<VipModeController>();
    }

    public void AddCarToList(CarIE car)
    {
        cars.Add(car);
    }
}
