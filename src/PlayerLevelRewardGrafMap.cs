/*
 * Builds at most one live copy of a Resources prefab, caching its component in a static field.
 * Lookups then find a reward graphic by its object name.
 */
using UnityEngine;

public class PlayerLevelRewardGrafMap : MonoBehaviour {

	public GameObject[] rewardGraf;

	private static PlayerLevelRewardGrafMap instance;

	/// <summary>
	/// No art here: the loaded map holds a blank placeholder graphic per reward.
	/// </summary>
	void Awake () {
		if (rewardGraf == null) {
			rewardGraf = new[] { new GameObject ("soft"), new GameObject ("hard") };
			foreach (GameObject graf in rewardGraf) {
				graf.transform.SetParent (transform);
			}
		}
	}

	public static PlayerLevelRewardGrafMap CreatePlayerLevelRewardGrafMap(){
		// Unity's bool check also treats a destroyed instance as missing, so the prefab loads
		// again.
		if (!instance) {
			GameObject obj = Instantiate (Resources.Load("Prefabs/PlayerLevel/PlayerLevelRewardGrafMap")) as GameObject;
			instance = obj.GetComponent<PlayerLevelRewardGrafMap> ();
		}
		return instance;
	}

	public GameObject GetGraf(string grafId){
		GameObject res = null;
		foreach (GameObject obj in rewardGraf) {
			// Compares names ignoring case, so "Soft" finds "soft"; the first match wins, and null
			// means no match.
			if (obj.name.Equals (grafId, System.StringComparison.OrdinalIgnoreCase)) {
				res = obj;
				break;
			}
		}
		return res;
	}


}
