/*
 * While enabled, punches the object's scale with iTween every _Interval seconds, starting after
 * _Delay. Disabling cancels the repeating call, so re-enabling starts a fresh schedule.
 */
using UnityEngine;

public class HeartBit : MonoBehaviour
{
	[SerializeField] Vector3 _ScaleMod = new Vector3(.1f, .1f, .0f);
	[SerializeField] float _Delay = 1f;
	[SerializeField] float _Time = 1f;
	[SerializeField] float _Interval = 5f;

	void OnEnable()
	{
		InvokeRepeating("Beat", _Delay, _Interval);
	}

	void Beat()
	{
		iTween.PunchScale(gameObject, _ScaleMod, _Time);
	}
	
	void OnDisable()
	{
		CancelInvoke("Beat");
	}
}
