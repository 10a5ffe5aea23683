/// <summary>
/// Holds one level's values. Fee scales the stored fee by the scene manager's current income rate,
/// and Upgrade scales by its outcome rate, both on every read.
/// </summary>
public class TicketClass
{
    public int lv;
    private float upgrade;
    public float fee;

    public float Upgrade
    {
        get
        {
            return upgrade * GymSceneManager.Instance.currentOutcomeRate;
        }
    }
    public float Fee
    {
        get
        {
            return fee * GymSceneManager.Instance.currentIncomeRate;
        }
    }

    public TicketClass(int pLv, float pUpgrade, float pFee)
    {
        lv = pLv;
        upgrade = pUpgrade;
        fee = pFee;
    }
}
