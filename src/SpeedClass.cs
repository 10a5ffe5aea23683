/// <summary>
/// Holds one level's values with a time; Upgrade is the stored value times the current outcome
/// rate, read live.
/// </summary>
public class SpeedClass
{
    public int lv;
    private float upgrade;
    public float time;

    public float Upgrade
    {
        get
        {
            return upgrade * GymSceneManager.Instance.currentOutcomeRate;
        }
    }

    public SpeedClass(int pLv, float pUpgrade, float pTime)
    {
        lv = pLv;
        upgrade = pUpgrade;
        time = pTime;
    }
}
