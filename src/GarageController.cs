using UnityEngine;

/// <summary>Garage screen; the selected car is static so the race reads it.</summary>
public class GarageController : MonoBehaviour
{
    public static int selectedCarIndex;

    public static CarInfo CurrentCarInfo
    {
        get { return CarsData.carsInfo[selectedCarIndex]; }
    }
}
