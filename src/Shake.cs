using UnityEngine;

/// <summary>
/// Shakes its object by amount, less by decrease each second, for duration seconds (0: until the
/// amount has died away), then removes itself.
/// </summary>
public class Shake : MonoBehaviour
{
    float amount;
    float decrease;
    float duration;
    Vector3 lastOffset;

    public void StartShake(float amount, float decrease, float duration)
    {
        this.amount = amount;
        this.decrease = decrease;
        this.duration = duration > 0f ? duration : float.MaxValue;
    }

    void LateUpdate()
    {
        transform.position -= lastOffset;
        lastOffset = Vector3.zero;
        if (amount <= 0f || duration <= 0f)
        {
            Destroy(this);
            return;
        }
        lastOffset = Random.insideUnitSphere * amount;
        transform.position += lastOffset;
        amount -= decrease * Time.deltaTime;
        duration -= Time.deltaTime;
    }
}
