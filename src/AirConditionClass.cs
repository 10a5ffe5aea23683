/// <summary>
/// Holds one level's values; Upgrade returns the stored value times the scene manager's current
/// outcome rate, recomputed on every read.
/// </summary>
public class AirConditionClass
{
    public int lv;
    private float upgrade;
    public float extra_speed_rate;

    public float Upgrade
    {
        get
        {
            return upgrade * GymSceneManager.Instance.currentOutcomeRate;
        }
    }

    public AirConditionClass(int lv, float upgrade, float extra_speed_rate)
    {
        this.lv = lv;
        this.upgrade = upgrade;
        this.extra_speed_rate = extra_speed_rate;
    }
}
