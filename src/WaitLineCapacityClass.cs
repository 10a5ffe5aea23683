/// <summary>
/// Holds one level's values and a count; Upgrade returns the stored value times the scene manager's
/// current outcome rate on each read.
/// </summary>
public class WaitLineCapacityClass
{
    public int lv;
    private float upgrade;
    public int count;

    public float Upgrade
    {
        get
        {
            return upgrade * GymSceneManager.Instance.currentOutcomeRate;
        }
    }

    public WaitLineCapacityClass(int lv, float upgrade, int count)
    {
        this.lv = lv;
        this.upgrade = upgrade;
        this.count = count;
    }
}
