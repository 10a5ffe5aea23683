/*
 * Covers the daily systems. Each test sets PlayerPrefs keys to put the save in a chosen state,
 * such as a last visit two days back, a full check-in week or a finished task. It then starts the
 * gym, clicks through the panels and checks both the UI and the saved counters, so a second claim
 * is shown to pay nothing.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GymGame.Tests
{
    /// <summary>Daily check-in, lucky wheel, main task and achievements.</summary>
    public class DailyTests : SceneTest
    {
        [Fact]
        public void CheckInSeesANewDayFromTheTimeServerAndPaysOnce()
        {
            StartGymAt(3, () =>
            {
                // A DayOfYear two days back, with both new-day flags cleared, makes the current
                // day count as new.
                PlayerPrefs.SetInt("DayOfYear", DateTime.Now.AddDays(-2).DayOfYear);
                PlayerPrefs.SetInt("NewDay", 0);
                PlayerPrefs.SetInt("NewDayForTurnTable", 0);
            });
            // Polls in 0.1-second steps, for at most five seconds, because the new day is set only
            // once the time server's answer arrives on a later frame.
            for (int i = 0; i < 50 && PlayerPrefs.GetInt("NewDay") == 0; i++) Do("wait 0.1");
            Assert.Equal(1, PlayerPrefs.GetInt("NewDay"));
            Assert.Equal(1, PlayerPrefs.GetInt("NewDayForTurnTable"));
            Assert.True(Gym.CheckInRedPointGameObject.activeSelf);
            Assert.True(Gym.TurnTableRedPointGameObject.activeSelf);
            Do("click CheckInButtonGameObject", "click claimBtn", "wait 3");
            Assert.Equal(ConstDefine.SignInGemReward[0], Save.Gem);
            Assert.True(CheckIn.Instance.tomorrow.activeSelf);
            // Reopening and claiming again leaves CheckInDay at 1, so the day pays only once.
            Do("click closeBtn", "click CheckInButtonGameObject", "click claimBtn");
            Assert.Equal(1, PlayerPrefs.GetInt("CheckInDay"));
        }

        [Fact]
        public void CheckInWeekStartsAgainAfterDaySeven()
        {
            // A CheckInDay of 7 means the week is complete, so the panel shows day one as not
            // taken, and the ad claim sets the day back to 1 and pays the day-one reward doubled.
            StartGymAt(3, () => PlayerPrefs.SetInt("CheckInDay", 7));
            Do("click CheckInButtonGameObject");
            Assert.False(CheckIn.Instance.gettedGOs[0].activeSelf);
            Do("click checkInPop/adBtn", "wait 4");
            Assert.Equal(1, PlayerPrefs.GetInt("CheckInDay"));
            Assert.Equal(2 * ConstDefine.SignInGemReward[0], Save.Gem);
        }

        [Fact]
        public void WheelGivesOneFreeSpinADayAndMoreThroughAds()
        {
            NewSave();
            SkipTutorials();
            PlayerPrefs.SetInt("TotalLevel1", 3);
            StartGym();
            // The first day's free spin is there before the time server has answered.
            Do("click TurnTableButtonGameObject", "wait 1", "click FreeButton");
            // After its first frame the wheel still turns more than three times before it stops.
            float turned = 0, last = TurnTable.Instance.fg.localRotation.eulerAngles.z;
            for (int i = 0; i < 1500; i++)
            {
                Engine.Step(1f / 300f);
                float z = TurnTable.Instance.fg.localRotation.eulerAngles.z;
                // Maps each step's change into the range -180 to 180 so a wrap past zero still
                // counts as a small turn. For example, last 10 and z 350 give (10 - 350 + 540) %
                // 360 - 180 = 20. The sum is non-negative before %, and it reads correctly only
                // while one step turns less than 180 degrees, which the 1/300-second steps over
                // five seconds keep.
                turned += (last - z + 540) % 360 - 180;
                last = z;
            }
            Assert.True(turned > 3 * 360, "turned " + turned);
            Assert.Equal(1, PlayerPrefs.GetInt("LuckyWheelCount"));
            Assert.True(Save.Gold > 0 || Save.Gem > 0);
            // A second free press hides the free button: one free spin a day, and further spins
            // come through the ad button.
            Do("click FreeButton");
            Assert.False(TurnTable.Instance.FreeButtonGameObject.activeSelf);
            Do("click turntableGO/adBtn", "wait 6");
            Assert.Equal(2, PlayerPrefs.GetInt("LuckyWheelCount"));
        }

        [Fact]
        public void MainTaskIsClaimedThenTheNextOneShows()
        {
            // TicketLevel1 at 6 is expected to complete the first task, which the lit red point
            // confirms.
            StartGymAt(6, () => PlayerPrefs.SetInt("TicketLevel1", 6));
            TaskClass first = DBManager.TaskList[0];
            Assert.Equal(Save.GetTaskDescription(first), Gym.MainTaskPanelController.TaskDescriptionText.text);
            Assert.True(Gym.MainTaskPanelController.RedPointGameObject.activeSelf);
            Do("click MainTaskPanelController", "wait 3");
            Assert.Equal(1, PlayerPrefs.GetInt("TaskProcess1"));
            // The reward is at least BonusParam times the current income rate in gold.
            Assert.True(Save.Gold >= first.BonusParam * Gym.currentIncomeRate);
            Assert.Equal(Save.GetTaskDescription(DBManager.TaskList[1]), Gym.MainTaskPanelController.TaskDescriptionText.text);
            Assert.False(Gym.MainTaskPanelController.RedPointGameObject.activeSelf);
        }

        [Fact]
        public void LastTaskPaysOnce()
        {
            TaskClass last = DBManager.TaskList[DBManager.TaskList.Count - 1];
            StartGymAt(6, () =>
            {
                // Places progress at the last task and meets its parameter, which the next
                // assertion checks.
                PlayerPrefs.SetInt("TaskProcess1", DBManager.TaskList.Count - 1);
                PlayerPrefs.SetInt("EquipmentLevel1", last.TaskParam);
            });
            Assert.True(Save.CheckTaskComplete(last));
            Do("click MainTaskPanelController", "wait 3");
            int gems = Save.Gem;
            // The last task pays BonusParam as gems, and a second claim leaves them unchanged.
            Assert.Equal((int)last.BonusParam, gems);
            Assert.False(Gym.MainTaskPanelController.RedPointGameObject.activeSelf);
            Do("click MainTaskPanelController", "wait 3");
            Assert.Equal(gems, Save.Gem);
        }

        [Fact]
        public void AchievementsListCompletedFirstAndPayGemsOnce()
        {
            // SignInCount at 1 completes achievement 1001 and lights the achievement red point.
            StartGymAt(6, () => PlayerPrefs.SetInt("SignInCount", 1));
            Assert.True(Gym.AchievementRedPointGameObject.activeSelf);
            Do("click AchievementPanelButton");
            Transform content = Gym.AchievementManager.ContentRectTransform;
            Assert.Equal(Save.GetCurrentAchievementList().Count, content.childCount);
            // Completed entries come first, so only the first item's button can be pressed.
            AchievementItemController first = content.GetChild(0).GetComponent<AchievementItemController>();
            Assert.True(first.CompleteButton.interactable);
            Assert.False(content.GetChild(1).GetComponent<AchievementItemController>().CompleteButton.interactable);
            Do("click TaskItem(Clone)/CompleteButton", "wait 3");
            // Claiming pays 10 gems, marks Achievement1001 as 1 and drops it from the list, and
            // the list shown is kept in step with the current list.
            Assert.Equal(10, Save.Gem);
            Assert.Equal(1, PlayerPrefs.GetInt("Achievement1001"));
            Assert.DoesNotContain(Save.GetCurrentAchievementList(), task => task.TaskID == 1001);
            Assert.Equal(Save.GetCurrentAchievementList().Count, content.childCount);
        }
    }
}
