/*
 * Gives the same objective and VIP-mode display as MissionLoader, but writes to a SpriteRenderer
 * and LocalizedLabel components. InitObjective resolves the current stage's objective type,
 * honouring a debug override, and fills in the near-miss count or the time-attack limit.
 * InitVipMode shows the VIP stage time.
 */
using UnityEngine;

public class MissionSummary : MonoBehaviour
{
    public SpriteRenderer icon;

    public LocalizedLabel title;

    public LocalizedLabel description;

    public Sprite nearMissy;

    public Sprite time;

    private int type;

    public void InitObjective()
    {
        int objectiv = InGameTSVManager.instance.GetObjectiv(StageController.s_currentStageID);
        if (ObjectivesController.debugType == -1)
        {
            type = InGameTSVManager.instance.GetObjectivesType(objectiv, StageController.s_currentStageID);
        }
        else
        {
            type = ObjectivesController.debugType;
        }
        // Types other than NearMiss and TimeAttack fall through without touching the object's
        // active state or labels.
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
                // The shown limit is the stage start time times the modifier at index extraTime
                // minus one for the selected car, followed by the seconds unit.
                description.text = (InGameTSVManager.instance.StageInitTime(StageController.s_currentStageID) * InGameTSVManager.instance.GetExtraTimeMod(GarageController.selectedCarIndex, CarsData.carsInfo[GarageController.selectedCarIndex].extraTime - 1)).ToString() + " " + UnitsMeasurement.seconds;
                icon.sprite = time;
                break;
        }
    }

    public void InitVipMode()
    {
        // Any nonzero playerAmountLvl skips the whole update.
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
