using UnityEngine;

/// <summary>
/// A racer's progress bar: the avatar moves along the bar and greys out for a moment on a crash.
/// </summary>
public class StageDistance : MonoBehaviour
{
    public SpriteRenderer avatar;

    public float barLength = 1f;

    public void SetProgress(float value)
    {
        Vector3 position = avatar.transform.localPosition;
        position.x = Mathf.Clamp01(value) * barLength;
        avatar.transform.localPosition = position;
    }

    public void Crash()
    {
        avatar.color = Color.gray;
        Invoke("Recover", 1f);
    }

    private void Recover()
    {
        avatar.color = Color.white;
    }
}
