/*
 * Fills one mission row with a name, an icon, "value/condition" progress and a tick shown once
 * value reaches condition. The float overload rounds to ints and delegates. The MissionType
 * overload picks a localized name, and for AI missions it shifts the icon and hides the progress
 * and tick objects.
 */
using UnityEngine;

public class MissionUI : MonoBehaviour
{
	[SerializeField] TextMesh _Name;
	[SerializeField] TextMesh _Progress;
	[SerializeField] GameObject _Tick;
	[SerializeField] SpriteRenderer _Sprite;
	[SerializeField] GameObject bg;
	public MissionType missionType;

	public void Set(string name, int condition, int value, Sprite sp)
	{
		// A null sprite keeps the current icon, whereas the MissionType overload always assigns
		// the sprite.
		if(sp){
			_Sprite.sprite = sp;
		}
		_Name.text = name;
		SetProgess(value, condition);
	}

	public void Set(string name, float condition, float value, Sprite sp)
	{
		// Mathf.RoundToInt sends halves to the even integer: condition 2.5 becomes 2 and value 2.6
		// becomes 3, so the tick is shown.
		this.Set(name, Mathf.RoundToInt(condition), Mathf.RoundToInt(value), sp);
	}
	public void Set(float condition, float value,Sprite sp, MissionType _missionType)
	{
		// Types not listed here leave _Name as it was.
		switch(_missionType){
		case MissionType.ONE_WHEEL:
			_Name.text = LocalizationManager.GetText("gameplay_missions_oneWheel");
			break;
		case MissionType.OVERTAKE:
			_Name.text = LocalizationManager.GetText("gameplay_missions_overtake");
			break;
		case MissionType.WRONG_WAY:
			_Name.text = LocalizationManager.GetText("gameplay_missions_wrongWay");
			break;
		case MissionType.AI:
			_Name.text = LocalizationManager.GetText("opponent_quest_daily");

			Vector3 pos = _Sprite.transform.localPosition;
			pos.x = 293.8f;

			_Sprite.transform.localPosition = pos;
			_Progress.gameObject.SetActive(false);
			_Tick.gameObject.SetActive(false);
			break;
		}

		missionType = _missionType;

		_Sprite.sprite = sp;
		// The text is written even for AI rows, where its object has just been hidden.
		_Progress.text = string.Format("{0}/{1}", value, condition);
		_Tick.SetActive(value >= condition);
	}

	public void SetProgess(int value, int condition)
	{
		_Progress.text = string.Format("{0}/{1}", value, condition);
		_Tick.SetActive(value >= condition);
	}
}
