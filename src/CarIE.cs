using UnityEngine;

/// <summary>
/// A car on the road that the player can pass or hit: the player's own car, traffic and AI racers.
/// </summary>
public interface CarIE
{
    BoxCollider GetCollider();

    GameObject GetGameObject();

    string GetName();

    bool GetBackward();

    float GetCurrentSpeed();

    float GetDistance();

    bool CarBlink();

    void RemoveCar(bool afterCrash);

    void BlackOut();

    void Jump(float force);
}
