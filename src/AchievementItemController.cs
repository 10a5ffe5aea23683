/*
 * Fills one achievement row from a TaskClass. The description and bonus text come from the shared
 * save data, and the gem or gold icon is shown according to the bonus type. The claim button is
 * rebuilt on every call and is enabled only when the save data reports the task complete. Its
 * click plays the reward effect, records the claim in PlayerPrefs, redraws the whole panel and
 * sends an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementItemController : MonoBehaviour
{

    //成就任务的描述文字
    public Text TaskDescriptionText;
    //成就任务的奖励数量文字
    public Text TaskBonusText;
    //宝石奖励的类型的图片
    public GameObject GemIconGameObject;
    //金币奖励的类型的图片
    public GameObject GoldIconGameObject;
    //领取奖励按钮
    public Button CompleteButton;


    //设置Item数据
    public void SetData(TaskClass pTaskClass)
    {
        if (pTaskClass != null)
        {
            string desc = GymSceneManager.Instance.saveData.GetTaskDescription(pTaskClass);
            // Replace swaps every occurrence of the substring in the description, not just the
            // first one.
            desc = desc.Replace("ffe142", "ff7f19");
            TaskDescriptionText.text = desc;
            TaskBonusText.text = GymSceneManager.Instance.saveData.GetTaskBonusText(pTaskClass);

            GemIconGameObject.SetActive(pTaskClass.BonusType == BonusType.Gem);
            GoldIconGameObject.SetActive(pTaskClass.BonusType == BonusType.Gold);
        }

             
        bool isComplete = GymSceneManager.Instance.saveData.CheckTaskComplete(pTaskClass);

        // The row can be set again on refresh. Without clearing first, each call would stack
        // another reward handler on the same button, so one click would pay several times.
        CompleteButton.onClick.RemoveAllListeners();
        CompleteButton.interactable = isComplete;
        if (isComplete)
        {
            CompleteButton.onClick.AddListener(() => {

                if (pTaskClass.BonusType == BonusType.Gold)
                {
                    GymSceneManager.Instance.ShowAddGoldEffectAtPosition(GoldIconGameObject.transform.position, pTaskClass.BonusParam);
                }
                    
                if (pTaskClass.BonusType == BonusType.Gem)
                {
                    GymSceneManager.Instance.ShowAddGemEffectAtPosition(GemIconGameObject.transform.position, pTaskClass.BonusParam);
                }
                // Marks the task as claimed under the key "Achievement" plus the task id, for
                // example Achievement12. The refresh that follows rebuilds every row from the save
                // data.
                PlayerPrefs.SetInt("Achievement" + pTaskClass.TaskID.ToString(), 1);
                GymSceneManager.Instance.AchievementManager.RefreshAchievementPanel();

                CounterManager.SendEvent(CounterEventType.Achievement, pTaskClass.TaskID);
            });
        }
    }
}
