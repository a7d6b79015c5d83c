/*
 * On every enable, shows story progress as the stored count over the stage total, e.g. "3/20".
 * Before any race has been played, it shows the hand and locks every mode button.
 */
using UnityEngine;

public class ModeController : MonoBehaviour
{
    public TextMesh storyProgress;

    [SerializeField]
    private Collider[] _Buttons;

    [SerializeField]
    private GameObject _Hand;

    private void OnEnable()
    {
        storyProgress.text = $"{PlayerPrefs.GetInt("storyProgress", 0)}/{InGameTSVManager.instance.StagesCount}";
    }

    private void Start()
    {
        if (Global.RacesPlayed == 0)
        {
            Vector3 localPosition = Vector3.zero;
            _Hand.SetActive(true);
            for (int i = 0; i < _Buttons.Length; i++)
            {
                localPosition = _Buttons[i].transform.parent.localPosition;
                // The parent moves to z = 100 and the collider is disabled, so raycast taps miss
                // the button.
                localPosition.z = 100f;
                _Buttons[i].transform.parent.localPosition = localPosition;
                _Buttons[i].enabled = false;
            }
        }
    }
}
