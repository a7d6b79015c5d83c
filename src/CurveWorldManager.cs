using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using VacuumShaders.CurvedWorld;

public class CurveWorldManager : MonoBehaviour
{
	CurvedWorld_Controller _CurvedWorldController = null;					// Please drag (bend) Prefab from prefabs folder to world.
	Vector3 _BendingVector = Vector3.zero;                  // Vector that controls how the bending applies to the world

	static CurveWorldManager _Instance = null;

	float left_chance;
	float right_chance;
	float straight_chance;

	float up_chance;
	float down_chance;
	float flat_chance;

	float higher_flat_chance;

	float module_change_chance;

	float init_time_min;
	float init_time_max;

	float min_up_angle;
	float max_up_angle;

	float min_down_angle;
	float max_down_angle;

	float min_right_angle;
	float max_right_angle;

	float min_left_angle;
	float max_left_angle;

	float min_time_next;
	float max_time_next;

	float _CurveSpeedFactor;
	
	enum BendType { RightLeft, UpDown}


	public Vector3 CurrentBend { get { return _CurvedWorldController.GetBend();} }
	public static CurveWorldManager Instance { get { return _Instance; } }

	/// <summary>
	/// Only the first instance registers itself and survives scene loads; later copies leave the
	/// singleton unchanged and are destroyed.
	/// </summary>
	void Awake()
	{
		if (_Instance == null)
		{
			_Instance = this;
			_CurvedWorldController = GetComponent <CurvedWorld_Controller> ();
			DontDestroyOnLoad(gameObject);

		}
		else
		{
			Destroy(gameObject);
		}
	}


	void Start()
	{
		_CurvedWorldController.enabled = false;
		SceneManager.sceneLoaded += OnLoadCallback;
	}

	void OnDestroy()
	{
		SceneManager.sceneLoaded -= OnLoadCallback;
	}

	/// <summary>
	/// Every scene load stops any running bend and flattens the world until StartCurving is called
	/// again.
	/// </summary>
	void OnLoadCallback(Scene scene, LoadSceneMode sceneMode)
	{
		StopAllCoroutines();
		Instance.ResetBend();
		_CurvedWorldController.enabled = false;
	}

	void SetValues( int ID ){

		left_chance = InGameTSVManager.instance.WorldLeftChance( ID );
		right_chance = InGameTSVManager.instance.WorldRightChance( ID );
		straight_chance = InGameTSVManager.instance.WorldStraightChance( ID );

		up_chance = InGameTSVManager.instance.WorldUpChance( ID );
		down_chance = InGameTSVManager.instance.WorldDownChance( ID );
		flat_chance = InGameTSVManager.instance.WorldFlatChance( ID );

		init_time_min = InGameTSVManager.instance.WorldInitTimeRange( ID , 0 );
		init_time_max = InGameTSVManager.instance.WorldInitTimeRange( ID , 1 );

		min_up_angle = InGameTSVManager.instance.WorldUpAngleRange( ID , 0 );
		max_up_angle = InGameTSVManager.instance.WorldUpAngleRange( ID , 1 );

		min_down_angle = InGameTSVManager.instance.WorldDownAngleRange( ID , 0 );
		max_down_angle = InGameTSVManager.instance.WorldDownAngleRange( ID , 1 );

		min_right_angle = InGameTSVManager.instance.WorldRightAngleRange( ID , 0 );
		max_right_angle = InGameTSVManager.instance.WorldRightAngleRange( ID , 1 );

		min_left_angle = InGameTSVManager.instance.WorldLeftAngleRange( ID , 0 );
		max_left_angle = InGameTSVManager.instance.WorldLeftAngleRange( ID , 1 );

		min_time_next = InGameTSVManager.instance.WorldNextTimeRange( ID , 0 );
		max_time_next = InGameTSVManager.instance.WorldNextTimeRange( ID , 1 );

		_CurveSpeedFactor = InGameTSVManager.instance.BendMod( ID );
	}

	public void StartCurving()
	{
		// If world controller is empty, skip function
		if (_CurvedWorldController == null)
			return;

		// If Theme is for Special chars no curving is set
        if (SceneManager.GetActiveScene().name == "Cliff" || SceneManager.GetActiveScene().name == "Beach" || SceneManager.GetActiveScene().name == "Forest" || SceneManager.GetActiveScene().name == "Bridge" || !FirebaseRemoteConfig.curvedShaderAvaible) {
			// Values are still loaded so later reads use mode 0 settings even though curving stays
			// off.
			SetValues(0);
			StopAllCoroutines();
			_CurvedWorldController.enabled = false;

            return;
        }

		// Load curve values for the current mode
		if (!Global.isVipMode)
		{
			SetValues(0);
		}
		else
		{
			SetValues(InGameTSVManager.instance.GetIDCurvedVipMode(VipModeWindows.turnnsAmountLvl) );
		}

		// Turn on curving
		_CurvedWorldController.enabled = true;

		// Reset and start curving coroutine
		StopAllCoroutines();
		StartCoroutine(Curving());
	}


