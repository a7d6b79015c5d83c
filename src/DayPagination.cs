using UnityEngine;

/// <summary>
/// Holds references for one day marker; the check icon sizes are stored for use elsewhere.
/// </summary>
public class DayPagination : MonoBehaviour
{
	public GameObject checkIcon;
	public float checkIconDefaultSize;
	public float checkIconBigSize;

	public GameObject defaultButton;
	public GameObject greenButton;
	public GameObject yellowButton;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
