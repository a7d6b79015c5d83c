/*
 * Builds the end-of-stage results screen each time the object is enabled. OnEnable reads whether
 * the stage was won, works out a star count, records analytics and story progress, computes the
 * cash reward and pays it out, then awards experience in story mode. The cash total flows from
 * OnEnable into GrantRewards, which adds bonus-objective payouts and multipliers before
 * SetNewMoney credits the shop balance and the result window. A phase field shared with Update
 * sequences the screen: after payout the buttons turn on one frame later, and only then does
 * Escape lead to the garage.
 */
using UnityEngine;

public class StageSummary : MonoBehaviour
{
    /// <summary>
    /// Drives Update: counting animates the shown total, afterCounting reveals the buttons, and
    /// none waits for Escape.
    /// </summary>
    private enum ScorePhase
    {
        counting,
        afterCounting,
        none
    }
    public TextMesh moneyText;
    public TextMesh totalMoney;
    public TextMesh message;
    public GameObject[] buttons;
    [SerializeField]
    private StarsController _Stars;
    [SerializeField]
    private StarsController _Stars2;
    [SerializeField]
    private TextMesh doubleVideoText;

   
    /// <summary>
    /// Coins per second for the counting animation; set in StartCounting.
    /// </summary>
    private float speed;
    ScorePhase scorePhase = ScorePhase.none;

