/// <summary>
/// Holds one level's values with a gap; Upgrade returns the stored value times the current outcome
/// rate, recomputed on each read.
/// </summary>
public class NewComeFrequencyClass
{
    public int lv;
    private float upgrade;
    public float gap;

    public float Upgrade
    {
        get
        {
            return upgrade * GymSceneManager.Instance.currentOutcomeRate;
        }
    }

    public NewComeFrequencyClass(int lv, float upgrade, float gap)
    {
        this.lv = lv;
        this.upgrade = upgrade;
        this.gap = gap;
    }
}
