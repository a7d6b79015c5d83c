/*
 * Shows a "count/required" near-miss label in story mode, but only when the stage's objective type
 * is near-miss (or the debug override says so). OnEnable sets init only in that case.
 * UpdateObjectives does nothing until init is set, and it clamps the count to 0..required.
 */
using UnityEngine;

public class NearMissObjectives : MonoBehaviour
{
	public LocalizedLabel title;
	int nearMissRequired;
	bool init;

	void OnEnable()
	{
		if(Global.isStoryMode==false){
			// Deactivating from inside OnEnable hides the label outside story mode.
			gameObject.SetActive(false);
			return;
		}

		int objID = InGameTSVManager.instance.GetObjectiv(StageController.s_currentStageID);
		int missionType;
		
		// -1 means no debug override, and any other value replaces the stage's type.
		if(ObjectivesController.debugType == -1)
		{
			missionType = InGameTSVManager.instance.GetObjectivesType(objID, StageController.s_currentStageID);
		}
		else
		{
			missionType = ObjectivesController.debugType;
		}

		nearMissRequired = InGameTSVManager.instance.GetNearMissCount(objID, StageController.s_currentStageID);

		if(missionType != (int)ObjectivesController.ObjType.NearMiss)
		{
			gameObject.SetActive(false);
		}
		else
		{
			gameObject.SetActive(true);
			// Starts the display at 0 before any near misses are counted.
			title.localizationParams = new string[]{"0", nearMissRequired.ToString()};
			title.Refresh();
			init = true;
		}

		UpdateObjectives();
	}

	public void UpdateObjectives()
	{
		if(!init)
			return;

		// With 5 required and a count of 7, this shows 5/5.
		int count = Mathf.Clamp( ModeManager.Instance.objectivesController.nearMissCount, 0, nearMissRequired );
		title.localizationParams = new string[]{count.ToString(), nearMissRequired.ToString()};
		title.Refresh();
	}
}
