using UnityEngine;

/// <summary>
/// The white flash over the screen on a crash: shown for duration seconds, fading out over the last
/// fade seconds.
/// </summary>
public class CrashFlash : MonoBehaviour
{
    float time;
    float fade;

    public void Show(float duration, float fade)
    {
        time = duration;
        this.fade = fade;
        gameObject.SetActive(true);
        SetAlpha(1f);
    }

    void Update()
    {
        time -= Time.deltaTime;
        if (time <= 0f)
            gameObject.SetActive(false);
        else if (time < fade)
            SetAlpha(time / fade);
    }

    void SetAlpha(float alpha)
    {
        Material material = GetComponent<Renderer>().material;
        Color color = material.color;
        color.a = alpha;
        material.color = color;
    }
}
