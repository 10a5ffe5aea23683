/*
 * Runs a roller coaster idle loop from Update. Customers spawn into a capped queue, move one at a
 * time into a capped station, board the cars when the coaster stops, ride a full lap, and walk off
 * screen at the next stop. Each stop pays ticketPrice per rider into gold and advances a level
 * bar. UI button methods raise the price, speed, car count and capacities. Customers pass forward
 * through four lists in order: queue, station, on train, leaving. All timers count seconds, and
 * the coaster's timer is scaled by speed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 过山车状态
/// </summary>
public enum RollerCoasterStatus { PickingUp = 0, Running = 1 }
public class BattleSceneManager : MonoBehaviour
{
    //成功登上车的乘客
    List<Customer> StationCustomerList;
    //在车站等待的乘客
    List<Customer> QueueCustomerList;

    //正在坐车的乘客，上车后，添加到这个数组，发车后被赋值给过山车的状态CarStatus
    List<Customer> OnTrainCustomerList;
    //已经走出车站离开场地的乘客
    List<Customer> LeaveCustomerList;

    //这三个Text分别显示了车站上的乘客数、 在队列里面等待的乘客数、 金币数
    public Text StationStatusText;
    public Text QueueStatusText;
    public Text GoldText;

    //这三个分别是顾客进入频率，车站大小，等待队列大小属性的自然等级
    public Text NewCustomerFrequencyLevelText;
    public Text StationLevelText;
    public Text QueueLevelText;

    //这三个分别是票价，过山车速度，过山车数量属性的金钱等级
    public Text TicketLevelText;
    public Text SpeedLevelText;
    public Text CarsLevelText;

    //进度条的左中右三个数字
    public Text TotalLevelText;

    //等级升级的进度条
    public Image LevelUpProcessImage;

    //过山车绕圈的中心点
    public Transform RotateCenterTransform;

    //金币升级，提升所赚的金币数量
    [Header("可升级属性")]
    int ticketPrice = 50;
    /// <summary>
    /// Base lap length in seconds at speedRate 1. The actual lap lasts this divided by speedRate,
    /// and half of that while click speed-up is on.
    /// </summary>
    float oneCircleTime = 10.0f; //过山车一圈需要的时间
    /// <summary>
    /// Stop duration, measured on the same scaled clock as laps.
    /// </summary>
    float pickUpAndDownTime = 1.0f; //过山车上下客需要的时间
    /// <summary>
    /// Also the maximum number of riders per trip, since Depart seats one customer per car.
    /// </summary>
    int carsCount = 1;
    int queueCustomerCapacity = 5;
    int stationCustomerCapacity = 5;
    //进度条每满则升级
    int totalLevel = 1;
    //金钱，通过升级消耗，通过过山车拿票获得
    int gold;
    //进度条每次拿票后，根据人数增加进度
    float process; 

    /// <summary>
    /// A click doubles the coaster's speed for this many seconds. A new click restarts the window.
    /// </summary>
    readonly float clickSpeedUpTime = 0.3f; //鼠标点击能加速多久

    //自然升级的属性
    int newCustomerFrequencyLevel = 1;
    int stationLevel = 1;
    int queueLevel = 1;

    //显示多少票子的代码为 金钱升级的ticketPrice * 金钱升级的ticketLevel
    int ticketLevel = 1;
    //显示加速倍数的代码为 金钱升级的speedRate(加速倍数) * 金钱升级的speedLevel
    int speedLevel = 1;
    //这个货车式样有卵用啊
    int carsLevel = 1;
    //显示过山车数量直接显示 金钱升级的carsCount
    //显示顾客数量直接显示  时间升级的queueCustomerCapacity  和  时间升级的stationCustomerCapacity
    //显示进度条总等级 直接显示 进度升级的totalLevel 


    //过山车的状态，Running时绕圈，PickingUp时固定不动，只能寻找乘客
    RollerCoasterStatus rollerCoasterStatus = RollerCoasterStatus.Running;
    /// <summary>
    /// Start sets this to oneCircleTime, so the very first Update completes a lap and makes the
    /// first stop.
    /// </summary>
    float rollerCoasterAccumulate = 0.0f; //累计时间，用来判断是否跑完一圈或上下客完成

    //过山车状态，start的时候设置为已发车
    bool isClickSpeedingUp = false; //是否点击加速中
    float clickSpeedUpAccumulate = 0.0f;

    /// <summary>
    /// 有乘客等，产生新乘客
    /// </summary>
    [Header("手感相关属性")]
    [Header("新来访顾客的时间间隔")]              
    float newComeCustomerGap = 0.7f;
    float newComeCustomerAccumulate = 0.0f;//累计时间，用来判断是否到达新来访顾客的时间间隔

    /// <summary>
    /// 有队列，且车站有空间，就转移队列头的乘客
    /// </summary>
    [Header("顾客进入车站的时间间隔")]
    float enterStationGap = 1.0f;
    float enterStationAccumulate = 0.0f;//累计时间，用来判断是否到达顾客进入车站的时间间隔


    /// <summary>
    /// Set every frame by CheckEnterStation and read by CheckNewComeCustomer to slide the queue
    /// forward. This relies on the call order in Update.
    /// </summary>
    bool isEnteringStation; //是否正在进入车站

    float leaveingSpeed = 1.5f;//下车后，不停向前走的速度

    #region 座椅的位置控制
    /// <summary>
    /// Each added car sits this many degrees further round the circle than the previous one.
    /// </summary>
    float seatOffSetAngle = 12; //座椅偏移的角度
    List<Transform> carsTransformList; //车辆列表
    #endregion

    /// <summary>
    /// Multiplies the coaster clock and rotation. It starts at 1 and SpeedButton raises it.
    /// </summary>
    float speedRate = 1.0f; //加速倍数
    
    void Start()
    {
        rollerCoasterAccumulate = oneCircleTime;
        StationCustomerList = new List<Customer>();
        QueueCustomerList = new List<Customer>();
        OnTrainCustomerList = new List<Customer>();
        LeaveCustomerList = new List<Customer>();
        carsTransformList = new List<Transform>();
        StationStatusText.text = StationCustomerList.Count.ToString() + "/" + stationCustomerCapacity.ToString();
        QueueStatusText.text = QueueCustomerList.Count.ToString() + "/" + queueCustomerCapacity.ToString();

        // The list must exist first, because AddCar places each car by the list's current count.
        for (int i = 0; i < carsCount; i++)
        {
            AddCar();
        }
        GoldText.text = gold.ToString();

        LevelUpProcessImage.fillAmount = 0.0f;
    }
    void Update()
    {
        // Order matters: CheckEnterStation must run before CheckNewComeCustomer, which reads the
        // isEnteringStation value set this frame.
        CheckRollerCoaster();
        CheckEnterStation();
        CheckNewComeCustomer();
        CheckLeaveCustomer();
        CheckInput();
    }
    //为加速做准备
    void CheckInput()
    {
        if (isClickSpeedingUp)
        {
            clickSpeedUpAccumulate += Time.deltaTime;
            if (clickSpeedUpAccumulate >= clickSpeedUpTime)
            {
                isClickSpeedingUp = false;
                clickSpeedUpAccumulate = 0.0f;
            }
        }
        // The click check comes after the expiry check. A click in the frame a window ends still
        // starts a fresh 0.3 second window.
        if (Input.GetMouseButtonDown(0))
        {
            isClickSpeedingUp = true;
            clickSpeedUpAccumulate = 0.0f;
        }
    }
    //处理下车后，向前走，走出视线后销毁
    void CheckLeaveCustomer()
    {
        // Walks backwards so RemoveAt does not skip the next entry.
        for (int i = LeaveCustomerList.Count - 1; i >= 0; i--)
        {
            LeaveCustomerList[i].transform.localPosition += new Vector3(0, 0, -1 * Time.deltaTime * leaveingSpeed);
            float z = LeaveCustomerList[i].transform.localPosition.z;
            // PickUp hides leavers and places them at z -5.5 or behind, and they only show once
            // past -5. They are destroyed at -17. At speed 1.5, the walk from -5.5 to -17 takes
            // about 7.7 seconds.
            if (z < -5 && z > -17)
            {
                LeaveCustomerList[i].gameObject.SetActive(true);
            }
            if (z <= -17)
            {
                Destroy(LeaveCustomerList[i].gameObject);
                LeaveCustomerList.RemoveAt(i);
            }
        }
    }
    //处理过山车
    void CheckRollerCoaster()
    {
        // One clock serves both phases. The excess after a lap or stop is carried over rather than
        // zeroed, so long frames lose no time.
        rollerCoasterAccumulate += Time.deltaTime * speedRate * (isClickSpeedingUp ? 2 : 1);

        //如果是正在运行
        if (rollerCoasterStatus == RollerCoasterStatus.Running)
        {
            //累计时间满1圈时间，则进入上下客模式
            if (rollerCoasterAccumulate >= oneCircleTime)
            {
                rollerCoasterAccumulate -= oneCircleTime;
                // Snaps the cars back to the start angle, dropping any overshoot from the last
                // frame's rotation.
                RotateCenterTransform.localRotation = Quaternion.identity;
                rollerCoasterStatus = RollerCoasterStatus.PickingUp;

                PickUp();
                // Returning skips the stop check this frame, so a stop lasts at least until the
                // next frame even if the carried-over time already exceeds pickUpAndDownTime.
                return;
            }
            else
            {
                // Degrees per second. With a 10 second lap, speedRate 1.2 and a click, 360 / 10 *
                // 1.2 * 2 = 86.4, matching how fast the accumulator advances.
                float rotateSpeed = 360 / oneCircleTime * speedRate * (isClickSpeedingUp ? 2 : 1);
                RotateCenterTransform.Rotate(new Vector3(0, rotateSpeed * Time.deltaTime, 0));
            }

        }

        //在停靠时间内，累计下到够了，则进入运行模式
        if (rollerCoasterStatus == RollerCoasterStatus.PickingUp && rollerCoasterAccumulate >= pickUpAndDownTime)
        {
            rollerCoasterAccumulate -= pickUpAndDownTime;
            rollerCoasterStatus = RollerCoasterStatus.Running;

            // Depart seats the customers that PickUp boarded when this stop began.
            Depart();
        }
    }
    //加车
    void AddCar()
    {
        GameObject obj = Instantiate(Resources.Load("Prefabs/EmptySeat")) as GameObject;
        obj.transform.SetParent(RotateCenterTransform, false);
        // Places the car 5 units from the centre, turned -12 degrees per existing car. For
        // example, the third car (index 2) sits at -24 degrees.
        obj.transform.localPosition = Quaternion.Euler(0, -seatOffSetAngle * carsTransformList.Count, 0) * new Vector3(0, 0, -5);
        carsTransformList.Add(obj.transform);
    }
    //上下车
    void PickUp()
    {
        // Riders of the lap that just ended pay now: 3 riders at price 50 add 150 gold.
        gold += OnTrainCustomerList.Count * ticketPrice;
        GoldText.text = gold.ToString();
        if (process < 1.0f)
        {
            // Each rider fills 1/(10 * totalLevel) of the bar. At level 2, one rider adds 0.05 and
            // twenty riders fill it.
            process = process + (OnTrainCustomerList.Count / (10.0f * totalLevel));
            LevelUpProcessImage.fillAmount = process;
            //调整图像，进度100%以上
            if (process >= 1.0f)
            {
                // Process is capped at 1 after the image is set. Once the bar is full, no more
                // progress accrues until LevelUpButton resets it.
                process = 1f;
            }
        }

        while (OnTrainCustomerList.Count > 0)
        {
            Customer cus = OnTrainCustomerList[0];
            // Detaching puts the customer back in world space, where later localPosition values
            // act as world positions.
            cus.transform.parent = null;
            cus.gameObject.SetActive(false);
            if (LeaveCustomerList.Count == 0)
            {
                cus.transform.localPosition = new Vector3(-1, 0.5f, -5.5f);
            }
            else
            {
                float z = LeaveCustomerList[LeaveCustomerList.Count - 1].transform.localPosition.z;
                // A new leaver goes one unit behind the last leaver but never starts further
                // forward than -5.5. If the last is at -8, the new one goes to -5.5; if the last
                // is at -5.2, it goes to -4.2.
                cus.transform.localPosition = new Vector3(-1, 0.5f, z < -5.5f ? -5.5f : z + 1);
            }
            LeaveCustomerList.Add(cus);
            OnTrainCustomerList.RemoveAt(0);
        }
        // Boards station customers in arrival order until every car has a rider or the station is
        // empty.
        while (OnTrainCustomerList.Count < carsCount && StationCustomerList.Count > 0)
        {
            OnTrainCustomerList.Add(StationCustomerList[0]);
            StationCustomerList.RemoveAt(0);
            StationStatusText.text = StationCustomerList.Count.ToString() + "/" + stationCustomerCapacity.ToString();
        }
        Debug.Log("上车下车");
    }
    //发车
    void Depart()
    {
        Debug.Log("发车，本次过山车上共有" + OnTrainCustomerList.Count + "名乘客");

        for (int i = 0; i < OnTrainCustomerList.Count; i++)
        {
            // Rider i is parented to car i. The index stays in range because boarding stops at
            // carsCount, and Start and CarsButton keep carsCount equal to the number of cars.
            OnTrainCustomerList[i].transform.SetParent(carsTransformList[i], false);
            OnTrainCustomerList[i].transform.localPosition = new Vector3(0, 2.5f, 0);
            OnTrainCustomerList[i].transform.localScale = new Vector3(1, 10f, 1);
            OnTrainCustomerList[i].gameObject.SetActive(true);
        }
    }

    //检查等待队列转移到车站
    void CheckEnterStation()
    {
        // When no one can enter, the timer is reset, so the first entry after space frees up waits
        // a full gap.
        if (StationCustomerList.Count < stationCustomerCapacity && QueueCustomerList.Count > 0)
        {
            isEnteringStation = true;
        }
        else
        {
            isEnteringStation = false;
            enterStationAccumulate = 0f;
            return;
        }

        enterStationAccumulate += Time.deltaTime;
        // The loop catches up if one frame spans more than one gap, rechecking room before each
        // entry.
        while (enterStationAccumulate >= enterStationGap)
        {
            enterStationAccumulate -= enterStationGap;

            if (StationCustomerList.Count < stationCustomerCapacity && QueueCustomerList.Count > 0)
            {
                Debug.Log("一位顾客从等待队列走进车站");
                Customer target = QueueCustomerList[0];
                StationCustomerList.Add(target);
                StationStatusText.text = StationCustomerList.Count.ToString() + "/" + stationCustomerCapacity.ToString();
                QueueCustomerList.RemoveAt(0);
                QueueStatusText.text = QueueCustomerList.Count.ToString() + "/" + queueCustomerCapacity.ToString();

                // Customers in the station are hidden. Depart shows them again when it seats them.
                target.gameObject.SetActive(false);
            }
        }
    }


    //检查是否添加一个新的来访路人
    void CheckNewComeCustomer()
    {
        //计算新来访路人的移动速度
        float customerAbleEnterSpeed = 1 / enterStationGap;//排队头的可进入队列的速度

        if (isEnteringStation)
        {
            // While entries are possible, every queued customer slides forward at one unit per
            // enterStationGap. This matches their one-unit spacing, so the line moves up one place
            // per entry.
            foreach (Customer target in QueueCustomerList)
            {
                target.transform.localPosition += new Vector3(0, 0, customerAbleEnterSpeed * Time.deltaTime);
            }
        }

        newComeCustomerAccumulate += Time.deltaTime;
        // Spawns use the same carry-over timer. When the queue is full, the tick is used up and no
        // customer is made.
        while (newComeCustomerAccumulate >= newComeCustomerGap)
        {
            newComeCustomerAccumulate -= newComeCustomerGap;

            if (QueueCustomerList.Count < queueCustomerCapacity)
            {
                Debug.Log("新增一位顾客加入等待队列");
                //Customer的使用Instantiate创建，不通过单例调用，每个Customer有自己通路
                Customer cus = Instantiate(Resources.Load("Prefabs/Customer") as GameObject).GetComponent<Customer>();
                if (QueueCustomerList.Count == 0)
                {
                    // The first customer in an empty queue starts at z -6.5. Each later one goes
                    // one unit behind the current last.
                    cus.transform.localPosition = new Vector3(1, 0.5f, -6.5f);
                }
                else
                {
                    cus.transform.localPosition = QueueCustomerList[QueueCustomerList.Count - 1].transform.localPosition + new Vector3(0, 0, -1);
                }
                QueueCustomerList.Add(cus);
                QueueStatusText.text = QueueCustomerList.Count.ToString() + "/" + queueCustomerCapacity.ToString();
            }
        }
    }

    #region UI按钮触发
    public void TicketButton()
    {
        Debug.Log("升级票价");
        // The price rises by 100 per level: level 3 charges 250.
        ticketPrice += 100;
        ticketLevel += 1;
        TicketLevelText.text = "LV " + ticketLevel.ToString();
    }
    public void SpeedButton()
    {
        Debug.Log("升级速度");
        // Level n runs at 1 + 0.1 * (n - 1) times the base speed.
        speedRate += 0.1f;
        speedLevel += 1;
        SpeedLevelText.text = "LV " + speedLevel.ToString();
    }
    public void CarsButton()
    {
        Debug.Log("升级车辆");
        // carsCount and AddCar change together, so Depart's one-rider-per-car indexing stays in
        // range.
        carsCount += 1;
        AddCar();
        carsLevel += 1;
        CarsLevelText.text = "LV " + carsLevel.ToString();
    }

    public void AddStationCapacity()
    {
        Debug.Log("增加车站容量");
        // The larger capacity is used from the next CheckEnterStation call.
        stationCustomerCapacity += 1;
        StationStatusText.text = StationCustomerList.Count.ToString() + "/" + stationCustomerCapacity.ToString();
        stationLevel += 1;
        StationLevelText.text = "LV " + stationLevel.ToString();
    }
    public void AddQueueCapacity()
    {
        Debug.Log("增加队列长度");
        queueLevel += 1;
        QueueLevelText.text = "LV " + queueLevel.ToString();
        queueCustomerCapacity += 1;
        QueueStatusText.text = QueueCustomerList.Count.ToString() + "/" + queueCustomerCapacity.ToString();

    }
    public void AddNewComeSpeed()
    {
        Debug.Log("增加新顾客比例");
        newCustomerFrequencyLevel += 1;
        NewCustomerFrequencyLevelText.text = "LV " + newCustomerFrequencyLevel.ToString();
        // Dividing by 1.1 shortens the spawn gap each time: 0.7 becomes about 0.636, then 0.579.
        newComeCustomerGap /= 1.1f;
    }
    public void LevelUpButton()
    {
        // Only a full bar can be cashed in.
        if (process < 1.0f)
        {
            return;
        }
        LevelUpProcessImage.fillAmount = 0.0f;
        process = 0f;
        // Pays 10000 times the level before the level rises, for example 20000 at level 2. The
        // next bar then needs ten riders per level.
        gold += 10000 * totalLevel;
        GoldText.text = gold.ToString();
        totalLevel += 1;
        TotalLevelText.text = totalLevel.ToString();
    }
    #endregion
}
