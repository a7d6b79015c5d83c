/*
 * Swaps the four garage wheels for a chosen model. For each slot it records the old wheel's
 * parent, local placement, scale and rendered size, then destroys it. It loads and instantiates
 * the matching prefab from Resources and copies that placement over. Last, it rescales y and z so
 * the new wheel's rendered width matches the old one.
 */
using UnityEngine;

public class GarageCar : MonoBehaviour
{
    public Renderer renderer;
    public GameObject[] tears;
    public bool special;

    /// <summary>
    /// Expects at least four wheels in the order left, right, back left, back right, each with a
    /// Renderer; all four end up on tears[0]'s layer.
    /// </summary>
    public void ChangeTear(int tearIndex)
    {
        Transform oldWheel = tears[0].transform;

        int layer = tears[0].layer;

        Vector3 size = tears[0].GetComponent<Renderer>().bounds.size;
        // Destroy takes effect at the end of the frame, so oldWheel's transform can still be read
        // below.
        Destroy(tears[0]);

        // tearIndex is zero-based: index 2 loads Garage/Wheel_3_L, and the other slots use _R, _BL
        // and _BR.
        string path = "Garage/Wheel_";
        path += (tearIndex + 1).ToString();
        path += "_L";

        tears[0] = Instantiate(Resources.Load<GameObject>(path));

        tears[0].transform.parent = oldWheel.parent;
        tears[0].transform.localPosition = oldWheel.localPosition;
        tears[0].transform.localEulerAngles = oldWheel.localEulerAngles;
        tears[0].transform.localScale = oldWheel.localScale;
        tears[0].layer = layer;

        Vector3 newScale = tears[0].transform.localScale;
        // Old width over new along world x; an old width of 0.4 and a new one of 0.5 give 0.8,
        // shrinking y and z by that factor while x keeps the copied scale.
        float widthRatio = (size.x / tears[0].GetComponent<Renderer>().bounds.size.x);
        newScale.z *= widthRatio;
        newScale.y *= widthRatio;
        tears[0].transform.localScale = newScale;

        // Same steps for the right wheel, reusing tears[0]'s layer.
        oldWheel = tears[1].transform;

        size = tears[1].GetComponent<Renderer>().bounds.size;
        Destroy(tears[1]);

        path = "Garage/Wheel_";
        path += (tearIndex + 1).ToString();
        path += "_R";

        tears[1] = Instantiate(Resources.Load<GameObject>(path));

        tears[1].transform.parent = oldWheel.parent;
        tears[1].transform.localPosition = oldWheel.localPosition;
        tears[1].transform.localEulerAngles = oldWheel.localEulerAngles;
        tears[1].transform.localScale = oldWheel.localScale;
        tears[1].layer = layer;

        newScale = tears[1].transform.localScale;
        widthRatio = (size.x / tears[1].GetComponent<Renderer>().bounds.size.x);
        newScale.z *= widthRatio;
        newScale.y *= widthRatio;
        tears[1].transform.localScale = newScale;

        oldWheel = tears[2].transform;

        size = tears[2].GetComponent<Renderer>().bounds.size;
        Destroy(tears[2]);

        path = "Garage/Wheel_";
        path += (tearIndex + 1).ToString();
        path += "_BL";

        tears[2] = Instantiate(Resources.Load<GameObject>(path));

        tears[2].transform.parent = oldWheel.parent;
        tears[2].transform.localPosition = oldWheel.localPosition;
        tears[2].transform.localEulerAngles = oldWheel.localEulerAngles;
        tears[2].transform.localScale = oldWheel.localScale;
        tears[2].layer = layer;

        newScale = tears[2].transform.localScale;
        widthRatio = (size.x / tears[2].GetComponent<Renderer>().bounds.size.x);
        newScale.z *= widthRatio;
        newScale.y *= widthRatio;
        tears[2].transform.localScale = newScale;

        oldWheel = tears[3].transform;

        size = tears[3].GetComponent<Renderer>().bounds.size;
        Destroy(tears[3]);

        path = "Garage/Wheel_";
        path += (tearIndex + 1).ToString();
        path += "_BR";

        tears[3] = Instantiate(Resources.Load<GameObject>(path));

        tears[3].transform.parent = oldWheel.parent;
        tears[3].transform.localPosition = oldWheel.localPosition;
        tears[3].transform.localEulerAngles = oldWheel.localEulerAngles;
        tears[3].transform.localScale = oldWheel.localScale;
        tears[3].layer = layer;

        newScale = tears[3].transform.localScale;
        widthRatio = (size.x / tears[3].GetComponent<Renderer>().bounds.size.x);
        newScale.z *= widthRatio;
        newScale.y *= widthRatio;
        tears[3].transform.localScale = newScale;
    }
}
