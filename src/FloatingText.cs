/*
 * Floats an object upward each unpaused frame, hides its renderers while the game is paused, fades
 * them out over the second half of its lifetime and then destroys it. SetColor only takes effect
 * if called before Start, which applies the color.
 */
using UnityEngine;

public class FloatingText : MonoBehaviour
{

    public float speed;
    public float timeLife;
    public TextMesh textMesh;

    float time = 0;

    Renderer[] renderers;

    Color _Color = Color.white;

    // Use this for initialization
    void Start()
    {
        time = timeLife;
        renderers = GetComponentsInChildren<Renderer>();
        foreach (var r in renderers)
        {
            r.material.color = _Color;
        }
    }

    public void SetColor(Color color)
    {
        _Color = color;
    }

    // Update is called once per frame
    void Update()
    {
        bool paused = GameController.instance.isPaused;
        foreach (var r in renderers)
            r.enabled = !paused;
        if (paused)
            return;

        transform.position = new Vector3(transform.position.x, transform.position.y + speed * Time.deltaTime, transform.position.z);

        time -= Time.deltaTime;

        if (time <= 0)
            Destroy(gameObject);

        if (time <= timeLife / 2)
        {
            for (int i = 0; i < renderers.Length; i++)
            {
                Color c = renderers[i].material.color;
                // Alpha falls linearly from 1 at half life to 0 at the end; with timeLife 2 and
                // time 0.5, alpha is 0.5.
                c.a = time / timeLife*2;
                renderers[i].material.color = c;
            }
        }
    }


}
