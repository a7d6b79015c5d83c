/*
 * Sets the objective label and icon when enabled, showing elimination for story stages whose
 * objective is eliminating an opponent and time otherwise.
 */
using UnityEngine;

public class TimeGameplay : MonoBehaviour
{
    public LocalizedLabel title;
    public SpriteRenderer icon;
    public Sprite timeIcon;
    public Sprite eliminationIcon;

    int type;

    void OnEnable()
    {
        int curObj = InGameTSVManager.instance.GetObjectiv(StageController.s_currentStageID);
        
        int objType;
        // A debugType of -1 means the stage table decides; any other value overrides it.
        if (ObjectivesController.debugType == -1)
        {
            objType = InGameTSVManager.instance.GetObjectivesType(curObj, StageController.s_currentStageID);
        }
        else
        {
            objType = ObjectivesController.debugType;
        }

        if (Global.isStoryMode && objType == (int)ObjectivesController.ObjType.EliminateOpponent)
        {
            title.localizationId = "elimination";
            title.Refresh();
            icon.sprite = eliminationIcon;
        }
        else
        {
            title.localizationId = "time";
            title.Refresh();
            icon.sprite = timeIcon;
        }
    }
}
