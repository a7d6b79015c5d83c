/*
 * While enabled and special offers exist, plays an attention animation every 4 seconds after a
 * 5-second wait. The container bobs along one sine cycle over half a second, then rocks about z
 * for one second. Start stores the rest position that Move bobs around.
 */
using UnityEngine;
using System.Collections;

public class OfferBox : MonoBehaviour
{
	[SerializeField] GameObject _Container;

	Vector3 _StartPos;

	void Start()
	{
		// Start runs after the first OnEnable, so the rest position is set well before the first
		// Shake fires at 5 seconds.
		_StartPos = _Container.transform.localPosition;
	}

	void OnEnable()
	{ 
		if(!ShopControllerNew.SpecialOffersAvailable())
		{
			_Container.SetActive(false);
			return;
		}

		_Container.SetActive(true);
		InvokeRepeating("Shake", 5f, 4f);
	}

	void OnDisable()
	{
		CancelInvoke("Shake");
	}

	public void Shake()
	{
		if (gameObject.activeSelf)
		{	
			StartCoroutine(MoveAndShake());
		}
	}

	IEnumerator MoveAndShake()
	{
		// Waiting for Move finishes the bob before the rocking begins.
		yield return StartCoroutine(Move(_Container.transform, 5f, .5f)); // move pos
		StartCoroutine(Shaking(_Container.transform, 3f, 1f));
	}

	IEnumerator Move(Transform trans, float delta, float time = 1f) 
	{
		Vector3 currPos = _StartPos;
		
		float step = 0;
		while(step < Mathf.PI*2) 
		{
			// With time 0.5, step grows by 4π per second, so one full cycle takes about 0.5 s. The
			// loop stops just past 2π, leaving y within one frame's step of the rest height.
			step += Mathf.PI*2 / time * Time.deltaTime;
			currPos.y = _StartPos.y + Mathf.Sin(step) * delta;
			trans.localPosition = currPos;
			yield return null;
		}
	}

	IEnumerator Shaking(Transform trans, float angle = 3, float time = 1f) 
	{
		Quaternion currentRotation = trans.localRotation;
		Vector3 currentAng = currentRotation.eulerAngles;
		float step = 0;
		while(step < Mathf.PI*2) 
		{
			step += Mathf.PI*2 / time * Time.deltaTime;
			// z swings between -3 and +3 degrees and is set outright rather than added, so x and y
			// of the starting rotation are kept.
			currentAng.z = Mathf.Sin(step) * angle;
			currentRotation.eulerAngles= currentAng;
			trans.localRotation = currentRotation;
			yield return null;
		}
	}
}
