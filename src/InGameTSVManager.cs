/*
 * Loads every balancing table once, in the constructor, into lists of rows keyed by header name.
 * Lookups then take a zero-based row index and a column name and parse the cell to a float on each
 * call, so stage id 1 reads the second row after the header. The constructor also builds the shop
 * item list and the static CarsData.carsInfo, and publishes itself as instance, so it must run
 * before anything reads those.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The game's balancing tables: tab-separated files in Resources with a header row and one row per
/// stage, car, objective, curve set, VIP level, case and tier.
/// </summary>
public class InGameTSVManager
{
    /// <summary>
    /// Set by the constructor; a later construction replaces it.
    /// </summary>
    public static InGameTSVManager instance;

    public List<ShopItemParameters> shopItems = new List<ShopItemParameters>();

    /// <summary>
    /// Each table is a list of rows, and each row maps a header cell to that row's cell text.
    /// </summary>
    private List<Dictionary<string, string>> stages, objectives, cars, curves, vipLevels, cases, tiers, scenes, settings;

    public InGameTSVManager()
    {
        instance = this;
        stages = Load("Stages");
        objectives = Load("Objectives");
        cars = Load("Cars");
        curves = Load("Curves");
        vipLevels = Load("VipLevels");
        cases = Load("Cases");
        tiers = Load("Tiers");
        scenes = Load("Scenes");
        settings = Load("Settings");
        // The Shop table is turned into objects in file order; the others stay as raw rows.
        foreach (Dictionary<string, string> row in Load("Shop"))
        {
            shopItems.Add(new ShopItemParameters(row));
        }

        // One CarInfo per car row, at the same index. extraTime starts at 1, so GameController's
        // extraTime - 1 gives level 0 and an extra-time modifier of exactly 1. The speed,
        // acceleration, brake and steer levels stay 0.
        CarsData.carsInfo = new CarInfo[cars.Count];
        for (int i = 0; i < cars.Count; i++)
        {
            CarsData.carsInfo[i] = new CarInfo
            {
                nitro = (int)Car(i, "nitro"),
                extraTime = 1,
                totalLives = (int)Car(i, "lives"),
                nearMissBonus = Car(i, "nearMissBonus"),
                wrongWayBonus = Car(i, "wrongWayBonus"),
                speedingBonus = Car(i, "speedingBonus")
            };
        }
    }

    private static List<Dictionary<string, string>> Load(string name)
    {
        List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
        // Removing \r lets files with Windows line endings split like plain \n files. A trailing
        // newline leaves an empty last line, which the loop skips. A missing resource makes
        // Resources.Load return null, and .text then throws.
        string[] lines = Resources.Load<TextAsset>(name).text.Replace("\r", "").Split('\n');
        string[] header = lines[0].Split('\t');
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Length == 0)
                continue;
            string[] cells = lines[i].Split('\t');
            Dictionary<string, string> row = new Dictionary<string, string>();
            // A row with fewer cells than the header throws IndexOutOfRangeException; extra cells
            // are ignored. With duplicate header names, the later column overwrites the earlier
            // one.
            for (int c = 0; c < header.Length; c++)
            {
                row[header[c]] = cells[c];
            }
            rows.Add(row);
        }
        return rows;
    }

    private static float Value(List<Dictionary<string, string>> table, int row, string column)
    {
        // Parsed with the invariant culture, so "1.5" reads the same under any device locale. An
        // empty or non-numeric cell throws FormatException, and an unknown column throws
        // KeyNotFoundException.
        return float.Parse(table[row][column], CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Stage, Car and Curve each pick a table; the id is the row index, not a value looked up in a
    /// column.
    /// </summary>
    private float Stage(int stageId, string column)
    {
        return Value(stages, stageId, column);
    }

    private float Car(int carId, string column)
    {
        return Value(cars, carId, column);
    }

    private float Curve(int id, string column)
    {
        return Value(curves, id, column);
    }

    // Curve sets (CurveWorldManager)
    public float WorldLeftChance(int id)
    {
        return Curve(id, "left");
    }

    public float WorldRightChance(int id)
    {
        return Curve(id, "right");
    }

    public float WorldStraightChance(int id)
    {
        return Curve(id, "straight");
    }

    public float WorldUpChance(int id)
    {
        return Curve(id, "up");
    }

    public float WorldDownChance(int id)
    {
        return Curve(id, "down");
    }

    public float WorldFlatChance(int id)
    {
        return Curve(id, "flat");
    }

    public float WorldInitTimeRange(int id, int index)
    {
        // The column name is built by appending the index: index 0 reads "initTime0".
        return Curve(id, "initTime" + index);
    }

    public float WorldUpAngleRange(int id, int index)
    {
        return Curve(id, "upAngle" + index);
    }

    public float WorldDownAngleRange(int id, int index)
    {
        return Curve(id, "downAngle" + index);
    }

    public float WorldRightAngleRange(int id, int index)
    {
        return Curve(id, "rightAngle" + index);
    }

    public float WorldLeftAngleRange(int id, int index)
    {
        return Curve(id, "leftAngle" + index);
    }

    public float WorldNextTimeRange(int id, int index)
    {
        return Curve(id, "nextTime" + index);
    }

    public float BendMod(int id)
    {
        return Curve(id, "bendMod");
    }

    public int GetIDCurvedVipMode(int turnsLevel)
    {
        // Compares the cell text exactly: turnsLevel 2 matches "2" but not "2.0". Returns -1 when
        // no row matches.
        return curves.FindIndex(row => row["vipTurns"] == turnsLevel.ToString());
    }

    // Stages
    public int StagesCount
    {
        get { return stages.Count; }
    }

    public int GetObjectiv(int stageId)
    {
        return (int)Stage(stageId, "objective");
    }

    public int GetNearMissCount(int objectiveId, int stageId)
    {
        // Reads the objAmount column of the stage row given by stageId.
        return (int)Stage(stageId, "objAmount");
    }

    public int GetBonusObjectiv(int stageId)
    {
        return (int)Stage(stageId, "bonusObjective");
    }

    public int GetObjAmount(int objectiveId, int stageId)
    {
        return (int)Stage(stageId, "bonusAmount");
    }

    public float StageInitTime(int stageId)
    {
        return Stage(stageId, "time");
    }

    public float StageReviveTime(int stageId)
    {
        return Stage(stageId, "reviveTime");
    }

    public int GetTimeOfDay(int stageId)
    {
        return (int)Stage(stageId, "timeOfDay");
    }

    public int GetReward(int stageId, int stars)
    {
        // The reward per star times the stars: with a reward cell of 100, 3 stars give 300. The
        // cell is truncated to int before multiplying.
        return stars * (int)Stage(stageId, "reward");
    }

    public int GetRewardForRepeating(int stageId, int stars)
    {
        return stars * (int)Stage(stageId, "repeatReward");
    }

    public int GetExp(int stageId)
    {
        return (int)Stage(stageId, "exp");
    }

    public int CashNearMiss(int stageId)
    {
        return (int)Stage(stageId, "dailyCash");
    }

    public int TimeReviveCountTimeAttack(int stageId)
    {
        return (int)Stage(stageId, "timeRevives");
    }

    public int ReviveAdAmount(int stageId)
    {
        return (int)Stage(stageId, "adRevives");
    }

    public int ReviveHardAmount(int stageId)
    {
        return (int)Stage(stageId, "hardRevives");
    }

    public int ReviveHardCost(int stageId)
    {
        return (int)Stage(stageId, "hardCost");
    }

    public int ReviveHardCostIteration(int stageId)
    {
        return (int)Stage(stageId, "hardCostStep");
    }

    public int GetTier(int stageId)
    {
        return (int)Stage(stageId, "tier");
    }

    /// <summary>Stars by the time left at the finish: the star3/star2 columns are the least seconds left for 3 and 2 stars.</summary>
    public int GetStars(int stageId, float time)
    {
        // Reaching a threshold exactly counts. With star3 = 20 and star2 = 10, 20 seconds left
        // give 3 stars, 15 give 2, and anything below 10 gives 1.
        return time >= Stage(stageId, "star3") ? 3 : time >= Stage(stageId, "star2") ? 2 : 1;
    }

    /// <summary>A stage mission: its goal column (0 = not offered) and the stage's mission reward.</summary>
    public StageMission GetMission(int stageId, string mission)
    {
        return new StageMission(Stage(stageId, mission), (int)Stage(stageId, "missionReward"));
    }

    // Objectives
    public int GetObjectivesType(int objectiveId, int stageId)
    {
        return (int)Value(objectives, objectiveId, "type");
    }

    public int GetBonusObjType(int objectiveId, int stageId)
    {
        return GetObjectivesType(objectiveId, stageId);
    }

    public bool IsOneLifeObjective(int objectiveId)
    {
        // True only when the cell parses to exactly 1.
        return Value(objectives, objectiveId, "oneLife") == 1;
    }

    public bool IsCrashEndingObjective(int objectiveId)
    {
        return Value(objectives, objectiveId, "crashEnds") == 1;
    }

    // Scoring
    public int NearMissY
    {
        // Every scoring setting is read from the first data row of the Settings table.
        get { return (int)Value(settings, 0, "NearMissY"); }
    }

    public int NearMissU
    {
        get { return (int)Value(settings, 0, "NearMissU"); }
    }

    public int NearMissJ
    {
        get { return (int)Value(settings, 0, "NearMissJ"); }
    }

    public int OverTakeO
    {
        get { return (int)Value(settings, 0, "OverTakeO"); }
    }

    public int OverTakeP
    {
        get { return (int)Value(settings, 0, "OverTakeP"); }
    }

    public int OverTakeA
    {
        get { return (int)Value(settings, 0, "OverTakeA"); }
    }

    public float ResetT
    {
        get { return Value(settings, 0, "ResetT"); }
    }

    public float Curb(int sceneType)
    {
        return Value(scenes, sceneType, "curb");
    }

    // Cars: a value per upgrade level is the base column plus its step column per level.
    private float Upgrade(int carId, string column, int level)
    {
        // Base plus step times level: a base of 10, a step of 2 and level 3 give 16.
        return Car(carId, column) + Car(carId, column + "Step") * level;
    }

    public float GetExtraTimeMod(int carIndex, int extraTimeLevel)
    {
        // 1 plus step times level, so level 0 always gives 1; a step of 0.1 at level 2 gives 1.2.
        return 1 + Car(carIndex, "extraTimeStep") * extraTimeLevel;
    }

    public float GetAccelerationUpgrade(int carId, int level)
    {
        return Upgrade(carId, "acc", level);
    }

    public float GetBrakingUpgrade(int carId, int level)
    {
        return Upgrade(carId, "brake", level);
    }

    public float GetCarSteering(int carId, int level)
    {
        return Upgrade(carId, "steer", level);
    }

    public float GetNitroTime(int carId, int level)
    {
        return Upgrade(carId, "nitroTime", level);
    }

    public int GetCarPower(int carIndex, int speedLevel)
    {
        // The sum is truncated to int only after adding, so 10.5 plus a step of 0.5 at level 1
        // gives 11.
        return (int)Upgrade(carIndex, "power", speedLevel);
    }

    public bool NitronAvaible(int carId)
    {
        return Car(carId, "nitro") > 0;
    }

    public float GetNitroUpgrade(int carId)
    {
        return Car(carId, "nitroPower");
    }

    public float GetNitroVmax(int carId)
    {
        return Car(carId, "nitroVmax");
    }

    public float GetNitroReg(int carId)
    {
        return Car(carId, "nitroReg");
    }

    public float GetCarNearMissCash(int carId)
    {
        return Car(carId, "nearMissCash");
    }

    public float GetCarWrongWayCash(int carId)
    {
        return Car(carId, "wrongWayCash");
    }

    public float GetCarSpeedingCash(int carId)
    {
        return Car(carId, "speedingCash");
    }

    public float RotationMod(int carId)
    {
        return Car(carId, "rotation");
    }

    public CarDefinition[] GetCarDefinitions()
    {
        CarDefinition[] definitions = new CarDefinition[cars.Count];
        for (int i = 0; i < cars.Count; i++)
        {
            // The name cell is used as text; the decals cell is truncated to int.
            definitions[i] = new CarDefinition(cars[i]["name"], (int)Car(i, "decals"));
        }
        return definitions;
    }

    // Multiplayer, shop and VIP
    public int GetRewardsResetTimeMultiplayer(int tier)
    {
        return (int)Value(tiers, tier, "resetHours");
    }

    public float GetPrizeidCost(int caseIndex)
    {
        return Value(cases, caseIndex, "cost");
    }

    public ShopItemParameters GetFreeCase()
    {
        // The free case is the shop item whose bundle id is the text "0"; the result is null if
        // there is none.
        return shopItems.Find(item => item.bundleID == "0");
    }

    /// <summary>The highest VIP level whose points the player's VIP points (PlayerPrefs vipPoints) reach.</summary>
    public VipModeLevelCap GetVipModeLevelCap()
    {
        int level = 0;
        // Climbs while the next row's points are within the player's points, stopping at the last
        // row. With thresholds 0, 100 and 300 and 250 points, the level is 1. Row 0 is returned
        // without checking its own threshold.
        while (level + 1 < vipLevels.Count && PlayerPrefs.GetInt("vipPoints", 0) >= Value(vipLevels, level + 1, "points"))
        {
            level++;
        }
        // freeBox counts as on only when its cell is exactly 1.
        return new VipModeLevelCap(Value(vipLevels, level, "freeBox") == 1, Value(vipLevels, level, "bonusRace"));
    }
}
