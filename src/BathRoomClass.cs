/// <summary>
/// 浴室，增加24h总入账
/// </summary>
public class BathRoomClass
{
    public int lv;
    private float upgrade;
    public float extra_fee_rate;

    /// <summary>
    /// Recomputed on each read as the stored value times the scene manager's current outcome rate,
    /// so a rate change applies without rebuilding this object.
    /// </summary>
    public float Upgrade
    {
        get
        {
            return upgrade * GymSceneManager.Instance.currentOutcomeRate;
        }
    }

    public BathRoomClass(int lv, float upgrade, float extra_fee_rate)
    {
        this.lv = lv;
        this.upgrade = upgrade;
        this.extra_fee_rate = extra_fee_rate;
    }
}
