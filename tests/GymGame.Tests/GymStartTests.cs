/*
 * Drives the whole gym scene from a fresh or seeded save: the first HUD and queue, the welcome
 * tutorial that holds time, idle earning, the tap speed-up, and the save surviving a restart or an
 * older key layout. Each test seeds prefs, builds the gym with StartGym, then sends text commands
 * through Do and reads SaveData or UI text.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GymGame.Tests
{
    /// <summary>The start, the gym running by itself, tap speed-up, the save.</summary>
    public class GymStartTests : SceneTest
    {
        [Fact]
        public void NewSaveShowsHudQueueAndMachines()
        {
            StartGym();
            Do("wait 1");
            Assert.Equal(1, Save.TotalLevel);
            Assert.Equal("Lv.1", Find<Text>("TicketLevelText").text);
            Assert.NotEqual("", Find<Text>("TicketGoldCostText").text);
            Assert.Equal("05/05", Gym.WaitLinePlateText.text);
            // A new save starts at total level 1 with five customers queued, shown as a two-digit
            // count over 05.
            Assert.Equal(5, Gym.queueCustomerList.Count);
            Assert.True(Gym.CustomerRootTransform.childCount > Gym.queueCustomerList.Count, "a customer trains on the machine");
            Assert.True(Gym.GetEquipmentByIndex(0).activeSelf);
        }

        [Fact]
        public void NewSaveWelcomesThePlayerAndWaitsForTheFirstMachine()
        {
            StartGym();
            Do("wait 2");
            // The welcome step holds the game at time scale 0 until its button is pressed.
            Assert.Equal(0f, Time.timeScale);
            Do("click FTUEMaskPanelController/ButtonGameObject", "wait 2");
            // After the welcome the player has 50 gold, which the new-equipment step asks them to
            // spend.
            Assert.Equal(50f, Save.Gold);
            Assert.Equal(LocalizationText("FTUE_NewEquipment"), Find<Text>("DescriptionText").text);
            Do("click EquipmentButton", "wait 5");
            Assert.Equal(LocalizationText("FTUE_ClickAcc"), Find<Text>("DescriptionText").text);
            // Five floor taps finish the tap step, which closes the mask and brings time back to
            // normal speed.
            Do("tap 540 900", "tap 540 900", "tap 540 900", "tap 540 900", "tap 540 900");
            Assert.False(Gym.FTUEMaskPanelController.gameObject.activeSelf);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void GymRunsByItself()
        {
            SkipTutorials();
            StartGym();
            float gold = Save.Gold, tickets = Save.CurrentTicketCount;
            // Forty seconds with no input are enough for customers to buy tickets and pay gold.
            Do("wait 40");
            Assert.True(Save.Gold > gold);
            Assert.True(Save.CurrentTicketCount > tickets);
            // The plate shows the queue length padded to two digits, so 3 waiting customers reads
            // 03/05.
            Assert.Equal(Gym.queueCustomerList.Count.ToString("00") + "/05", Gym.WaitLinePlateText.text);
        }

        [Fact]
        public void TapOnTheFloorSpeedsTheGymUpForAMoment()
        {
            SkipTutorials();
            StartGym();
            // Tap until a customer is training: the tap puts the speed effect on the machine.
            for (int i = 0; i < 100 && !GymHost.SceneKit.FindAll("DoubleSpeedEffect(Clone)").Any(); i++) Do("tap 540 960", "wait 0.2");
            Assert.Single(GymHost.SceneKit.FindAll("DoubleSpeedEffect(Clone)"));
            Assert.True(Gym.ClickEffectGameObject.GetComponent<ParticleSystem>().isPlaying);
            // The click effect is placed at floor height, y 0 to three decimals.
            Assert.Equal(0f, Gym.ClickEffectGameObject.transform.position.y, 3);
            Do("wait 0.5");
            // Half a second later the speed effect has been removed.
            Assert.Empty(GymHost.SceneKit.FindAll("DoubleSpeedEffect(Clone)"));
        }

        [Fact]
        public void ProgressComesBackAfterARestart()
        {
            NewSave();
            SkipTutorials();
            // 10000 gold covers the club upgrade, so the click raises the ticket level to 2.
            PlayerPrefs.SetFloat("Gold", 10000);
            StartGym();
            Do("click TicketButton");
            float gold = Save.Gold;
            // Restart saves, quits and rebuilds from the same prefs file, so level, gold and the
            // level text must come back unchanged.
            Restart();
            Assert.Equal(2, Save.TicketLevel);
            Assert.Equal(gold, Save.Gold);
            Assert.Equal("Lv.2", Find<Text>("TicketLevelText").text);
        }

        [Fact]
        public void ASaveFromBeforeCustomersKeepsItsTickets()
        {
            NewSave();
            SkipTutorials();
            // Such a save held no customer levels and kept the ticket count as a whole number.
            PlayerPrefs.SetInt("CurrentTicketCount1", 7);
            PlayerPrefs.Save();
            // The prefs file is JSON, so every CustomerLevel key is removed from it directly; the
            // engine is then reset and pointed back at the file, and the game loads it as an older
            // save.
            JObject old = JObject.Parse(File.ReadAllText(PrefsPath));
            foreach (string key in old.Properties().Select(p => p.Name).Where(k => k.StartsWith("CustomerLevel")).ToList()) old.Remove(key);
            File.WriteAllText(PrefsPath, old.ToString());
            Engine.Reset();
            PlayerPrefs.FilePath = PrefsPath;
            StartGym();
            // The whole ticket count of 7 survives the load, and a customer with no saved level
            // reads as level 1.
            Assert.True(Save.CurrentTicketCount >= 7);
            Assert.Equal(1, Save.GetCustomerLevel(1));
        }

        /// <summary>
        /// Returns the current language's text for a term, to compare with the tutorial
        /// description.
        /// </summary>
        private static string LocalizationText(string term) { return I2.Loc.LocalizationManager.GetTranslation(term); }
    }
}
