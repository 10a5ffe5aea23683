/*
 * Tests world selection and the swimming pool race. World choices go through the selection panel's
 * buttons, whose list index is one below the world number, so ChooseWorldButtonList1 selects world
 * 2. The pool tests seed the pool timer, race by clicking the full-screen button, and check the
 * rank, stars and gems saved afterwards.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GymGame.Tests
{
    /// <summary>World selection and the swimming pool.</summary>
    public class WorldTests : SceneTest
    {
        [Fact]
        public void SwitchingToAnUnlockedWorldSavesTheOldOneAndLoadsTheNew()
        {
            // The level that unlocks world 2 is used, and ticket level 3 in world 1 shows that
            // each world keeps its own levels.
            StartGymAt(ConstDefine.WorldUnlockLevelOfPrevious[0], () => PlayerPrefs.SetInt("TicketLevel1", 3));
            Do("click OpenWorldSelectionPanelButton");
            Assert.False(Find<WorldSelectionPanelController>("WorldSelectionPanelGameObject").WorldLockGameObjectlist[1].activeSelf);
            Assert.True(Find<WorldSelectionPanelController>("WorldSelectionPanelGameObject").WorldLockGameObjectlist[2].activeSelf);
            // World 3 is still locked, so the choice is ignored and world 1 stays.
            Do("click ChooseWorldButtonList2");
            Assert.Equal(1, Gym.CurrentWorldIndex);
            Do("click OpenWorldSelectionPanelButton", "click ChooseWorldButtonList1", "wait 2");
            Assert.Equal(2, Gym.CurrentWorldIndex);
            Assert.Equal(2, PlayerPrefs.GetInt("CurrentWorldIndex"));
            // Leaving world 1 saves its leave time under a key of its own.
            Assert.True(PlayerPrefs.HasKey("OffLineTimeTick1"));
            // World 2 starts from its own ticket level 1, and going back restores world 1's level
            // 3.
            Assert.Equal(1, Save.TicketLevel);
            Assert.NotNull(Gym.SceneRootTransform.Find("world2_part0(Clone)"));
            Do("click OpenWorldSelectionPanelButton", "click ChooseWorldButtonList0", "wait 2");
            Assert.Equal(3, Save.TicketLevel);
        }

        [Fact]
        public void ReturningToAWorldAfterThreeMinutesOffersItsOfflineReward()
        {
            StartGymAt(ConstDefine.WorldUnlockLevelOfPrevious[0], () =>
            {
                PlayerPrefs.SetInt("CurrentWorldIndex", 2);
                // World 1's leave time is ten minutes back, past the three-minute mark, so
                // returning to it offers the offline reward.
                PlayerPrefs.SetString("OffLineTimeTick1", DateTime.Now.AddMinutes(-10).Ticks.ToString());
            });
            Do("click OpenWorldSelectionPanelButton", "click ChooseWorldButtonList0", "wait 2");
            Assert.Equal(1, Gym.CurrentWorldIndex);
            Assert.True(Gym.OffLineRewardPopUpGameObject.activeSelf);
        }

        [Fact]
        public void WorldCardCountsTrainingsWhileOpen()
        {
            StartGymAt(2);
            Do("click OpenWorldSelectionPanelButton");
            Text count = Find<WorldSelectionPanelController>("WorldSelectionPanelGameObject").WorldCompleteTrainNumberList[0];
            string before = count.text;
            // Runs two of world 1's training periods plus one second, so the open card's count has
            // to change.
            Engine.Run(2 * Gym.CalculateTrainCompleteRateByWorld(1) + 1);
            Assert.NotEqual(before, count.text);
            Assert.Equal(I2.Loc.LocalizationManager.GetTranslation("WorldCompleteTrain"), Find<WorldSelectionPanelController>("WorldSelectionPanelGameObject").WorldCompleteTrainTextList[0].text);
        }

        private void StartAtOpenPool()
        {
            StartGymAt(4, () =>
            {
                // The pool is marked as past its first opening, with no time left before it opens,
                // and the leave time is stamped as now.
                PlayerPrefs.SetInt("SwimFirstOpen", 0);
                PlayerPrefs.SetFloat("SwimNextOpenTimeLeft", 0);
                PlayerPrefs.SetString("OffLineTimeTick", DateTime.Now.Ticks.ToString());
            });
        }

        [Fact]
        public void PoolRaceWithTapsEndsWithRankStarsAndGems()
        {
            StartAtOpenPool();
            Do("click SwimCountDownGameObject", "wait 1");
            Assert.True(Gym.SwimUIGroupGameObject.activeSelf);
            Assert.False(Gym.GymUIGroupGameObject.activeSelf);
            Do("wait 4");
            // Clicks up to 400 times, a tenth of a second apart, until the prize popup shows.
            for (int i = 0; i < 400 && !Gym.SwimPriceGivingPopupGameObject.activeSelf; i++) Do("click SwimClickAccFullScreenButton", "wait 0.1");
            Assert.True(Gym.SwimPriceGivingPopupGameObject.activeSelf);
            Assert.InRange(Gym.swimPlayerRank, 1, 4);
            // A rank of 1 to 4 picks the gem reward from a list indexed from zero.
            int reward = ConstDefine.SwimRewardGemList[Gym.swimPlayerRank - 1];
            // The close button shows after two seconds.
            Do("wait 2.1", "click SwimPriceGivingCloseButton", "wait 4");
            Assert.True(Gym.GymUIGroupGameObject.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("SwimMatchCount"));
            Assert.Equal(reward, Save.Gem);
        }

        [Fact]
        public void FirstPlaceGetsAStarAndTheTripleRewardThroughAnAd()
        {
            StartAtOpenPool();
            Do("click SwimCountDownGameObject", "wait 5");
            // Three clicks every tenth of a second are enough to win first place.
            for (int i = 0; i < 400 && !Gym.SwimPriceGivingPopupGameObject.activeSelf; i++) Do("click SwimClickAccFullScreenButton", "click SwimClickAccFullScreenButton", "click SwimClickAccFullScreenButton", "wait 0.1");
            Assert.Equal(1, Gym.swimPlayerRank);
            Assert.Equal(1, PlayerPrefs.GetInt("SwimRankStar"));
            Do("click SwimPriceGivingADButton", "wait 5");
            Assert.Equal(1, PlayerPrefs.GetInt("SwimWinCount"));
            // The ad triples the first-place reward times its rank multiplier.
            Assert.Equal(3 * ConstDefine.SwimRewardGemList[0] * ConstDefine.SwimRankGemRewardRate[0], Save.Gem);
            // A race left early pays nothing, not the last race's reward again.
            int gems = Save.Gem;
            // Waiting 300 seconds lets the pool open again; that race is then left with the back
            // button.
            Do("wait 300", "click SwimCountDownGameObject", "wait 5", "click SwimBackButton", "wait 3");
            Assert.True(Gym.GymUIGroupGameObject.activeSelf);
            Assert.Equal(gems, Save.Gem);
        }

        [Fact]
        public void PoolTimeLeftSurvivesPauseAndRestart()
        {
            StartGymAt(4, () => PlayerPrefs.SetInt("SwimFirstOpen", 0));
            // The pause command saves the time left; ten seconds after the start it is between 285
            // and 295.
            Do("wait 10", "pause");
            float left = PlayerPrefs.GetFloat("SwimNextOpenTimeLeft");
            Assert.InRange(left, 285f, 295f);
            Restart();
            Do("wait 1", "pause");
            // After a restart and a second of play the time left has carried over, down by between
            // half a second and three.
            Assert.InRange(PlayerPrefs.GetFloat("SwimNextOpenTimeLeft"), left - 3, left - 0.5f);
        }
    }
}
