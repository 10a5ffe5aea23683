/// <summary>
/// 客人不用升级价格，因为每升一级都有解锁属性需要的做法
/// </summary>
public class CustomerClass
{
    public int CustomerIndex;
    public float ExtraGoldRate;
    public float ExtraExpRate;
    /// <summary>
    /// The customer can be bought only after the scene's save data reports this world as unlocked.
    /// </summary>
    public int UnlockWorldIndex;
    /// <summary>
    /// Gem price at level 0, and also the base of every upgrade price.
    /// </summary>
    public int UnlockGem;
    /// <summary>
    /// Added once per level past the first, so the upgrade from level n costs UnlockGem plus this
    /// times n minus 1.
    /// </summary>
    public int UpgradeExtraGemCost;

    public CustomerClass(int pCustomerIndex, float pExtraGoldRate, float pExtraExpRate, int pUnlockWorldIndex, int pUnlockGem, int pUpgradeExtraGemCost)
    {
        CustomerIndex = pCustomerIndex;
        ExtraGoldRate = pExtraGoldRate;
        ExtraExpRate = pExtraExpRate;
        UnlockWorldIndex = pUnlockWorldIndex;
        UnlockGem = pUnlockGem;
        UpgradeExtraGemCost = pUpgradeExtraGemCost;
    }
}
