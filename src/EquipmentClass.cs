/// <summary>
/// Holds one level's values and count; Upgrade returns the stored value times the scene manager's
/// current outcome rate on each read.
/// </summary>
public class EquipmentClass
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

    public EquipmentClass(int pLv, float pUpgrade, int pCount)
    {
        lv = pLv;
        upgrade = pUpgrade;
        count = pCount;
    }
}
