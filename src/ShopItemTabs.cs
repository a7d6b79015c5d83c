/// <summary>The shop's tabs an item can belong to.</summary>
public enum ShopItemTabs
{
    specialPack,
    softPack,
    hardPack,
    casePack
}
