/*
 * Replays a recorded opponent run as a ghost on the stage progress display. SimulateRace reads the
 * opponent's race time, end time and crash seconds, and the Race coroutine then advances a share
 * of progress on each fixed step, holding during crashes and stopping at the end time. FixedUpdate
 * moves the player's mark, scales a bar by the gap between the two marks, centres the distance
 * label and colours it by Multiplayer.Distance. Ghost parts start hidden until ShowMultiplayer
 * runs.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using UnityEngine.UI;

public class StageDistanceMultiplayer : StageDistance
{
	[SerializeField]
	GameObject bar;
	[SerializeField]
	GameObject DeathLine;

	[SerializeField]
	private Transform moto1;

	[SerializeField]
	private Transform moto2;
	[SerializeField]
	public StageDistance local;
	[SerializeField]
	GameObject DistanceProgresbar;
	[SerializeField]
	TextMesh nameTextMesh;
	[SerializeField]
	TextMesh distance;
	[SerializeField]
	SpriteRenderer ProgressColor;
	TextMesh timeText;
	float raceTime;
	int endRace;
	List<int> crash;

	/// <summary>
	/// Seconds the ghost is held per crash; it is also deducted once per crash from the replay
	/// length.
	/// </summary>
	private float crashTime = 3.26f;


	public float percentageOneframe;
	public float percentage;
	private void Awake ()
	{
		// Registers only in story mode, or in a daily race with dailyUpdate on.
		if (Global.isStoryMode || ((Global.playModeType == Global.PlayModeType.daily_race) && KIllSwitch.dailyUpdate))
			StageController.RegisterDistanceMultiplayerController(this);
		HideMultiplayer();

	}

	private void FixedUpdate ()
	{
		// Returns only when there is no opponent, it is not story mode and dailyUpdate is off;
		// story mode continues even with no opponent.
		if (Multiplayer.online == null && !Global.isStoryMode && !KIllSwitch.dailyUpdate)
			return;

		if ((Global.playModeType == Global.PlayModeType.daily_race && !KIllSwitch.dailyUpdate))
			return;

		// The nested ifs return only when all four coordinates are NaN.
		if (float.IsNaN(moto1.transform.position.x))
			if (float.IsNaN(moto2.transform.position.x))
				if (float.IsNaN(distance.transform.position.y))
					if (float.IsNaN(distance.transform.position.z))
						return;

		// The player's mark shows the share of the stage's near-miss goal done, as the ghost's
		// shows its share of the recorded run.
		if (Multiplayer.online != null)
			local.SetProgress (ModeManager.Instance.objectivesController.NearMissShare ());

		ScaleProgressbar ();

		// Places the label halfway between the two marks on x, keeping its own y and z.
		distance.transform.position = new Vector3 (Vector3.Lerp (moto1.transform.position, moto2.transform.position, 0.5f).x, distance.transform.position.y, distance.transform.position.z);

		// A distance of exactly zero also shows red.
		if (Multiplayer.Distance > 0)
			ProgressColor.color = Color.green;
		else
			ProgressColor.color = Color.red;		
	}

	public void HideMultiplayer ()
	{
		moto2.gameObject.SetActive (false);
		avatar.gameObject.SetActive (false);
		nameTextMesh.gameObject.SetActive (false);
		distance.gameObject.SetActive (false);
		bar.SetActive (false);

	}

	public void ShowMultiplayer ()
	{
		if (Multiplayer.online == null)
			return;

		moto2.gameObject.SetActive (true);
		avatar.gameObject.SetActive (true);
		nameTextMesh.gameObject.SetActive (true);
		distance.gameObject.SetActive (true);
		bar.SetActive (true);
		avatar.sprite = Multiplayer.online.getAvatar ();
		nameTextMesh.text = Multiplayer.online.getName ();
		distance.text = "0 m";
	}

	public void SimulateRace (MultiplayerUser player)
	{
		if (Multiplayer.online == null && !Global.isStoryMode && !KIllSwitch.dailyUpdate)
			return;

		if ((Global.playModeType == Global.PlayModeType.daily_race && !KIllSwitch.dailyUpdate))
			return;
		DistanceProgresbar.SetActive (true);

		// The time is truncated before the crash time is subtracted: 45.8 seconds with two crashes
		// gives 45 - 6.52 = 38.48.
		raceTime = (int)player.raceTime.Value - (player.crash != null ? player.crash.Length * crashTime : 0);
		endRace = player.endRace.Value;
		// Copied into a list so CrashTime can remove matched seconds without touching the player's
		// array.
		crash = player.crash != null ? player.crash.ToList<int> () : new List<int> ();

		// With a 0.02 fixed step and 38.48 seconds this is about 0.00052, so roughly 1924 steps
		// reach 1.
		percentageOneframe = Time.fixedDeltaTime / raceTime;

		StartCoroutine ("Race");
	}

	/// <summary>
	/// Each listed second fires once because it is removed on a match; a second listed twice fires
	/// twice.
	/// </summary>
	public bool CrashTime (int time)
	{
		if (crash.Count == 0)
			return false;

		if (crash.IndexOf (time) == -1)
			return false;

		crash.Remove (time);
		return true;
	}

	private void OnEnable ()
	{
		if (Multiplayer.online == null)
			return;

		avatar.sprite = Multiplayer.online.getAvatar ();
		nameTextMesh.text = Multiplayer.online.getName ();
		distance.text = "0 m";
	}

	private void OnDisable ()
	{

	}

	public void RegisterMultiplayerLine (StageDistanceMultiplayerLine line)
	{

	}

	public void UnregisterMultiplayerLine ()
	{

	}

	IEnumerator Race ()
	{
		float t = 0;
		percentage = 0;

		// The loop ends when t passes raceTime, progress reaches 1, or the end time is hit.
		// Progress is then forced to 1 in every case, including after a death.
		while (t <= raceTime)
		{
			if (percentage >= 1)
				break;

			// While paused, it waits a frame without advancing t.
			if (Multiplayer.pause || Multiplayer.tutorialOn)
				yield return null;
			else
			{
				// A nonzero endRace is the second at which the ghost stops for good: with 20, the
				// death line appears once t reaches 20.
				if (t >= endRace && endRace != 0)
				{
					DeathLine.SetActive (true);
					StageDistanceMultiplayerLine.Instance.Death ();
					Multiplayer.online.stop = true;
					DeathLine.SetActive (true);
					distance.gameObject.SetActive (false);
					moto2.GetComponent<SpriteRenderer> ().color = Color.white;
					break;
				}

				t += Time.fixedDeltaTime;
				// t is truncated to whole seconds, so t = 12.02 checks second 12.
				if (CrashTime ((int)t))
				{
					Crash ();
					StageDistanceMultiplayerLine.Instance.Crash ();
					Multiplayer.online.stop = true;

					// The ghost holds for crashTime scaled seconds. Progress does not advance on
					// this step, while t advances only one fixed step.
					yield return new WaitForSeconds (crashTime);
				}
				else
				{
					// Progress grows only on steps without a crash.
					percentage += percentageOneframe;
					SetProgress (percentage);
					Multiplayer.online.stop = false;
				}

				ScaleProgressbar ();

				yield return new WaitForFixedUpdate ();
			}
		}
		percentage = 1;
	}

	void ScaleProgressbar ()
	{
		if (StageDistanceMultiplayerLine.Instance != null && Multiplayer.online != null && Multiplayer.online.isMultiplayerReady ())
		{
			// The nested ifs return only when both x positions are NaN.
			if (float.IsNaN(moto2.parent.transform.position.x))
			{
				if (float.IsNaN(moto1.transform.position.x))
				{
					return;
				}
			}

			// The bar's x scale is the horizontal gap from the player's mark to the ghost's
			// parent, divided by a fixed scale.
			float localDistance = (moto2.parent.transform.position - moto1.transform.position).x / 452.5999f;
			DistanceProgresbar.transform.localScale = new Vector3 (localDistance, DistanceProgresbar.transform.localScale.y, DistanceProgresbar.transform.localScale.z);

			if (StageDistanceMultiplayerLine.Instance != null)
			{
				// Negated, so a ghost ahead gives a negative distance: a ratio of 0.1 with
				// maxDistance 500 gives -50 m.
				Multiplayer.Distance = (localDistance) * StageDistanceMultiplayerLine.Instance.maxDistance * -1f;
				distance.text = Multiplayer.Distance.ToString ("0") + "m";
			}
		}
	}
}
