/*
 * Each swimmer steps through Jump, Race and Finish states, driven by StartRace, Update and
 * FinishRace. Finish order is shared through GymSceneManager's swimFinishRaceCount, which sets
 * each rank and the player's rank. Race time comes from saved levels for the player, and from a
 * random range and a difficulty level for the others. The player's speed multiplier rises with
 * Click and decays back to 1 each frame, and it also drives the stroke speed and the splash size.
 * StartCelebration then places the top three on podium spots.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Moves one swimmer through a two-length race: up the lane to z = 23.45, turn, then back to z =
/// -23.45, where it finishes. StartRace() sets speed, and Click() boosts the player only.
/// </summary>
public class CustomerSwimController : MonoBehaviour
{
    public Animator animator;
    [HideInInspector]
    public int swimIndex;
    [HideInInspector]
    public int customerIndex;

    private readonly int triggerStart = Animator.StringToHash("TriggerStart");
    private readonly int triggerFinish = Animator.StringToHash("TriggerFinish");
    private readonly int triggerSwim = Animator.StringToHash("TriggerSwim");
    private readonly int swimSpeedStr = Animator.StringToHash("SwimSpeed");
    private readonly int triggerVictory = Animator.StringToHash("TriggerVictory");
    private readonly int victoryIndexStr = Animator.StringToHash("VictoryIndex");
    [HideInInspector]
    public int rank = -1;
    private CustomerSwimStatus customerSwimStatus;

    /// <summary>
    /// Distance per second at multiplier 1, set by StartRace as 93.8 divided by the race time.
    /// </summary>
    private float speed;
    /// <summary>
    /// Multiplier on speed that starts at 1; only the player's multiplier decays back toward 1.
    /// </summary>
    private float speedRate;
    private float aiSpeedRate;
    private bool isSwimmingUp;

    private GameObject swimEffectGameObject;
    [HideInInspector]
    public bool isPlayer;

    private PlayerSwimEffectController effectController;

    void Update()
    {
        switch(customerSwimStatus)
        {
            // The swimmer stays still during the start sequence until StartRace's timeline
            // switches the state to Race.
            case CustomerSwimStatus.Jump:
                break;
            case CustomerSwimStatus.Race:
                if(isSwimmingUp)
                {
                    //自由泳
                    transform.localPosition += new Vector3(0, 0, speed * speedRate * Time.deltaTime);
                    if(transform.localPosition.z >= ConstDefine.SwimmingPoolTopZ)//到头过后，开始往回游
                    {
                        transform.localRotation = Quaternion.Euler(0, 180f, 0);
                        // Mirrors the overshoot about z = 23.45 (46.9 is twice that), so distance
                        // past the turn counts as already swum back: z 23.6 becomes 23.3.
                        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 46.9f - transform.localPosition.z);
                        isSwimmingUp = false;
                    }
                }
                else
                {
                    transform.localPosition += new Vector3(0, 0, -speed * speedRate * Time.deltaTime);
                    if(transform.localPosition.z <= ConstDefine.SwimmingPoolBottomZ)
                    {
                        // Clamps to the end so that a frame's overshoot does not leave the swimmer
                        // past the finish.
                        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, ConstDefine.SwimmingPoolBottomZ);
                        FinishRace();
                    }
                }

                if(isPlayer)
                {
                    animator.SetFloat(swimSpeedStr, speedRate);
                    if(effectController)
                    {
                        // The effect size grows with the boost: a multiplier of 1.4 gives 0.6, and
                        // 1.67 or more is clamped to 1.
                        var playerEffectRate = (speedRate - 1) * 1.5f;
                        playerEffectRate = Mathf.Clamp(playerEffectRate, 0, 1);
                        effectController.SetEffectSize(playerEffectRate);
                    }
                }
                break;
            case CustomerSwimStatus.Finish:
                break;
        }

        if(isPlayer)
        {
            // Subtracts the excess above 1 times the parameter and the frame time, so the boost
            // fades roughly exponentially. This runs in every state, not only during Race.
            speedRate -= (speedRate - 1) * ConstDefine.SwimClickDecRateParameter * Time.deltaTime;
            if(speedRate <= 1)
                speedRate = 1;
        }
    }

    public void StartRace()
    {
        rank = -1;
        customerSwimStatus = CustomerSwimStatus.Jump;

        // At 1 s a start splash appears 6 units ahead, and at 1.15 s the swimmer drops into the
        // water and starts racing. The speed below is set immediately, not after this timeline.
        var seq = DOTween.Sequence();
        seq.AppendInterval(1f);
        seq.AppendCallback(() =>
        {
            var go = Instantiate(Resources.Load("Prefabs/Effect/swim_start")) as GameObject;
            go.transform.SetParent(transform.parent, false);
            go.transform.localPosition = transform.localPosition + new Vector3(0, 0, 6f);
            Destroy(go, 2.5f);
        });

        seq.AppendInterval(0.15f);
        seq.AppendCallback(() =>
        {
            customerSwimStatus = CustomerSwimStatus.Race;
            transform.localPosition += new Vector3(0,0,6.5f);
            transform.localPosition = new Vector3(transform.localPosition.x, 2.8f, transform.localPosition.z);

            //游泳特效
            var go = Instantiate(Resources.Load("Prefabs/Effect/swim_swimming")) as GameObject;
            go.transform.SetParent(transform, false);
            go.transform.localPosition = new Vector3(0,0, -0.5f);
            swimEffectGameObject = go;
            animator.SetTrigger(triggerSwim);

            if(isPlayer)
            {
                effectController = swimEffectGameObject.GetComponent<PlayerSwimEffectController>();
            }
        });

        //根据总等级和游泳馆等级设置速度
        var dist = 93.8f;
        float swimTime;
        if(isPlayer)
        {
            int totalLevel = 0;
            for(int i = 1; i < 5; i++)
                totalLevel += PlayerPrefs.GetInt("TotalLevel" + i);
            // Levels are summed over TotalLevel1 to TotalLevel4. Each level past the first
            // multiplies the base time by the parameter once.
            swimTime = ConstDefine.SwimBasePlayerFinishTime * Mathf.Pow(ConstDefine.SwimSelfIncreaseByLevelParameter, totalLevel - 1);
        }
        else
        {
            //全部随机
            aiSpeedRate = Random.Range(16f, 20f) / ConstDefine.SwimBaseAIFinishTime;
            // The base AI time cancels out, so the swim time is a random 16 to 20 seconds times
            // the difficulty rate raised to the saved difficulty level (0 when unset).
            swimTime = aiSpeedRate * ConstDefine.SwimBaseAIFinishTime * Mathf.Pow(ConstDefine.SwimDifficultIncreaseRate, PlayerPrefs.GetInt("SwimDifficultyLevel", 0));
            // A higher rate is a longer race, so the stroke plays slower.
            animator.SetFloat(swimSpeedStr, 1 / aiSpeedRate);
        }
        isSwimmingUp = true;
        // For example, an 18.76 s race gives 93.8 / 18.76 = 5 units per second.
        speed = dist / swimTime;
        speedRate = 1;

        animator.SetTrigger(triggerStart);
    }

    void FinishRace()
    {
        customerSwimStatus = CustomerSwimStatus.Finish;
        // All swimmers share this counter, so finish order sets the rank: the first to arrive gets
        // 1.
        GymSceneManager.Instance.swimFinishRaceCount++;
        if(GymSceneManager.Instance.swimFinishRaceCount == 1)
        {
            // Only the first finisher moves the winner plane into its lane, sliding it from z -30
            // to -20 over 0.2 s.
            var goldenPlane = GymSceneManager.Instance.SwimmingPoolWinnerPlane;
            goldenPlane.SetActive(true);
            goldenPlane.transform.localPosition = new Vector3(ConstDefine.SwimmingPoolX[swimIndex], 2.56f, -30f);
            goldenPlane.transform.DOLocalMove(new Vector3(ConstDefine.SwimmingPoolX[swimIndex], 2.56f, -20f), 0.2f);
        }

        rank = GymSceneManager.Instance.swimFinishRaceCount;
        if(isPlayer)
        {
            GymSceneManager.Instance.swimPlayerRank = GymSceneManager.Instance.swimFinishRaceCount;
        }
        animator.SetTrigger(triggerFinish);

        Destroy(swimEffectGameObject);
        //胜利特效
        var go = Instantiate(Resources.Load("Prefabs/Effect/swim_finish")) as GameObject;
        go.transform.SetParent(transform, false);
        swimEffectGameObject = go;
    }

    public void Click()
    {
        // Each click adds a fixed step to the multiplier, which Update then lets fade.
        speedRate += ConstDefine.SwimClickAccRatePerClick;
    }

    public void StartCelebration(int pRank)
    {
        animator.SetTrigger(triggerVictory);
        Destroy(swimEffectGameObject);
        animator.transform.localRotation = Quaternion.Euler(0, 0, 0);
        // Ranks 1 to 3 go to fixed podium spots with VictoryIndex 1, 3 and 2 respectively. Any
        // other rank plays the victory trigger where it stands.
        switch(pRank)
        {
            case 1:
                animator.SetInteger(victoryIndexStr, 1);
                transform.localPosition = new Vector3(-0.39f, 6.59f, -32.91f);
                break;
            case 2:
                animator.SetInteger(victoryIndexStr, 3);
                transform.localPosition = new Vector3(2.61f, 5.589f, -32.91f);
                break;
            case 3:
                animator.SetInteger(victoryIndexStr, 2);
                transform.localPosition = new Vector3(-3.13f, 4.53f, -32.91f);
                break;
            default:
                break;
        }
    }
}
