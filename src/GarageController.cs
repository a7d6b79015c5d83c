using UnityEngine;

/// <summary>Garage screen; the selected car is static so the race reads it.</summary>
public class GarageController : MonoBehaviour
{
    public static int selectedCarIndex
    {
        get { return PlayerCarControl.carID; }
        set { PlayerCarControl.carID = value; }
    }

    public static CarInfo CurrentCarInfo
    {
        get { return CarsData.carsInfo[selectedCarIndex]; }
    }
}
