/*
 * Drives one gym customer through a state machine kept in currentCustomerStatus: walking or
 * standing in the queue, running a waypoint path to an assigned piece of equipment, training until
 * trainTime, holding a short completion pose, then walking a path to the exit. Update does the
 * work each frame: it turns the emotion bubble to face the camera, rolls random emotion sprites on
 * a timer, steers RootTransform along currentPathPointList and counts the train and completion
 * timers. Public commands such as RunToEquipment and StandInWaitingLine start phases, and the
 * class reports back to GymSceneManager through FinishTrain, CompleteTrain and WalkOutComplete.
 * Animator triggers and integer parameters pick the animations. DOTween sequences delay or clear
 * visual effects and target either the sprite renderer or this component, so each group can be
 * killed together.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public enum CustomerStatus
{
    None,
    WaitInLineStand,
    WaitInLineWalk,
    RunToEquipment,
    WaitForEquipment,
    Train,
    Complete,
    WalkOut,
}

public class CustomerController : MonoBehaviour
{
    public Animator animator;
    /// <summary>
    /// Parameter and trigger names are hashed once per instance, so each Animator call below uses
    /// the int overload instead of a string lookup.
    /// </summary>
    private readonly int speedRateStr = Animator.StringToHash("SpeedRate");
    private readonly int isWalkWhenWaitingStr = Animator.StringToHash("IsWalkWhenWaiting");
    private readonly int triggerStartRunToEquipment = Animator.StringToHash("StartRunToEquipment");
    private readonly int triggerStartTrain = Animator.StringToHash("StartTrain");
    private readonly int triggerCompleteTrain = Animator.StringToHash("CompleteTrain");
    private readonly int triggerStartWalkOut = Animator.StringToHash("StartWalkOut");
    private readonly int trainIndexStr = Animator.StringToHash("TrainIndex");
    private readonly int walkSpeedRateStr = Animator.StringToHash("WalkSpeedRate");
    private readonly int idleIndexStr = Animator.StringToHash("IdleIndex");
    private readonly int walkIndexStr = Animator.StringToHash("WalkIndex");
    private readonly int completeIndexStr = Animator.StringToHash("CompleteIndex");
    private readonly int triggerBackToIdle = Animator.StringToHash("BackToIdle");
    private readonly int triggerInitialize = Animator.StringToHash("Initialize");
    /// <summary>
    /// Root position seen on the last moving frame. Update diffs against it to get the facing
    /// direction and the distance walked on the current segment, and refreshes it only in moving
    /// states.
    /// </summary>
    private Vector3 previousPosition;
    [HideInInspector]
    public int CustomerIndex;
    [HideInInspector]
    public Transform CustomerMotionTransform;
    [HideInInspector]
    public SpriteRenderer CustomerMotionSpriteRenderer;
    [HideInInspector]
    public int CurrentEquipmentIndex = -1;
    [HideInInspector]
    public Transform RootTransform;
    public Transform BellRootTransform;
    public Transform HulaRootTransform;
    /// <summary>
    /// Copy of the equipment spawned onto the body for BarBell, KettleBell, HulaHoop and AbWheel,
    /// and null for other types. TrainComplete destroys it again.
    /// </summary>
    private GameObject equipmentOnBodyGameObject;
    private EquipmentType equipmentType;

    /// <summary>
    /// Waypoints of the active walk. RunPath stores the caller's list itself, so later changes to
    /// that list affect the walk in progress.
    /// </summary>
    private List<Vector3> currentPathPointList;

    /// <summary>
    /// Train animation number from GetTrainIndexByEquipmentType. StartTrain and StartTrainInstant
    /// use it for the TrainIndex parameter, the state name and the on-body equipment pose.
    /// </summary>
    private int trainActionIndex = -1;

    /// <summary>
    /// Index of the waypoint being walked toward. A value of -1 means no active path, which makes
    /// Update return early in the moving states.
    /// </summary>
    private int currentPathTargetIndex = -1;

    /// <summary>
    /// Length of the current segment and the distance walked on it so far. The segment counts as
    /// reached once the accumulated distance meets its length.
    /// </summary>
    private float stepPathLength;
    private float stepPathAccumulate;

    private CustomerStatus currentCustomerStatus;
    public CustomerStatus CustomerStatus => currentCustomerStatus;

    /// <summary>
    /// The field initializer reads this once, when the component is created, so
    /// DBManager.SpeedTable must already hold entry 1 at that point.
    /// </summary>
    private readonly float trainTime = DBManager.SpeedTable[1].time;
    /// <summary>
    /// Seconds of the completion pose before the walk out, counted in the same speed-scaled time as
    /// training.
    /// </summary>
    private readonly float completeTime = 0.8f;

    /// <summary>
    /// Shared by the Train and Complete phases. Update resets it when training finishes, so the
    /// completion pose counts from zero.
    /// </summary>
    private float timeAccumulate;
    /// <summary>
    /// Time since the last emotion roll, shared by the queue and training phases and zeroed when
    /// training starts.
    /// </summary>
    private float motionAccumulate;

    /// <summary>
    /// Speed multipliers set by SetGymSpeedRate and SetOutGymSpeedRate, where 1 is normal speed.
    /// </summary>
    private float baseGymSpeedRate = 1;
    private float baseOutGymSpeedRate = 1;

    /// <summary>
    /// World-space shift that StartTrain applies so the body sits on the equipment. Resetting
    /// transform.localPosition clears it.
    /// </summary>
    private Vector3 trainOffsetPosition = Vector3.zero;

    public Animator EquipmentAnimator;
    public Transform EquipmentTransform;

    /// <summary>
    /// Seeding previousPosition with the current root position means the first moving frame sees no
    /// jump, unless the root is moved before then. Without a jump, that frame neither turns the
    /// customer nor adds distance to the path step.
    /// </summary>
    private void Start()
    {
        if (RootTransform)
            previousPosition = RootTransform.localPosition;
        motionAccumulate = 0;
        animator.SetTrigger(triggerInitialize);
    }

    /// <summary>
    /// 等待队列时随机得到的情绪图片
    /// </summary>
    public Sprite GetRandomWaitInLineMotionSprite()
    {
        // Random.Range with ints excludes the upper bound, so this yields 1 to 4 and the default
        // branch is never reached.
        var value = Random.Range(1, 5);
        switch (value)
        {
            case 1:
                return GymSceneManager.Instance.MotionHappySprite;
            case 2:
                return GymSceneManager.Instance.MotionEngrySprite;
            case 3:
                return GymSceneManager.Instance.MotionDisappointSprite;
            case 4:
                return GymSceneManager.Instance.MotionImPatientSprite;
            default:
                return null;
        }
    }

    /// <summary>
    /// 锻炼中随机得到的情绪图片
    /// </summary>
    private Sprite GetRandomTrainMotionSprite()
    {
        // Yields 1 or 2, so the default branch is never reached.
        var value = Random.Range(1, 3);
        switch (value)
        {
            case 1:
                return GymSceneManager.Instance.MotionDisappointSprite;
            case 2:
                return GymSceneManager.Instance.MotionFightingSprite;
            default:
                return null;
        }
    }

    /// <summary>
    /// 锻炼完成时得到的情绪图片
    /// </summary>
    private Sprite GetRandomTrainCompleteMotionSprite()
    {
        // Yields 1 or 2, so the default branch is never reached.
        var value = Random.Range(1, 3);
        switch (value)
        {
            case 1:
                return GymSceneManager.Instance.MotionHappySprite;
            case 2:
                return GymSceneManager.Instance.MotionHeartSprite;
            default:
                return null;
        }
    }

    /// <summary>
    /// 显示等待排队时的情绪图
    /// </summary>
    public void ShowWaitMotion()
    {
        //特定概率显示这个动画
        if (Random.value <= ConstDefine.MotionWaitRate)
        {
            // Pops the bubble in from zero to 0.15 scale over 0.2 s. The tween targets the
            // renderer, so DOTween.Kill on the renderer stops it along with the pending clear.
            CustomerMotionSpriteRenderer.sprite = GetRandomWaitInLineMotionSprite();
            CustomerMotionSpriteRenderer.transform.localScale = Vector3.zero;
            CustomerMotionSpriteRenderer.transform.DOScale(0.15f, 0.2f).SetTarget(CustomerMotionSpriteRenderer).SetEase(Ease.OutBack);

            //4秒后清除图片
            var clearSequence = DOTween.Sequence();
            clearSequence.AppendInterval(ConstDefine.MotionWaitLast);
            clearSequence.AppendCallback(() =>
            {
                // The renderer may be destroyed before the interval ends, because OnDestroy only
                // kills tweens that target this component.
                if (CustomerMotionSpriteRenderer)
                    CustomerMotionSpriteRenderer.sprite = null;
            });
            clearSequence.SetTarget(CustomerMotionSpriteRenderer);
        }
        else
        {
            if (CustomerMotionSpriteRenderer)
                CustomerMotionSpriteRenderer.sprite = null;
        }
    }

    /// <summary>
    /// 显示锻炼动画
    /// </summary>
    public void ShowTrainMotion()
    {
        //特定概率显示这个动画
        if (Random.value <= ConstDefine.MotionTrainRate)
        {
            CustomerMotionSpriteRenderer.sprite = GetRandomTrainMotionSprite();
            CustomerMotionSpriteRenderer.transform.localScale = Vector3.zero;
            CustomerMotionSpriteRenderer.transform.DOScale(0.15f, 0.2f).SetTarget(CustomerMotionSpriteRenderer).SetEase(Ease.OutBack);

            //3秒后清除图片
            var clearSequence = DOTween.Sequence();
            clearSequence.AppendInterval(ConstDefine.MotionTrainLast);
            clearSequence.AppendCallback(() =>
            {
                if (CustomerMotionSpriteRenderer)
                    CustomerMotionSpriteRenderer.sprite = null;
            });
            clearSequence.SetTarget(CustomerMotionSpriteRenderer);
        }
        else
        {
            if (CustomerMotionSpriteRenderer)
                CustomerMotionSpriteRenderer.sprite = null;
        }
    }

    /// <summary>
    /// 显示锻炼完的动画
    /// </summary>
    public void ShowCompleteMotion()
    {
        //小概率显示这个动画
        if (Random.value <= ConstDefine.MotionTrainCompleteRate)
        {
            // No clear sequence follows here, so this bubble stays until a later Show call changes
            // the sprite.
            CustomerMotionSpriteRenderer.sprite = GetRandomTrainCompleteMotionSprite();
            CustomerMotionSpriteRenderer.transform.localScale = Vector3.zero;
            CustomerMotionSpriteRenderer.transform.DOScale(0.15f, 0.2f).SetTarget(CustomerMotionSpriteRenderer).SetEase(Ease.OutBack);
        }
        else
        {
            CustomerMotionSpriteRenderer.sprite = null;
        }
    }

    private void Update()
    {

        // Copying the camera's rotation keeps the emotion bubble facing the camera while the body
        // turns.
        if (CustomerMotionTransform)
        {
            CustomerMotionTransform.rotation = GymSceneManager.Instance.MainCamera.transform.rotation;
        }

        if (currentCustomerStatus == CustomerStatus.WaitInLineStand || currentCustomerStatus == CustomerStatus.WaitInLineWalk)
        {
            // Subtracting the gap instead of zeroing keeps the leftover time. For example, a 5 s
            // gap with 5.02 s accumulated carries 0.02 s into the next interval.
            motionAccumulate += Time.deltaTime;
            if (motionAccumulate >= ConstDefine.MotionWaitGap)
            {
                motionAccumulate -= ConstDefine.MotionWaitGap;
                ShowWaitMotion();
            }
        }
        else if (currentCustomerStatus == CustomerStatus.Train)
        {
            motionAccumulate += Time.deltaTime;
            if (motionAccumulate >= ConstDefine.MotionTrainGap)
            {
                motionAccumulate -= ConstDefine.MotionTrainGap;
                ShowTrainMotion();
            }
        }



        //需要排队情况的逻辑
        if (currentCustomerStatus == CustomerStatus.WaitInLineWalk || currentCustomerStatus == CustomerStatus.RunToEquipment || currentCustomerStatus == CustomerStatus.WalkOut)
        {
            //朝向跑动中的方向
            if (RootTransform.localPosition != previousPosition)
            {
                // Turns toward the last movement direction, covering 10*deltaTime of the remaining
                // angle each frame, about a sixth at 60 fps. The inequality check above keeps
                // LookRotation from receiving a zero vector.
                RootTransform.rotation = Quaternion.Slerp(RootTransform.rotation, Quaternion.LookRotation((RootTransform.localPosition - previousPosition).normalized), 10f * Time.deltaTime);
                // This distance is added before this frame's move below, so the step counter
                // trails the real position by one frame.
                stepPathAccumulate += Vector3.Distance(RootTransform.localPosition, previousPosition);
                previousPosition = RootTransform.localPosition;
            }
        }

        switch (currentCustomerStatus)
        {
            case CustomerStatus.WaitInLineWalk:
            case CustomerStatus.RunToEquipment:
            case CustomerStatus.WalkOut:
                // Running to equipment scales with the gym speed rate. Queue walking and walking
                // out both scale with the out-of-gym rate.
                float targetSpeedRate;
                if (currentCustomerStatus == CustomerStatus.RunToEquipment)
                    targetSpeedRate = ConstDefine.BaseRunSpeed * baseGymSpeedRate;
                else
                    targetSpeedRate = ConstDefine.BaseWalkSpeed * baseOutGymSpeedRate;


                // A negative index means the path has finished or was never set. The return leaves
                // Update entirely.
                if (currentPathTargetIndex < 0 || currentPathTargetIndex > currentPathPointList.Count)
                {
                    return;
                }
                if (currentCustomerStatus == CustomerStatus.WaitInLineWalk)
                {
                    // A customer who is not in the queue gets -1 here, which fails both tests
                    // below, so it does not move.
                    var currentCustomerInLineIndex = GymSceneManager.Instance.queueCustomerList.IndexOf(this);
                    // The front customer always walks. Anyone else moves only while farther than
                    // one body size from the customer ahead.
                    if (currentCustomerInLineIndex == 0 || (currentCustomerInLineIndex >= 1 && Vector3.Distance(RootTransform.localPosition, GymSceneManager.Instance.queueCustomerList[currentCustomerInLineIndex - 1].RootTransform.localPosition) > ConstDefine.CustomerBodySize))
                    {
                        // A step of speed times deltaTime toward the current waypoint.
                        var targetPosition = RootTransform.localPosition + (currentPathPointList[currentPathTargetIndex] - RootTransform.localPosition).normalized * targetSpeedRate * Time.deltaTime;
                        //有前方有人的状态
                        if (currentCustomerInLineIndex == 0)
                        {
                            RootTransform.localPosition = targetPosition;
                        }
                        else
                        {
                            var forwardPosition = GymSceneManager.Instance.queueCustomerList[currentCustomerInLineIndex - 1].RootTransform.localPosition;
                            if (Vector3.Distance(targetPosition, forwardPosition) < ConstDefine.CustomerBodySize)
                            {
                                // If the step would end within one body size of the customer
                                // ahead, the position is pulled back toward the old position by
                                // 30% of the overlap. For example, with a body size of 1 and a
                                // step ending 0.9 away, the overlap is 0.1 and the pull-back is
                                // 0.03.
                                var deltaDistance = ConstDefine.CustomerBodySize - Vector3.Distance(targetPosition, forwardPosition);
                                RootTransform.localPosition = targetPosition + (RootTransform.localPosition - targetPosition).normalized * deltaDistance * 0.3f;
                            }
                            else
                            {
                                RootTransform.localPosition = targetPosition;
                            }
                        }
                    }
                }
                else
                {
                    RootTransform.localPosition += (currentPathPointList[currentPathTargetIndex] - RootTransform.localPosition).normalized * targetSpeedRate * Time.deltaTime;
                }


                // A segment ends when the walked distance reaches its length or the root lands on
                // the waypoint. Snapping to the waypoint removes any overshoot before the next
                // segment starts.
                if (stepPathAccumulate >= stepPathLength || RootTransform.localPosition == currentPathPointList[currentPathTargetIndex])
                {
                    RootTransform.localPosition = currentPathPointList[currentPathTargetIndex];
                    if (currentPathTargetIndex < currentPathPointList.Count - 1)
                    {
                        stepPathAccumulate = 0;
                        // For example, on path A, B, C, reaching B sets the step length to the
                        // B-to-C distance and targets C. Reaching C then goes to FinishPath.
                        stepPathLength = Vector3.Distance(currentPathPointList[currentPathTargetIndex], currentPathPointList[currentPathTargetIndex + 1]);
                        currentPathTargetIndex++;
                    }
                    else
                    {
                        FinishPath();
                        // This reset runs after FinishPath returns, so it also clears any path
                        // that FinishPath's calls might start.
                        currentPathTargetIndex = -1;
                    }
                }
                break;
            case CustomerStatus.Train:
                // Scaled by the gym speed rate, so a rate of 2 finishes training in half the real
                // time.
                timeAccumulate += Time.deltaTime * baseGymSpeedRate;

                if (timeAccumulate >= trainTime)
                {
                    // TrainComplete runs before the status change and FinishTrain. By the time the
                    // scene manager is told, the on-body equipment is already back and the status
                    // is Complete.
                    TrainComplete();
                    currentCustomerStatus = CustomerStatus.Complete;
                    GymSceneManager.Instance.FinishTrain(this);
                    timeAccumulate = 0;
                }
                if (equipmentType == EquipmentType.PecDesk && EquipmentAnimator)
                {
                    // StartTrain freezes the equipment animator, and this line scrubs it to the
                    // customer's loop position plus 0.1, wrapped to the range 0 to 1. For example,
                    // a normalizedTime of 2.95 gives 3.05 % 1 = 0.05.
                    EquipmentAnimator.SetFloat("Process", (animator.GetCurrentAnimatorStateInfo(0).normalizedTime + 0.1f) % 1);
                }
                break;
            case CustomerStatus.Complete:
                timeAccumulate += Time.deltaTime * baseGymSpeedRate;

                if (timeAccumulate >= completeTime)
                {
                    // The exit path is requested by CurrentEquipmentIndex, so that field must
                    // still hold the equipment just used. timeAccumulate is not reset here, and
                    // FinishPath zeroes it on the next arrival at equipment.
                    GymSceneManager.Instance.CompleteTrain(this);
                    RunPath(GymSceneManager.Instance.GetPathToExit(CurrentEquipmentIndex));
                    // The status is set before WalkOut, so the next Update already steers along
                    // the exit path.
                    currentCustomerStatus = CustomerStatus.WalkOut;
                    WalkOut();
                }
                break;
        }
    }

    /// <summary>
    /// 开始排队等待开始训练，摇摆
    /// </summary>
    public void WalkInWaitingLine()
    {
        // The walk animation is randomized only on entering the state, so repeated calls keep the
        // same walk.
        if (currentCustomerStatus != CustomerStatus.WaitInLineWalk)
        {
            animator.SetInteger(walkIndexStr, Random.Range(1, 4));
            animator.SetBool(isWalkWhenWaitingStr, true);
        }
        currentCustomerStatus = CustomerStatus.WaitInLineWalk;
    }

    public void PlayRandomIdle()
    {
        // Plays one of the states Idle1 to Idle5, starting between 20% and 80% of the clip, so
        // customers spawned together do not move in step.
        animator.Play("Idle" + Random.Range(1, 6), 0, Random.Range(0.2f, 0.8f));
    }

    /// <summary>
    /// 站在排队队伍中
    /// </summary>
    public void StandInWaitingLine()
    {
        // The idle animation is randomized only on entering the state, so repeated calls keep the
        // same idle.
        if (currentCustomerStatus != CustomerStatus.WaitInLineStand)
        {
            animator.SetInteger(idleIndexStr, Random.Range(1, 6));
            animator.SetBool(isWalkWhenWaitingStr, false);
        }
        currentCustomerStatus = CustomerStatus.WaitInLineStand;
    }

    /// <summary>
    /// 开始跑向器械
    /// </summary>
    public void RunToEquipment(int pEquipmentIndex, EquipmentType pEquipmentType)
    {
        // The type and action index must be set here because StartTrain branches on both when the
        // path ends.
        equipmentType = pEquipmentType;
        CurrentEquipmentIndex = pEquipmentIndex;
        trainActionIndex = GetTrainIndexByEquipmentType(pEquipmentType);
        animator.SetTrigger(triggerStartRunToEquipment);
        RunPath(GymSceneManager.Instance.GetPathToEquipment(pEquipmentIndex));
        currentCustomerStatus = CustomerStatus.RunToEquipment;
        // Clears any training offset and rotation left on this transform. The path itself moves
        // RootTransform.
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Maps each equipment type to a Train animation number from 1 to 20. Because Random.Range
    /// excludes its maximum, BarBell gives 1 or 2, YogaMat 4 to 6, Trampoline 8 to 10, KettleBell
    /// 11 or 12 and BoxingBag 16 to 18.
    /// </summary>
    private int GetTrainIndexByEquipmentType(EquipmentType pEquipmentType)
    {
        switch (pEquipmentType)
        {
            case EquipmentType.BarBell:
                //举重一二级训练动作不一样
                return Random.Range(1, 3);
            case EquipmentType.RunningMachine:
                return 3;
            case EquipmentType.YogaMat:
                return Random.Range(4, 7);
            case EquipmentType.Bicycle:
                return 7;
            case EquipmentType.Trampoline:
                return Random.Range(8, 11);
            case EquipmentType.KettleBell:
                //壶铃一二级训练动作不一样
                return Random.Range(11, 13);
            case EquipmentType.DeclineBench:
                return 13;
            case EquipmentType.HulaHoop:
                return 14;
            case EquipmentType.PecDesk:
                return 15;
            case EquipmentType.BoxingBag:
                return Random.Range(16, 19);
            case EquipmentType.SingleBar:
                return 19;
            case EquipmentType.AbWheel:
                return 20;
        }
        // Unlisted types log an error and return 0.
        Debug.LogError("非法设备种类");
        return 0;
    }

    /// <summary>
    /// 显示加速的特效
    /// </summary>
    public void ShowWorkHardEffect()
    {
        // Does nothing outside the Train status. StartTrain shows the effect itself, since the
        // status is still RunToEquipment while StartTrain runs.
        if (currentCustomerStatus == CustomerStatus.Train)
        {
            GymSceneManager.Instance.ShowDoubleSpeedEffectOnEquipment(CurrentEquipmentIndex);
        }
    }


    /// <summary>
    /// 隐藏加速的特效
    /// </summary>
    public void HideWorkHardEffect()
    {
        if (currentCustomerStatus == CustomerStatus.Train)
        {
            GymSceneManager.Instance.HideDoubleSpeedEffectOnEquipment(CurrentEquipmentIndex);
        }
    }

    /// <summary>
    /// 开始训练
    /// </summary>
    public void StartTrainInstant()
    {
        // Unlike StartTrain, this jumps straight into the training loop. It neither fires the
        // StartTrain trigger nor places on-body equipment, and it relies on trainActionIndex
        // already being set.
        DOTween.Kill(CustomerMotionSpriteRenderer, false);
        //动画起始帧
        var animateRatio = Random.Range(0.2f, 0.8f);
        // The timer is pre-filled by the same ratio as the animation start, so only the rest of
        // trainTime remains. A ratio of 0.5 leaves half.
        timeAccumulate = trainTime * animateRatio;
        animator.Play("Train" + trainActionIndex, 0, animateRatio);
        motionAccumulate = 0;
        ShowTrainMotion();
    }

    /// <summary>
    /// 根据等级替换身上的器械
    /// </summary>
    public void ReplaceEquipmentOnBodyWithLevel(int pLevel)
    {
        // There is nothing to swap unless a piece is currently on the body.
        if (!equipmentOnBodyGameObject)
            return;
        // The prefab name is the type's prefab name followed by the level number.
        var newEquipment = Instantiate(Resources.Load(GymSceneManager.Instance.GetPrefabNameByEquipmentType(equipmentType) + pLevel) as GameObject);
        if (equipmentType == EquipmentType.AbWheel)
        {
            // The AbWheel copy is handed to its controller with BellRootTransform instead of being
            // parented. Other pieces take the old piece's parent and keep their local values.
            newEquipment.GetComponent<ABWheelController>().SetData(BellRootTransform);
        }
        else
        {
            newEquipment.transform.SetParent(equipmentOnBodyGameObject.transform.parent, false);
        }
        // The old piece's local pose carries over. The old piece is then destroyed and the new one
        // takes its place.
        newEquipment.transform.localScale = equipmentOnBodyGameObject.transform.localScale;
        newEquipment.transform.localPosition = equipmentOnBodyGameObject.transform.localPosition;
        newEquipment.transform.localRotation = equipmentOnBodyGameObject.transform.localRotation;
        Destroy(equipmentOnBodyGameObject);
        equipmentOnBodyGameObject = newEquipment;
    }

    /// <summary>
    /// 开始训练
    /// </summary>
    public void StartTrain()
    {
        motionAccumulate = 0;
        // Cancels any pending bubble pop or clear before the training bubble roll.
        DOTween.Kill(CustomerMotionSpriteRenderer, false);
        ShowTrainMotion();
        animator.SetTrigger(triggerStartTrain);
        animator.SetInteger(trainIndexStr, trainActionIndex);

        trainOffsetPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        // Both are zeroed before each branch sets its own facing and offset.
        transform.localPosition = Vector3.zero;
        switch (equipmentType)
        {
            case EquipmentType.BarBell:
                // BarBell turns RootTransform, while every other branch that sets a facing turns
                // this transform.
                RootTransform.rotation = Quaternion.LookRotation(new Vector3(0, 0, -1));
                var equipmentOnBodySequenceBell = DOTween.Sequence();
                // The bar appears 0.4 s of animation time into the start, so the delay shrinks
                // with speed: a rate of 2 gives 0.2 s. This sequence has no target, so the
                // DOTween.Kill(this) calls do not stop it.
                equipmentOnBodySequenceBell.AppendInterval(0.4f / baseGymSpeedRate);
                equipmentOnBodySequenceBell.AppendCallback(() =>
                {
                    GymSceneManager.Instance.HideEquipmentByIndex(CurrentEquipmentIndex);
                    var level = GymSceneManager.Instance.GetEquipmentLevelByIndex(CurrentEquipmentIndex);
                    equipmentOnBodyGameObject = Instantiate(Resources.Load(GymSceneManager.Instance.GetPrefabNameByEquipmentType(EquipmentType.BarBell) + level) as GameObject);
                    equipmentOnBodyGameObject.transform.SetParent(BellRootTransform, false);
                    equipmentOnBodyGameObject.transform.localScale = new Vector3(0.35f, 0.275f, 0.275f);
                    // Hand-tuned pose for action 1. Action 2 uses the same rotation at a different
                    // position.
                    if (trainActionIndex == 1)
                    {
                        equipmentOnBodyGameObject.transform.localPosition = new Vector3(0.171f, 0.165f, 0.120f);
                        equipmentOnBodyGameObject.transform.localRotation = Quaternion.Euler(4.6f, 0, 21.9f);
                    }
                    else
                    {
                        equipmentOnBodyGameObject.transform.localPosition = new Vector3(0.458f, 0.212f, 0.092f);
                        equipmentOnBodyGameObject.transform.localRotation = Quaternion.Euler(4.6f, 0, 21.9f);
                    }
                });
                break;
            case EquipmentType.RunningMachine:
                RootTransform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
                var runningMachineLevel = GymSceneManager.Instance.GetEquipmentLevelByIndex(CurrentEquipmentIndex);
                // Level 1 lifts the body by 0.25 and any other level by 0.7.
                trainOffsetPosition = new Vector3(0, runningMachineLevel == 1 ? 0.25f : 0.7f, 0);
                break;
            case EquipmentType.YogaMat:
                if (trainActionIndex == 4 || trainActionIndex == 6)
                {
                    transform.rotation = Quaternion.LookRotation(new Vector3(-1, 0, 0));
                }
                else
                {
                    transform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
                }
                break;
            case EquipmentType.Bicycle:
                transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, 1));
                trainOffsetPosition = new Vector3(-0.24f, 0f, 0);
                break;
            case EquipmentType.Trampoline:
                transform.rotation = Quaternion.LookRotation(new Vector3(1f, 0, 0));
                trainOffsetPosition = new Vector3(0f, 0.5f, 0f);
                break;
            case EquipmentType.KettleBell:
                transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, -1));

                // Same delayed spawn as the bar, also without a target.
                var equipmentOnBodySequence = DOTween.Sequence();
                equipmentOnBodySequence.AppendInterval(0.4f / baseGymSpeedRate);
                equipmentOnBodySequence.AppendCallback(() =>
                {
                    GymSceneManager.Instance.HideEquipmentByIndex(CurrentEquipmentIndex);
                    var level = GymSceneManager.Instance.GetEquipmentLevelByIndex(CurrentEquipmentIndex);
                    equipmentOnBodyGameObject = Instantiate(Resources.Load(GymSceneManager.Instance.GetPrefabNameByEquipmentType(EquipmentType.KettleBell) + level) as GameObject);
                    // With worldPositionStays true, the kettlebell keeps its world scale under
                    // BellRootTransform, whereas the bar's scale is set explicitly. Position and
                    // rotation are then overwritten in local space.
                    equipmentOnBodyGameObject.transform.SetParent(BellRootTransform, true);
                    if (trainActionIndex == 11)
                    {
                        equipmentOnBodyGameObject.transform.localPosition = new Vector3(-0.279f, 0.546f, 0.059f);
                        equipmentOnBodyGameObject.transform.localRotation = Quaternion.Euler(0, -4.340001f, -144f);
                    }
                    else
                    {
                        equipmentOnBodyGameObject.transform.localPosition = new Vector3(-0.101f, 0.538f, 0.331f);
                        equipmentOnBodyGameObject.transform.localRotation = Quaternion.Euler(21.346f, 11.363f, -148.03f);
                    }
                });
                break;
            case EquipmentType.DeclineBench:
                trainOffsetPosition = new Vector3(-0.2f, 0.85f, 0f);
                transform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
                break;
            case EquipmentType.HulaHoop:
                // The hoop moves onto the body at once, with no delay, under HulaRootTransform at
                // 0.8 scale.
                GymSceneManager.Instance.HideEquipmentByIndex(CurrentEquipmentIndex);
                transform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
                var hulaHoopLevel = GymSceneManager.Instance.GetEquipmentLevelByIndex(CurrentEquipmentIndex);
                equipmentOnBodyGameObject = Instantiate(Resources.Load(GymSceneManager.Instance.GetPrefabNameByEquipmentType(EquipmentType.HulaHoop) + hulaHoopLevel) as GameObject);
                equipmentOnBodyGameObject.transform.SetParent(HulaRootTransform, false);
                equipmentOnBodyGameObject.transform.localPosition = Vector3.zero;
                equipmentOnBodyGameObject.transform.localScale = Vector3.one * 0.8f;
                break;
            case EquipmentType.PecDesk:
                transform.rotation = Quaternion.LookRotation(new Vector3(-1, 0, 0));
                trainOffsetPosition = new Vector3(-0.74f, 0f, 0);
                // A speed of 0 freezes the equipment animator, so Update can drive its Process
                // parameter from the customer's animation.
                EquipmentAnimator = GymSceneManager.Instance.GetEquipmentByIndex(CurrentEquipmentIndex).GetComponent<Animator>();
                EquipmentAnimator.speed = 0;

                break;
            case EquipmentType.BoxingBag:
                transform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
                // Stored so BoxingHit can shake it.
                EquipmentTransform = GymSceneManager.Instance.GetEquipmentByIndex(CurrentEquipmentIndex).transform;
                break;
            case EquipmentType.SingleBar:
                transform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
                trainOffsetPosition = new Vector3(-0.3f, 0.6f, 0f);
                break;
            case EquipmentType.AbWheel:
                trainOffsetPosition = new Vector3(-1.35f, 0f, 0f);
                transform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
                var equipmentOnBodySequenceWheel = DOTween.Sequence();
                // Targeted at this customer, so OnDestroy can stop it before the wheel appears.
                equipmentOnBodySequenceWheel.SetTarget(this);
                equipmentOnBodySequenceWheel.AppendInterval(0.4f / baseGymSpeedRate);
                equipmentOnBodySequenceWheel.AppendCallback(() =>
                {
                    GymSceneManager.Instance.HideEquipmentByIndex(CurrentEquipmentIndex);
                    var level = GymSceneManager.Instance.GetEquipmentLevelByIndex(CurrentEquipmentIndex);
                    equipmentOnBodyGameObject = Instantiate(Resources.Load(GymSceneManager.Instance.GetPrefabNameByEquipmentType(EquipmentType.AbWheel) + level) as GameObject);
                    // The wheel is not parented here. Its controller receives BellRootTransform
                    // instead.
                    equipmentOnBodyGameObject.transform.GetComponent<ABWheelController>().SetData(BellRootTransform);
                });
                break;
        }

        // The offset is added in world space after the local reset, so it does not turn with the
        // customer's facing.
        transform.position += trainOffsetPosition;
        // ShowWorkHardEffect would do nothing yet, because the status becomes Train only after
        // this method returns. An active speed-up is therefore shown here directly.
        if (GymSceneManager.Instance.isDoublingSpeed)
            GymSceneManager.Instance.ShowDoubleSpeedEffectOnEquipment(CurrentEquipmentIndex);
    }

    public void BoxingHit()
    {
        if (EquipmentTransform)
        {
            // Shakes the stored equipment for 0.7 s, up to 10 degrees on X and Z, with vibrato 10,
            // randomness 90 and fade-out. Earlier shakes are not killed first.
            EquipmentTransform.DOShakeRotation(0.7f, new Vector3(10, 0, 10), 10, 90, true).SetTarget(EquipmentTransform);
        }
    }


    /// <summary>
    /// 锻炼完成
    /// </summary>
    public void TrainComplete()
    {
        // Clears the training offset before the completion pose.
        transform.localPosition = Vector3.zero;
        DOTween.Kill(CustomerMotionSpriteRenderer, false);
        ShowCompleteMotion();
        animator.SetInteger(completeIndexStr, Random.Range(1, 4));
        animator.SetTrigger(triggerCompleteTrain);

        //设备在身上的情况要重置回到器械上
        if (equipmentType == EquipmentType.BarBell || equipmentType == EquipmentType.KettleBell ||
            equipmentType == EquipmentType.HulaHoop || equipmentType == EquipmentType.AbWheel)
        {
            // Shows the scene copy hidden in StartTrain again and destroys the body copy, so only
            // one is visible.
            GymSceneManager.Instance.ShowEquipmentByIndex(CurrentEquipmentIndex);
            if (equipmentOnBodyGameObject)
            {
                Destroy(equipmentOnBodyGameObject);
                equipmentOnBodyGameObject = null;
            }
        }
        // Pairs with the effect StartTrain shows when a speed-up is active.
        if (GymSceneManager.Instance.isDoublingSpeed)
            GymSceneManager.Instance.HideDoubleSpeedEffectOnEquipment(CurrentEquipmentIndex);

    }

    /// <summary>
    /// 走出健身房
    /// </summary>
    public void WalkOut()
    {
        // Clears the local offset and rotation left from training before the exit walk.
        animator.SetTrigger(triggerStartWalkOut);
        transform.localRotation = Quaternion.identity;
        transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// 设置health gym game速度因素
    /// </summary>
    public void SetGymSpeedRate(float pGymSpeedRate)
    {
        // Affects run speed, the train and complete timers, on-body spawn delays and the
        // animator's SpeedRate. A sequence that is already scheduled keeps its old delay.
        baseGymSpeedRate = pGymSpeedRate;
        animator.SetFloat(speedRateStr, pGymSpeedRate);
    }

    /// <summary>
    /// 设置out gym走动的速度
    /// </summary>
    public void SetOutGymSpeedRate(float pOutGymSpeedRate)
    {
        // Governs both queue walking and walking out, plus the animator's WalkSpeedRate.
        baseOutGymSpeedRate = pOutGymSpeedRate;
        animator.SetFloat(walkSpeedRateStr, pOutGymSpeedRate);
    }

    /// <summary>
    /// 按照路径点奔跑
    /// </summary>
    public void RunPath(List<Vector3> pPathPointList)
    {
        // A path needs at least two points. Shorter lists are ignored and the previous path state
        // stays as it was.
        if (pPathPointList.Count < 2)
        {
            return;
        }
        currentPathPointList = pPathPointList;
        // The walk starts at point 0 and heads for point 1.
        currentPathTargetIndex = 1;
        RootTransform.localPosition = pPathPointList[0];
        stepPathLength = Vector3.Distance(pPathPointList[0], pPathPointList[1]);
        stepPathAccumulate = 0;
    }

    public void RunToTerminalInstant()
    {
        // Moves the customer to the end of the path and targets its last point, without changing
        // the status. The arrival check in Update then ends the path on the next frame.
        RootTransform.localPosition = currentPathPointList[currentPathPointList.Count - 1];
        currentPathTargetIndex = currentPathPointList.Count - 1;
    }

    /// <summary>
    /// 完成移动路径
    /// </summary>
    public void FinishPath()
    {
        // StartTrain runs while the status is still RunToEquipment, and the timer is zeroed
        // afterwards.
        if (currentCustomerStatus == CustomerStatus.RunToEquipment)
        {
            StartTrain();
            currentCustomerStatus = CustomerStatus.Train;
            timeAccumulate = 0;
        }
        else if (currentCustomerStatus == CustomerStatus.WaitInLineWalk)
        {
            StandInWaitingLine();
        }
        // This is a separate if rather than an else-if. The earlier branches have already moved
        // the status to Train or WaitInLineStand, so only a walk-out arrival reaches it.
        if (currentCustomerStatus == CustomerStatus.WalkOut)
        {
            GymSceneManager.Instance.WalkOutComplete(this);
            // A status of None stops Update's movement and timers for this customer.
            currentCustomerStatus = CustomerStatus.None;
        }
    }

    /// <summary>
    /// 开始胜利站立
    /// </summary>
    public void StartVictoryInstant()
    {
        // Plays Complete1 to Complete3 from the start of the clip.
        animator.Play("Complete" + Random.Range(1, 4), 0, 0);
        // Kills earlier victory sequences and any pending AbWheel spawn, which share this target,
        // before scheduling the return to idle after 1.6 s.
        DOTween.Kill(this, false);
        var victorySequence = DOTween.Sequence();
        victorySequence.AppendInterval(1.6f);
        victorySequence.AppendCallback(() =>
        {
            animator.SetTrigger(triggerBackToIdle);
            animator.SetInteger(idleIndexStr, Random.Range(1, 6));
        });
        victorySequence.SetTarget(this);
    }

    public void OnDestroy()
    {
        // Only sequences that target this component stop here. Bubble tweens target the sprite
        // renderer and check that it still exists.
        DOTween.Kill(this, false);
        if (currentCustomerStatus == CustomerStatus.Train && equipmentType == EquipmentType.AbWheel && equipmentOnBodyGameObject)
        {
            //防止提前结束的情况，健腹轮会在开始训练后延迟0.4s生成，如果提前结束，器械便不会销毁
            Destroy(equipmentOnBodyGameObject);
        }
    }
}
