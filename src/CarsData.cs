using UnityEngine;

/// <summary>The car catalogue: each car's upgrade state (carsInfo, filled from the cars table) and its definition.</summary>
public class CarsData : MonoBehaviour
{
    public static CarsData instance;
    public static CarInfo[] carsInfo;
    public CarDefinition[] cars;

    void Awake()
    {
        instance = this;
        cars = InGameTSVManager.instance.GetCarDefinitions();
    }
}
