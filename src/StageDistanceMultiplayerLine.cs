/*
 * Marker for the opponent on the stage. Each LateUpdate eases it toward the player's x minus
 * Multiplayer.Distance, shows that distance and scrolls two line textures. A pin coroutine moves a
 * pin to new z targets from PinSettings, but only while the marker is moving. Crash shakes a crash
 * object for 3.5 seconds and Death shows a death object. Instance points to it while it is
 * enabled.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class StageDistanceMultiplayerLine : MonoBehaviour
{
	public static StageDistanceMultiplayerLine Instance;
	public GameObject pin;

	public TextMesh distance;
	public TextMesh playerName;
	public SpriteRenderer avatar;
	public GameObject death;
	public GameObject crash;
	Vector3 lastPos = Vector3.zero;
	Vector3 velocity = Vector3.zero;
	public float maxDistance;

	private Vector3 startPos;

	Vector3 newPos;
	bool moving;
	float offset;
	public MeshRenderer l1;
	public MeshRenderer l2;
	/// <summary>
	/// Subtracted on each LateUpdate, so the scroll speed depends on the frame rate.
	/// </summary>
	float offsetUp = 0.04f;

	public void Crash ()
	{
		StartCoroutine ("CrashIE");
	}

	public void Death ()
	{
		death.SetActive (true);
	}

	IEnumerator CrashIE ()
	{
		float amount = 5f;
		float time = 3.5f;
		float t = 0;
		crash.SetActive (true);
		while (t <= time)
		{
			// Tilts the object on z by a random angle within about ±5 degrees each frame, around a
			// fixed 90-degree y rotation.
			crash.transform.localRotation = Quaternion.Euler (new Vector3 (0f, 90f, UnityEngine.Random.insideUnitSphere.x * amount));
			t += Time.deltaTime;
			yield return null;
		}
		crash.SetActive (false);
		// Afterwards the crash object is moved to the line's own start position.
		crash.transform.position = startPos;
	}

	void Update ()
	{
		if (Input.GetKeyDown ("c"))
		{
			// Pressing the C key triggers the crash shake.
			Crash ();
		}
	}

	void Start ()
	{
		if (Multiplayer.online == null || (!Global.isStoryMode && !KIllSwitch.dailyUpdate) || Global.playModeType == Global.PlayModeType.daily_race && !KIllSwitch.dailyUpdate || !KIllSwitch.multiplayerAvailable())
		{
			// Only the component is destroyed, not the GameObject; its OnDisable runs and clears
			// Instance.
			Destroy (this);
			return;
		}
			
		startPos = this.gameObject.transform.position;
		pin.transform.localPosition = new Vector3 (0, 0, Multiplayer.PinSettings.leftEdge);
		StartCoroutine ("PinaMove");
	}

	private void OnEnable ()
	{
		Instance = this;

		// && binds tighter than ||, so this returns when there is no opponent, or when dailyUpdate
		// is off outside plain story mode.
		if (Multiplayer.online == null || (!Global.isStoryMode || (Global.playModeType == Global.PlayModeType.daily_race)) && !KIllSwitch.dailyUpdate)
			return;

		avatar.sprite = Multiplayer.online.getAvatar ();
		playerName.text = Multiplayer.online.getName ();
	}

	private void OnDisable ()
	{
		Instance = null;
	}

	public void SetMaxDistance (float max)
	{
		maxDistance = max;
	}

	public void SetProgress (float value)
	{
		// Unclamped, so a value above 1 overshoots. For example, 0.5 with maxDistance 200 targets
		// startPos plus 100 on x.
		newPos = Vector3.LerpUnclamped (startPos, startPos + new Vector3 (maxDistance, 0, 0), value);
	}

	public void setLocalProgress (float p)
	{
		Multiplayer.local.progress = p;
	}

	public void setOnlineProgress (float p)
	{
		if (Multiplayer.tutorialOn)
			return;
		
		Multiplayer.online.progress = p;
	}

	public void SetDistanceFromPlayer ()
	{

	}

	public void setTime (float time)
	{

	}

	void LateUpdate ()
	{	
		if (GameController.instance.isPaused || Multiplayer.pause)
			if (!Multiplayer.multiplayerAsynchronous)
			{
				// Clearing moving here also holds the pin coroutine while paused.
				moving = false;
				return;
			}

		if (float.IsNaN(Multiplayer.Distance))
			return;

		if (float.IsNaN(maxDistance))
			return;
		
		// A player at x 300 with a Distance of -50 gives 350, putting the marker ahead.
		var pos = GameController.instance.playerObj.transform.position.x - Multiplayer.Distance;

		if (float.IsNaN(pos))
			return;
		
		newPos = new Vector3 (pos, 0, 0);

		if (float.IsNaN(newPos.x) || float.IsNaN(newPos.y) || float.IsNaN(newPos.z))
			return;
		
		// The target's y and z are 0, so the marker is eased toward that height as well, with
		// about a 0.1 second smoothing time.
		transform.position = Vector3.SmoothDamp (transform.position, newPos, ref velocity, 0.1f);
		// moving is true only on frames where the marker actually changed position.
		moving = transform.position != lastPos;
		lastPos = transform.position;

		distance.text = Multiplayer.Distance.ToString ("0") + "m";

		offset -= offsetUp;
		l1.materials [0].SetTextureOffset ("_MainTex", new Vector2 (offset, 0));
		l2.materials [0].SetTextureOffset ("_MainTex", new Vector2 (offset, 0));
	}

	IEnumerator PinaMove ()
	{		
		// A new target and speed are drawn on each cycle; this local shadows the newPos field.
		Vector3 newPos = new Vector3 (pin.transform.localPosition.x, pin.transform.localPosition.y, Multiplayer.PinSettings.getNewZ ());
		float speed = Multiplayer.PinSettings.getSpeed ();

		yield return new WaitForSeconds (Multiplayer.PinSettings.getTime ());

		// Exact equality works because MoveTowards lands on the target once it is within one step.
		while (pin.transform.localPosition.z != newPos.z)
		{
			// Reads as (paused and not asynchronous) or not moving; either way the pin waits a
			// frame.
			if ((GameController.instance.isPaused || Multiplayer.pause) && !Multiplayer.multiplayerAsynchronous || !moving)
				yield return null;
			else 
			{
				pin.transform.localPosition = Vector3.MoveTowards (pin.transform.localPosition, newPos, speed * Time.deltaTime); 
				
				yield return null;
			}
		}

		// Restarts itself, so the pin keeps cycling for as long as the component exists.
		StartCoroutine ("PinaMove");
	}
}
