/// <summary>
/// 倍率的升级价格受客人倍率影响
/// </summary>
public class TotalLevelClass
{
    public int lv;
    public float upgrade_ticket;
    private float bonus;

    /// <summary>
    /// Recomputed on each read as the stored bonus times the scene manager's current income rate;
    /// upgrade_ticket is kept unscaled.
    /// </summary>
    public float Bonus
    {
        get
        {
            return bonus * GymSceneManager.Instance.currentIncomeRate;
        }
    }

    public TotalLevelClass(int lv, float upgrade_ticket, float bonus)
    {
        this.lv = lv;
        this.upgrade_ticket = upgrade_ticket;
        this.bonus = bonus;
    }
}