    public void Show()
    {
        gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Animated value shown while counting; it climbs toward totalMoneyCount.
    /// </summary>
    private float totalMoneyCurr;
    /// <summary>
    /// Cash for this result, built in OnEnable and then enlarged by GrantRewards and DoubleMoney.
    /// </summary>
    private int totalMoneyCount;
    public ResultWindow resultWindow;
    void OnEnable()
    {
        bool win = GameController.instance.StageWon;
        
        message.text= win ? "SUCCESS!" : "FAILED";

        // Story stages whose objective is eliminating an opponent take stars from the stage table
        // using the play time; every other win gets three stars and any loss gets zero.
        int stars = -1;
        if (Global.isStoryMode && ModeManager.Instance.objectivesController.type == (int)ObjectivesController.ObjType.EliminateOpponent)
        {
            stars = win ? InGameTSVManager.instance.GetStars(StageController.s_currentStageID, GameController.instance.gameTime) : 0;
        }
        else
        {
            stars = win ? 3 : 0;
        }
        
        // Read before SetStars below overwrites it, so the later comparison uses the stored count
        // rather than the new one.
        int prevStars = _Stars.GetStars(StageController.s_currentStageID);

        if (win)
        {
            if(StageController.s_currentStageID == 1)
            {
                AnalyticsManager.stage1Win++;
                AnalyticsManager.stage_id_1_win();
            }
            else if(StageController.s_currentStageID == 2)
            {
                AnalyticsManager.stage2Win++;
                AnalyticsManager.stage_id_2_win();
            }
            // Story progress rises only when this stage held zero stars and the next stage still
            // returns -1 from GetStars.
            if (prevStars == 0 && _Stars.GetStars(StageController.s_currentStageID+1) == -1)
            {
                AnalyticsManager.stage_win_info_GameplayWin();
                PlayerPrefs.SetInt("storyProgress", PlayerPrefs.GetInt("storyProgress", 0) + 1);

            }
            int stageCheck = _Stars.GetStars(StageController.s_currentStageID + 1);
            if (stageCheck == -1 && stageCheck < 59)
            {
                AnalyticsManager.unlock_stage(StageController.s_currentStageID + 1);
            }
            // Beating the stored star count pays the full reward; matching or falling short pays
            // the repeat rate, e.g. 2 stars after a stored 3 uses GetRewardForRepeating.
            if (stars > prevStars)
            {
                totalMoneyCount = InGameTSVManager.instance.GetReward(StageController.s_currentStageID, stars);
            }
            else
            {
                totalMoneyCount = InGameTSVManager.instance.GetRewardForRepeating(StageController.s_currentStageID, stars);
            }
        }
        else
        {
            // Losses on stages 1 and 2 are counted only while the matching win counter is still
            // zero.
            if (StageController.s_currentStageID == 1 && AnalyticsManager.stage1Win == 0)
            {
                AnalyticsManager.stage1Lose++;
            }
            else if (StageController.s_currentStageID == 2 && AnalyticsManager.stage2Win == 0)
            {
                AnalyticsManager.stage2Lose++;
            }

            AnalyticsManager.stage_win_info_Play();
            totalMoneyCount = 0;
        }
	
        resultWindow.stageRewardText.text = "+ "+totalMoneyCount;
        // Both star widgets get the same count so the two displays match.
        _Stars.SetStars(StageController.s_currentStageID, stars);
        _Stars.ShowStars(StageController.s_currentStageID, stars);
        _Stars2.SetStars(StageController.s_currentStageID, stars);
        _Stars2.ShowStars(StageController.s_currentStageID, stars);
        // Must follow the base reward above, since it adds to and scales totalMoneyCount and then
        // credits it.
        GrantRewards();
        // The offer text shows twice the total that has already been paid.
        if(doubleVideoText!=null)
            doubleVideoText.text = Translations.Get("button_getDoubleCash_new") + " " + (totalMoneyCount * 2).ToString("N0") + "<quad material=1 size=65/>";

        // gather exp
        if (Global.isStoryMode)
        {
            bool completeSomeMission = false;

            // One finished, still-available mission is enough to set the flag, so the loop stops
            // at the first.
            foreach (var mission in StageController.Current.AvailableMissions)
            {
                if (mission.IsAvailable && mission.IsFinished(mission.Progress))
                {
                    completeSomeMission = true;
                    break;
                }
            }

            PlayerLevelManager.Instance.AddExpForStoryMode(StageController.s_currentStageID, win, stars, completeSomeMission);
        }

        
    }

    /// <summary>
    /// Adds the overtake, one-wheel and wrong-way payouts, doubles if either double-money flag is
    /// 1, then scales by the VIP race bonus and truncates to int. Example: base 100 plus bonuses
    /// 20, 0 and 30 gives 150, doubled to 300; a 1.5 bonus then gives 450.
    /// </summary>
    void GrantRewards()
    {
        totalMoneyCount += StageController.Current.Overtake.CheckAndGetReward(GameController.instance.playerObj.overTaked) +
                           StageController.Current.OneWheel.CheckAndGetReward(OneWheelDrivingButton.s_DistanceTravelled) + 
                           StageController.Current.WrongWay.CheckAndGetReward(GameController.instance.wrongWayDistance);

        if (PlayerPrefs.GetInt("doubleMoney", 0) == 1 || PlayerPrefs.GetInt("doubleMoneyNoAds", 0)==1)
        {
            totalMoneyCount *= 2;
        }
        totalMoneyCount = (int)(totalMoneyCount * InGameTSVManager.instance.GetVipModeLevelCap().GetBonusRace());

        SetNewMoney();
    }

    /// <summary>
    /// Credits the soft currency and the result window with the current total, then sets
    /// afterCounting so the next Update shows the buttons.
    /// </summary>
    public void SetNewMoney()
    {
        ShopManager.instance.CreditBalance(totalMoneyCount, ShopManager.CurrencyType.soft);
        resultWindow.AddToTotalMoney(totalMoneyCount);

        scorePhase = ScorePhase.afterCounting;
    }

    /// <summary>
    /// Credits the current total once more, then doubles the stored figure for display and for the
    /// next offer; e.g. 450 credits another 450, shows 900 and offers 1800.
    /// </summary>
    public void DoubleMoney()
    {
        ShopManager.instance.CreditBalance(totalMoneyCount, ShopManager.CurrencyType.soft);

        scorePhase = ScorePhase.afterCounting;
	    resultWindow.AddToTotalMoney(totalMoneyCount);
        totalMoneyCount *= 2;
        totalMoney.text = totalMoneyCount.ToString();
        
	    
	    doubleVideoText.text = Translations.Get("button_getDoubleCash_new") + " " + (totalMoneyCount * 2).ToString("N0") + "<quad material=1 size=65/>";
    }

    void StartCounting()
    {
        scorePhase = ScorePhase.counting;
        // Dividing the total by the sound length gives a rate that finishes the count as the coin
        // sound ends.
        speed = totalMoneyCount / SoundManager.instance.GetCoinSoundLength();
    }

    void Update()
    {
        if (scorePhase == ScorePhase.none)
        {
            // Escape only works once the buttons are shown and no loading window is active.
            if (Input.GetKeyDown(KeyCode.Escape) && !GameInterface.instance.loadingWindow.activeSelf)
                GetComponentInChildren<ResultWindow>().Garage();
        }
        
        if (scorePhase == ScorePhase.counting)
        {
            totalMoneyCurr +=Time.deltaTime * speed;
            // Clamps the last frame's overshoot, credits the total and moves on to reveal the
            // buttons.
            if (totalMoneyCurr >= totalMoneyCount)
            {
                totalMoneyCurr = totalMoneyCount;
                ShopManager.instance.CreditBalance(totalMoneyCount, ShopManager.CurrencyType.soft);
                scorePhase = ScorePhase.afterCounting;
            }
            totalMoney.text = ((int)totalMoneyCurr).ToString();
        }
        else if (scorePhase == ScorePhase.afterCounting)
        {
            foreach (GameObject g in buttons)
                g.SetActive(true);
            scorePhase = ScorePhase.none;
        }
    }
}
