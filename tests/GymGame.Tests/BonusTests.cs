/*
 * Covers timed and ad-paid rewards. Each test starts the gym at a level, sometimes with a callback
 * that writes PlayerPrefs keys, presses buttons by name, advances time and then checks panel
 * visibility, countdown text and the saved gold and gems. An ad takes a few simulated seconds, so
 * a wait follows each click before the payout is read.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GymGame.Tests
{
    /// <summary>The double bonus, the floating bonus, the gem bag and the offline reward.</summary>
    public class BonusTests : SceneTest
    {
        [Fact]
        public void DoubleGoldRunsNinetySecondsFreeTheFirstTime()
        {
            StartGymAt(2);
            Gym.ShowDoubleBonusADEntrance(1);
            // The first click only opens the confirm panel; because this is the first time,
            // watching starts the bonus at once, shows 1:30 (90 seconds) and clears
            // FirstDoubleBonusADClick.
            Do("click ADDoubleBonusButton");
            Assert.True(Gym.RewardConfirmPanelGameObject.activeSelf);
            Do("click RewardPanelWatchADButton");
            Assert.True(Gym.DoubleBonusCountingDownText.gameObject.activeSelf);
            Assert.Equal("1:30", Gym.DoubleBonusCountingDownText.text);
            Assert.False(Save.FirstDoubleBonusADClick);
            // At 89 seconds the countdown still shows; 1.5 more seconds pass its 90-second end,
            // and it hides.
            Do("wait 89");
            Assert.True(Gym.DoubleBonusCountingDownText.gameObject.activeSelf);
            Do("wait 1.5");
            Assert.False(Gym.DoubleBonusCountingDownText.gameObject.activeSelf);
        }

        [Fact]
        public void WatchedDoubleGoldAdStartsTheEffect()
        {
            // With FirstDoubleBonusADClick at 0 the bonus goes through an ad, so the countdown
            // appears only after the wait and WatchADCount becomes 1.
            StartGymAt(2, () => PlayerPrefs.SetInt("FirstDoubleBonusADClick", 0));
            Gym.ShowDoubleBonusADEntrance(1);
            Do("click ADDoubleBonusButton", "click RewardPanelWatchADButton");
            Assert.False(Gym.DoubleBonusCountingDownText.gameObject.activeSelf);
            Do("wait 1.5");
            Assert.True(Gym.DoubleBonusCountingDownText.gameObject.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("WatchADCount"));
        }

        [Fact]
        public void CancelDropsTheDoubleOffer()
        {
            StartGymAt(2);
            Gym.ShowDoubleBonusADEntrance(2);
            Do("click ADDoubleBonusButton", "click RewardPanelCancelButton");
            Assert.False(Gym.RewardConfirmPanelGameObject.activeSelf);
            Assert.False(Gym.ADDoubleBonusButton.gameObject.activeSelf);
            Assert.False(Gym.DoubleBonusCountingDownText.gameObject.activeSelf);
        }

        [Fact]
        public void FloatingBonusAdPaysGold()
        {
            StartGymAt(2);
            // Polls one second at a time, for up to 140 seconds, until the floating button shows.
            for (int i = 0; i < 140 && !Gym.ADFloatingButton.gameObject.activeSelf; i++) Do("wait 1");
            Assert.True(Gym.ADFloatingButton.gameObject.activeSelf);
            float gold = Save.Gold;
            float bonus = 300 * Gym.CalculateGoldEarnRate(0);
            Do("click ADFloatingButton", "wait 4");
            Assert.False(Gym.ADFloatingButton.gameObject.activeSelf);
            // The check is a lower bound of 300 times the rate, less 1, so gold earned during the
            // four-second wait cannot fail it.
            Assert.True(Save.Gold >= gold + bonus - 1);
        }

        [Fact]
        public void GemBagAdPaysGems()
        {
            StartGymAt(3);
            Do("click GemPlusButton");
            Assert.True(Gym.GemPlusPanelGameObject.activeSelf);
            // The ad covers the screen while it plays: a second press reaches nothing.
            Do("click GemPlusADButton", "click GemPlusADButton", "wait 4");
            Assert.Equal(ConstDefine.EachADGemReward, Save.Gem);
            // The next ad closed before its end pays nothing.
            TGSDKManager.ShowAD(TGSDKManager.GEM_PLUS);
            CustomTTADManager.Instance.ExRewardFinish();
            // WatchADCount stays 1, so the ad closed early is not counted as watched either.
            Assert.Equal(1, PlayerPrefs.GetInt("WatchADCount"));
        }

        /// <summary>
        /// Stores the last visit as a DateTime.ToBinary string set away in the past, and the
        /// manager level, through the start callback.
        /// </summary>
        private void LeaveFor(TimeSpan away, int managerLevel = 0)
        {
            StartGymAt(2, () =>
            {
                PlayerPrefs.SetString("OfflineTime", DateTime.Now.Subtract(away).ToBinary().ToString());
                PlayerPrefs.SetInt("ManagerLevel", managerLevel);
            });
        }

        [Fact]
        public void OfflineRewardPaysForTheTimeAway()
        {
            LeaveFor(TimeSpan.FromMinutes(30));
            Assert.True(Gym.OffLineRewardPopUpGameObject.activeSelf);
            // Thirty minutes are 1800 seconds; the range allows up to 150 gold above the expected
            // reward.
            float reward = 1800 * Gym.CalculateGoldEarnRate(1) * ConstDefine.OffLineRewardRate;
            Do("click OffLineCollectButton", "wait 3");
            Assert.False(Gym.OffLineRewardPopUpGameObject.activeSelf);
            Assert.InRange(Save.Gold, reward, reward + 150);
        }

        [Fact]
        public void NoOfflineRewardUnderThreeMinutes()
        {
            // 2.9 minutes is just under the three-minute threshold named by the test, so no popup
            // shows.
            LeaveFor(TimeSpan.FromMinutes(2.9));
            Assert.False(Gym.OffLineRewardPopUpGameObject.activeSelf);
        }

        [Fact]
        public void LongAbsenceIsCappedByTheManagerAndTripledByAnAd()
        {
            LeaveFor(TimeSpan.FromHours(10), managerLevel: 1);
            // Ten hours are cut to GetMaxOfflineTime, 4200 seconds at manager level 1. The popup
            // shows that capped amount, and the triple button pays three times it.
            float capped = Save.GetMaxOfflineTime() * Gym.CalculateGoldEarnRate(1) * ConstDefine.OffLineRewardRate;
            Assert.Equal(4200f, Save.GetMaxOfflineTime());
            Assert.Equal(Gym.GetNumberStringByValue(capped), Gym.OffLineRewardText.text);
            Do("click OffLineMulti3Button", "wait 4");
            Assert.False(Gym.OffLineRewardPopUpGameObject.activeSelf);
            Assert.InRange(Save.Gold, 3 * capped, 3 * capped + 150);
        }
    }
}
