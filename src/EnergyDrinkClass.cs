/// <summary>
/// Holds one level's values. ExtraFee scales the stored fee by the scene manager's current income
/// rate, and Upgrade scales the stored value by its outcome rate; both are recomputed on each read.
/// </summary>
public class EnergyDrinkClass
{
    public int lv;
    private float upgrade;
    public float extra_fee;

    public float ExtraFee
    {
        get
        {
            return extra_fee * GymSceneManager.Instance.currentIncomeRate;
        }
    }

    public float Upgrade
    {
        get
        {
            return upgrade * GymSceneManager.Instance.currentOutcomeRate;
        }
    }

    public EnergyDrinkClass(int lv, float upgrade, float extra_fee)
    {
        this.lv = lv;
        this.upgrade = upgrade;
        this.extra_fee = extra_fee;
    }
}
