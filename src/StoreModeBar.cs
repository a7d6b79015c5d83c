/*
 * Keeps a label describing the current stage's bonus objective up to date, refreshing on enable
 * and on every stage selection while enabled, and unsubscribing on disable.
 */
using UnityEngine;


public class StoreModeBar : MonoBehaviour {

	public LocalizedLabelCanvas description;

	void OnEnable()
	{
		Refresh ();

		StageMenu.selectStage += Refresh;
	}

	void OnDisable()
	{
		StageMenu.selectStage -= Refresh;
	}

	void Refresh()
	{
		// Nothing is shown until a stage controller exists.
		if (StageController._CurentStageController == null)
			return;
		int stageID = StageController._CurentStageController.StageID;
		int curObj = InGameTSVManager.instance.GetBonusObjectiv (stageID);
		int curObjType = InGameTSVManager.instance.GetBonusObjType (curObj, stageID);
		string descr = MenuController.GetBonusDescriptModeObjective (curObjType);
		string curObjParam = InGameTSVManager.instance.GetObjAmount (curObj, stageID).ToString();
		description.localizationId = descr;
		// Only objective types 0 and 2 pass the amount as a text parameter; other types get an
		// empty list.
		if (curObjType == 0 || curObjType == 2)
		{
			description.localizationParams = new string[]{ curObjParam };
		}
		else
		{
			description.localizationParams = new string[]{  };
		}

		description.Refresh ();
	}
}
