/*
 * Fills a Canvas panel with the current stage's objective or VIP-mode goal. InitObjective resolves
 * the objective type for StageController.s_currentStageID, then sets the title key, description
 * text and icon for near-miss or time-attack goals. InitVipMode shows the VIP stage time instead.
 * Each branch switches the object on before writing its labels, and a call that matches no case
 * leaves the panel as it was.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the current stage objective on a UI Canvas; the object is activated only for near-miss
/// and time-attack objectives, so for any other type it keeps whatever active state it had.
/// </summary>
public class MissionLoader : MonoBehaviour
{
    public Image icon;

    public LocalizedLabelCanvas title;

    public LocalizedLabelCanvas description;

    public Sprite nearMissy;

    public Sprite time;

    private int type;

    public void InitObjective()
    {
        int objectiv = InGameTSVManager.instance.GetObjectiv(StageController.s_currentStageID);
        // A debugType of -1 means no override, so the type comes from the stage table; any other
        // value forces that type.
        if (ObjectivesController.debugType == -1)
        {
            type = InGameTSVManager.instance.GetObjectivesType(objectiv, StageController.s_currentStageID);
        }
        else
        {
            type = ObjectivesController.debugType;
        }
        switch (type)
        {
            case (int)ObjectivesController.ObjType.NearMiss:
                gameObject.SetActive(true);
                title.localizationId = "near_misses";
                title.Refresh();
                description.text = InGameTSVManager.instance.GetNearMissCount(objectiv, StageController.s_currentStageID).ToString();
                icon.sprite = nearMissy;
                break;
            case (int)ObjectivesController.ObjType.TimeAttack:
                gameObject.SetActive(true);
                title.localizationId = MenuController.GetNameModeObjective((int)ObjectivesController.ObjType.TimeAttack, true);
                title.Refresh();
                // The limit is the stage's start time times the selected car's extra-time
                // modifier, looked up with extraTime minus one, so an extraTime of 1 uses entry 0;
                // 60 times 2 shows "120" followed by the seconds unit.
                description.text = (InGameTSVManager.instance.StageInitTime(StageController.s_currentStageID) * InGameTSVManager.instance.GetExtraTimeMod(GarageController.selectedCarIndex, CarsData.carsInfo[GarageController.selectedCarIndex].extraTime - 1)).ToString() + " " + UnitsMeasurement.seconds;
                icon.sprite = time;
                break;
        }
    }

    public void InitVipMode()
    {
        // Only a playerAmountLvl of 0 fills the panel; any other value changes nothing.
        if (VipModeWindows.playerAmountLvl == 0)
        {
            gameObject.SetActive(true);
            icon.sprite = time;
            title.localizationId = MenuController.GetVipModeTranslation();
            title.Refresh();
            description.text = VipModeController.stageTime.ToString() + " " + UnitsMeasurement.seconds;
        }
    }
}
