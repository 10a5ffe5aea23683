/// <summary>
/// Holds one task's settings. Both constructors cast the integer type and bonus codes to TaskType
/// and BonusType, and C# does not check that a cast number matches a defined member. The shorter
/// constructor leaves all three prerequisite task IDs at 0.
/// </summary>
public class TaskClass
{
    public int TaskID;
    public TaskType TaskType;
    public int TaskParam;
    public BonusType BonusType;
    public float BonusParam;
    /// <summary>
    /// 前置任务ID1
    /// </summary>
    public int PreviousTaskID1;
    /// <summary>
    /// 前置任务ID2
    /// </summary>
    public int PreviousTaskID2;
    /// <summary>
    /// 前置任务ID3
    /// </summary>
    public int PreviousTaskID3;

    public TaskClass(int pTaskID, int pTaskType, int pTaskParam, int pBonusType, float pBonusParam)
    {
        TaskID = pTaskID;
        TaskType = (TaskType)pTaskType;
        TaskParam = pTaskParam;
        BonusType = (BonusType)pBonusType;
        BonusParam = pBonusParam;
    }

    public TaskClass(int pTaskID, int pTaskType, int pTaskParam, int pBonusType, float pBonusParam, int pPreviousTaskID1, int pPreviousTaskID2, int pPreviousTaskID3)
    {
        TaskID = pTaskID;
        TaskType = (TaskType)pTaskType;
        TaskParam = pTaskParam;
        BonusType = (BonusType)pBonusType;
        BonusParam = pBonusParam;
        PreviousTaskID1 = pPreviousTaskID1;
        PreviousTaskID2 = pPreviousTaskID2;
        PreviousTaskID3 = pPreviousTaskID3;
    }
}
