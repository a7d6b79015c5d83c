/*
 * Each frame copies this object's world x onto posToChange, keeping its y and z.
 */
using UnityEngine;

public class SetXPos : MonoBehaviour
{
    [SerializeField]
    Transform posToChange;
    private void Update()
    {
        Vector3 pos = posToChange.position;
        pos.x = transform.position.x;
        posToChange.position = pos;
    }
}
