/*
 * Covers features outside the main loop: sound and vibration switches kept across a restart, the
 * level-six tutorial and rating prompt, the cheat password, debug keys, and analytics and ad
 * events. Tests start at a chosen world-1 level through StartGymAt and drive buttons, keys and
 * waits through Do. The rating test captures console output to see the store link the host writes
 * there.
 */
using System;
using System.IO;
using System.Linq;
using ByteDance.Union;
using UnityEngine;
using Xunit;

namespace GymGame.Tests
{
    /// <summary>Settings, rating prompt, tutorial at level 6, cheats, analytics and ads.</summary>
    public class MiscTests : SceneTest
    {
        [Fact]
        public void SoundAndVibrationSwitchesAreSaved()
        {
            StartGymAt(1);
            Do("click OpenSettingPanelButton", "click SoundOnOffButton", "click ShakeOnOffButton");
            Assert.False(Save.IsSoundActive);
            Assert.False(Save.IsShakeActive);
            // Turning sound off also mutes the background music player, not only the saved flag.
            Assert.True(SoundManager.Instance.backGroundMusicPlayer.mute);
            Restart();
            Assert.False(Save.IsSoundActive);
            Assert.True(SoundManager.Instance.backGroundMusicPlayer.mute);
            Do("click OpenSettingPanelButton", "click SoundOnOffButton");
            Assert.True(Save.IsSoundActive);
            Assert.False(SoundManager.Instance.backGroundMusicPlayer.mute);
        }

        [Fact]
        public void LevelSixShowsTheNewGymTutorialThenTheRatingPromptWhoseYesOpensTheStore()
        {
            StartGymAt(5, () =>
            {
                // With the level-six tutorial unseen and a million tickets, one level-up from 5
                // reaches 6 and shows the tutorial.
                PlayerPrefs.SetInt("ftue_lv6", 0);
                PlayerPrefs.SetFloat("CurrentTicketCount1", 1000000);
            });
            Do("click LevelUpButton", "click LevelUpCollectButton", "wait 2");
            Assert.Equal(I2.Loc.LocalizationManager.GetTranslation("FTUE_NewGym"), Gym.FTUEMaskPanelController.DescriptionText.text);
            Do("click FTUEMaskPanelController/ButtonGameObject", "wait 1");
            Assert.Equal(I2.Loc.LocalizationManager.GetTranslation("FTUE_NewGym2"), Gym.FTUEMaskPanelController.DescriptionText.text);
            // Opening and closing world selection finishes the second step and hides the mask.
            Do("click OpenWorldSelectionPanelButton", "click CloseWorldSelectionPanelButton");
            Assert.False(Gym.FTUEMaskPanelController.gameObject.activeSelf);
            Do("wait 2.5");
            Assert.True(Gym.RatingPanelGameObject.activeSelf);
            // The host writes OpenURL calls to the console, so output is redirected here and put
            // back in finally even if the click throws.
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try { Do("click RatingPanelYesButton"); }
            finally { Console.SetOut(console); }
            Assert.False(Gym.RatingPanelGameObject.activeSelf);
            Assert.Contains("OpenURL market://details?id=", output.ToString());
        }

        [Fact]
        public void CheatPanelOpensOnlyForThePasswordInOrder()
        {
            StartGymAt(1);
            Do("click OpenSettingPanelButton");
            // The seven buttons pressed in the wrong order leave the cheat panel shut; only the
            // order 1 2 3 4 2 3 4 opens it.
            foreach (string tap in new[] { "1", "2", "3", "4", "3", "2", "4" }) Do("click PasswordButton" + tap);
            Assert.False(Find<SettingCheat>("SettingPanelGameObject").CheatButtonPanel.activeSelf);
            foreach (string tap in new[] { "1", "2", "3", "4", "2", "3", "4" }) Do("click PasswordButton" + tap);
            Assert.True(Find<SettingCheat>("SettingPanelGameObject").CheatButtonPanel.activeSelf);
            // The cheat level button adds one total level, taking it from 1 to 2.
            Do("click CheatTotalLevelButton");
            Assert.Equal(2, Save.TotalLevel);
        }

        [Fact]
        public void DebugKeysGiveGoldAndLevels()
        {
            StartGymAt(1);
            // Between them the three keys add at least 100 million gold, one total level and one
            // ticket level.
            Do("key Alpha2", "key Alpha3", "key Alpha4");
            Assert.True(Save.Gold >= 100000000);
            Assert.Equal(2, Save.TotalLevel);
            Assert.Equal(2, Save.TicketLevel);
        }

        [Fact]
        public void AnalyticsEventsAndAdsGoThroughTheSdk()
        {
            // The event lists are static and can hold earlier events, so they are counted first
            // and only later entries are checked.
            int logged = LGLogManager.Events.Count, umeng = Umeng.Analytics.Events.Count;
            StartGymAt(3);
            Assert.True(TGSDKManager.CouldShowAD(TGSDKManager.GEM_PLUS));
            Assert.Contains("gt_ad_request", LGLogManager.Events.Skip(logged));
            Assert.Contains("gt_ad_send", Umeng.Analytics.Events.Skip(umeng));
            Do("click GemPlusButton", "click GemPlusADButton", "wait 3");
            // One ad watched through the gem-plus button sets the saved ad count to 1 and logs
            // more than four new events.
            Assert.Equal(1, PlayerPrefs.GetInt("WatchADCount"));
            Assert.True(LGLogManager.Events.Count > logged + 4);
        }
    }
}
