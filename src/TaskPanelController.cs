/*
 * Shows the current main task's description and bonus on a button panel. When the save data
 * reports the task complete, it lights a red point and wires the button to pay the bonus and
 * advance a per-world task counter in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskPanelController : MonoBehaviour
{
    public Text TaskDescriptionText;
    public Text TaskBonusText;
    public GameObject GemIconGameObject;
    public GameObject GoldIconGameObject;

    public GameObject RedPointGameObject;

    public void RefreshPanel()
    {
        TaskClass task = GymSceneManager.Instance.saveData.GetCurrentTask();
        if (task == null || this.gameObject==null)
        {
            // With no current task the button keeps no listeners, so clicks do nothing.
            GetComponent<Button>().onClick.RemoveAllListeners();
            RedPointGameObject.SetActive(false);
            return;
        }
        if (task != null)
        {
            TaskDescriptionText.text = GymSceneManager.Instance.saveData.GetTaskDescription(task);
            TaskBonusText.text = GymSceneManager.Instance.saveData.GetTaskBonusText(task);
            GemIconGameObject.SetActive(task.BonusType == BonusType.Gem);
            GoldIconGameObject.SetActive(task.BonusType == BonusType.Gold);
        }
        // Listeners are cleared on every refresh so that a claim handler is never added twice.
        GetComponent<Button>().onClick.RemoveAllListeners();
        if (GymSceneManager.Instance.saveData.CheckTaskComplete(task))
        {
            RedPointGameObject.SetActive(true);
            GetComponent<Button>().onClick.AddListener(() =>
            {
                // A gold bonus is scaled by currentIncomeRate, so BonusParam 100 at rate 1.5 gives
                // 150. A gem bonus uses BonusParam unchanged.
                if (task.BonusType == BonusType.Gold)
                    GymSceneManager.Instance.ShowAddGoldEffectAtPosition(GoldIconGameObject.transform.position, task.BonusParam * GymSceneManager.Instance.currentIncomeRate);
                if (task.BonusType == BonusType.Gem)
                    GymSceneManager.Instance.ShowAddGemEffectAtPosition(GemIconGameObject.transform.position, task.BonusParam);
                // The key is per world, for example TaskProcess2 for world 2, and it advances by
                // one per claim.
                PlayerPrefs.SetInt("TaskProcess" + GymSceneManager.Instance.CurrentWorldIndex.ToString(), PlayerPrefs.GetInt("TaskProcess" + GymSceneManager.Instance.CurrentWorldIndex.ToString(), 0) + 1);
                GymSceneManager.Instance.UpdateMainTaskAndAchievementStatus();
            });
            // Sent on every refresh that finds the task complete, not only when it is claimed.
            CounterManager.SendEvent(CounterEventType.MainTask, task.TaskID);
        }
        else
        {
            RedPointGameObject.SetActive(false);
        }
    }

}