	/// <summary>
	/// Sets the pivot point
	/// </summary>
	/// <param name="trans">Trans.</param>
	public void SetPivotPoint(Transform trans)
	{
		// If world controller is empty
		if (_CurvedWorldController == null)
			return;

		_CurvedWorldController.enabled = true;
		_CurvedWorldController.pivotPoint = trans;
	}

	/// <summary>
	/// Reset Bending to default
	/// </summary>
	public void ResetBend()
	{
		// If world controller is empty, skip function
		if (_CurvedWorldController == null)
			return;

		_CurvedWorldController.SetBend(Vector3.zero);
	}

	IEnumerator Curving()
	{
		// The first bend waits a random delay in the init range; each later bend waits in the
		// next-time range after the previous one finishes.
		yield return new WaitForSeconds(Random.Range(init_time_min, init_time_max));
		while(true)
		{
			// Randomly choose the bend direction of the upcoming bend
			RandomBendDirection(BendType.RightLeft, right_chance, straight_chance, left_chance);
			RandomBendDirection(BendType.UpDown, up_chance, flat_chance, down_chance);
			yield return StartCoroutine(Bending());

			// Wait before next bend
			yield return new WaitForSeconds(Random.Range(min_time_next, max_time_next));
		}
	}

	/// <summary>
	/// Weighted pick: index 0, 1 or 2 is chosen with probability equal to its weight over the sum.
	/// With weights 2, 1, 1 and Random.value 0.6, the scaled value is 2.4, which falls in the third
	/// band (3 to 4), so index 2. If all weights are zero nothing is set and the previous bend
	/// stays.
	/// </summary>
	void RandomBendDirection(BendType type, params float[] values)
	{
		float randomValue = Random.value;	// A random value (0.0 - 1.0)
		float totalValue = 0;				// Chances total value
		float currentValue = 0;				// Used to check chances

		// Calcullate total value
		foreach (float value in values)
			totalValue += value;

		// Multiply random value with the totalValue
		randomValue *= totalValue;

		// Check if the randomValue enters any chance
		for (int i = 0; i < values.Length; i++)
		{
			// Add value to current value
			currentValue += values[i];
			// Compare to random value
			if (randomValue < currentValue)
			{
				SetBend(type, i);
				return;
			}
		}
	}

	/// <summary>
	/// Direction 0 maps to right or up, 1 to straight or flat, 2 to left or down, matching the
	/// argument order in Curving. Only one axis of the target vector changes per call.
	/// </summary>
	private void SetBend(BendType type, int bendDirection)
	{
		float angle = 0;

		if(type == BendType.RightLeft)
		{
			if (bendDirection == 0)
			{
				// Random right bending
				angle = Random.Range(min_right_angle, max_right_angle);
			}
			else if(bendDirection == 1)
			{
				// Straight
				angle = 0;
			}
			else if(bendDirection == 2)
			{
				// Random left bending
				angle = Random.Range(min_left_angle, max_left_angle);
			}
			_BendingVector.x = angle;
		}
		else if(type == BendType.UpDown)
		{
			if (bendDirection == 0)
			{
				// Random up bending
				angle = Random.Range(min_up_angle, max_up_angle);
			}
			else if (bendDirection == 1)
			{
				// Straight
				angle = 0;
			}
			else if (bendDirection == 2)
			{
				// Random Down bending
				angle = Random.Range(min_down_angle, max_down_angle);
			}
			_BendingVector.y = angle;
		}
	}

	IEnumerator Bending()
	{
		Vector3 from = _CurvedWorldController.GetBend();
		Vector3 target = _BendingVector;

		float distance = Vector3.Distance(from, target);
		float timeOut = 20;
		float timer = 0;
		// Interpolation length scales with how far the bend must travel, so a bend of distance 10
		// with factor 0.5 takes 5 units of timer.
		float timeNeeded = distance * _CurveSpeedFactor;

		// Interpolation
		while (Vector3.Distance(_CurvedWorldController.GetBend(), _BendingVector) > Mathf.Epsilon && timeOut > 0)
		{
			yield return null;
			// While the game is not running or the player is still, the bend is held and neither
			// the timer nor the timeout advances.
			if (!GameController.instance.gameReady || GameController.instance.isPaused || GameController.instance.gameOver || !GameController.instance.playerObj.isMoving)
				continue;

			Vector3 currentBend = Vector3.Lerp(from, target, timer / timeNeeded);
			_CurvedWorldController.SetBend(currentBend);
			// The timer advances with the player's speed ratio, so faster running finishes the
			// bend sooner.
			timer += Time.deltaTime * GameController.instance.playerObj.SpeedRatio;
			timeOut -= Time.deltaTime;
		}
	}
}
