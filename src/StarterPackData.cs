using System;

/// <summary>The contents of a starter pack and its store product.</summary>
[Serializable]
public class StarterPackData
{
    public string IAPID;
    public int CarOrder;
    public int ExtraLife;
    public int CashAmount;
    public int HardAmount;
    public int NoAds;
    public int DoubleCash;
    public int SpeedingBonus;
    public int NearMissBonus;
}
