/*
 * Rebuilds the achievement list each time the panel is enabled. It removes the old rows, asks the
 * save data for the current achievements, and splits them into complete and incomplete. It then
 * instantiates one TaskItem row per task, stacked about the content centre at 120 units each.
 * Claiming in a row calls RefreshAchievementPanel again. Disabling the panel lets the scene
 * manager update its task and achievement status.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementPanelController : MonoBehaviour
{

    //关闭界面按钮
    public Button CloseButton;
    public RectTransform ContentRectTransform;
    public GameObject CompleteAllAchievementGameObject;

    List<TaskClass> completeTaskList = new List<TaskClass>();
    List<TaskClass> uncompleteTaskList = new List<TaskClass>();
    readonly float taskItemHeight = 120; //一个Item的高度
    void OnEnable()
    {
        // Listeners are reset before one is added, so reopening the panel does not attach a second
        // close handler.
        CloseButton.onClick.RemoveAllListeners();
        CloseButton.onClick.AddListener(() => {
            SoundManager.Instance.PlaySFX_Close();
            gameObject.SetActive(false);
        });
        RefreshAchievementPanel();
    }
    public void RefreshAchievementPanel()
    {

        //清除打开界面之前的Item物体
        for (int i = 0; i < ContentRectTransform.childCount; i++)
        {
            Destroy(ContentRectTransform.GetChild(i).gameObject);
        }


        // Destroy only takes effect at the end of the frame. Detaching now leaves the content
        // holding only the rows created below.
        ContentRectTransform.DetachChildren();


        //获得符合条件的成就任务
        List<TaskClass> taskList = GymSceneManager.Instance.saveData.GetCurrentAchievementList();

        //如果成就任务数量为0,就不要显示了
        if (taskList.Count == 0)
        {
            // With no achievements, the all-complete marker is shown and the content stays empty.
            CompleteAllAchievementGameObject.SetActive(true);
            return;

        }

        CompleteAllAchievementGameObject.SetActive(false);
        completeTaskList.Clear();
        uncompleteTaskList.Clear();
        foreach (TaskClass task in taskList)
        {
            if (GymSceneManager.Instance.saveData.CheckTaskComplete(task))
            {
                completeTaskList.Add(task);
            }
            else
            {
                uncompleteTaskList.Add(task);
            }
        }
        // The content height follows the task count, for example 5 tasks give 600. The width is
        // fixed at 610.
        int count = taskList.Count;
        //以Content的中心为原点，重新设置新的Content区域大小
        
        ContentRectTransform.sizeDelta = new Vector2(610, taskItemHeight * count);

        // Top item offset from the centre. For example, 4 items give (2 - 0.5) * 120 = 180, then
        // 60, -60 and -180.
        float topPost = (count/ 2.0f - 0.5f) * taskItemHeight;


        for (int i = 0; i < count; i++)
        {
            var obj = Instantiate(Resources.Load("Prefabs/UI/TaskItem")) as GameObject;
            obj.transform.SetParent(ContentRectTransform, false);
            // Rows with index below the complete count take complete tasks, so complete tasks fill
            // the top rows. The remaining rows index the incomplete list from zero: with 2
            // complete out of 5, rows 2 to 4 use incomplete tasks 0 to 2.
            obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, topPost - i * taskItemHeight);
            //根据任务是否已经完成排序，已完成的任务在下面
            if (i < completeTaskList.Count)
                obj.GetComponent<AchievementItemController>().SetData(completeTaskList[i]);
            else
                obj.GetComponent<AchievementItemController>().SetData(uncompleteTaskList[i - completeTaskList.Count]);
        }
    }

    private void OnDisable()
    {
        // Runs whenever the panel is disabled, whether by the close button or otherwise.
        GymSceneManager.Instance.UpdateMainTaskAndAchievementStatus();
    }
}
