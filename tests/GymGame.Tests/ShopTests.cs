/*
 * Tests the level-up panel and the fitness shop's upgrades, with gold, gems and tickets seeded
 * straight into prefs. StartWith makes a save only when none exists, skips the tutorials, writes
 * the given amounts and builds the gym, so a test can seed extra keys before calling it. Costs and
 * bonuses come from the DBManager and ConstDefine tables. Gold checks allow up to 150 extra for
 * what the running gym earns meanwhile.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GymGame.Tests
{
    /// <summary>Level up, the fitness shop's club, manager and customer tabs.</summary>
    public class ShopTests : SceneTest
    {
        private void StartWith(float gold = 0, int gems = 0, int level = 1, float tickets = 0)
        {
            // A save is made only when none exists, so keys a test set first, such as a ticket or
            // equipment level, are kept.
            if (!PlayerPrefs.HasKey("CurrentWorldIndex")) NewSave();
            SkipTutorials();
            PlayerPrefs.SetFloat("Gold", gold);
            PlayerPrefs.SetInt("Gem", gems);
            PlayerPrefs.SetInt("TotalLevel1", level);
            PlayerPrefs.SetFloat("CurrentTicketCount1", tickets);
            StartGym();
        }

        [Fact]
        public void LevelUpPaysTheBonusAndRaisesTheLevel()
        {
            // Exactly the tickets level 1 asks for; the next test gives one less and is refused.
            StartWith(tickets: DBManager.TotalLevelTable[1].upgrade_ticket);
            float bonus = DBManager.TotalLevelTable[1].Bonus;
            Do("click LevelUpButton");
            Assert.True(Gym.LevelUpPanelGameObject.activeSelf);
            Do("click LevelUpCollectButton", "wait 3");
            Assert.False(Gym.LevelUpPanelGameObject.activeSelf);
            Assert.Equal(2, Save.TotalLevel);
            // Gold starts at 0, so it ends between the bonus and the bonus plus 150 earned while
            // waiting.
            Assert.InRange(Save.Gold, bonus, bonus + 150);
            // The closed panel's button is hidden with it.
            Do("click LevelUpCollectButton");
            Assert.Equal(2, Save.TotalLevel);
        }

        [Fact]
        public void LevelUpIsRefusedWithoutEnoughTickets()
        {
            StartWith(tickets: DBManager.TotalLevelTable[1].upgrade_ticket - 1);
            Do("click LevelUpButton");
            Assert.False(Gym.LevelUpPanelGameObject.activeSelf);
            Assert.Equal(1, Save.TotalLevel);
        }

        [Fact]
        public void TripleLevelBonusIsFreeOnceThenThroughAnAd()
        {
            StartWith(tickets: 1000000);
            // The first triple bonus is paid with no ad: three times the level 1 bonus.
            float first = DBManager.TotalLevelTable[1].Bonus * 3;
            Do("click LevelUpButton", "click LevelUpADButton", "wait 3");
            Assert.Equal(2, Save.TotalLevel);
            // The gym keeps earning a little meanwhile.
            Assert.InRange(Save.Gold, first, first + 150);
            float second = DBManager.TotalLevelTable[2].Bonus * 3;
            // The second time the ad plays first, so after half a second the level has not risen;
            // four seconds on it is 3 and gold holds both bonuses.
            Do("click LevelUpButton", "click LevelUpADButton", "wait 0.5");
            Assert.Equal(2, Save.TotalLevel);
            Do("wait 4");
            Assert.Equal(3, Save.TotalLevel);
            Assert.InRange(Save.Gold, first + second, first + second + 150);
        }

        [Fact]
        public void LevelsUnlockTheShopThePoolAndTheTasks()
        {
            StartWith(level: 2, tickets: 1000000);
            // At level 2 the shop is hidden. Reaching 3 shows it along with check-in, turntable
            // and gem-plus, level 4 unlocks the pool, and level 6 the achievement and task panels.
            Assert.False(Gym.ShopButton.gameObject.activeSelf);
            Do("click LevelUpButton", "click LevelUpCollectButton");
            Assert.True(Gym.ShopButton.gameObject.activeSelf);
            Assert.True(Gym.CheckInButtonGameObject.activeSelf);
            Assert.True(Gym.TurnTableButtonGameObject.activeSelf);
            Assert.True(Gym.GemPlusButton.gameObject.activeSelf);
            Do("click LevelUpButton", "click LevelUpCollectButton");
            Assert.False(Gym.SwimLockGameObject.activeSelf);
            Do("click LevelUpButton", "click LevelUpCollectButton", "click LevelUpButton", "click LevelUpCollectButton");
            Assert.True(Gym.AchievementPanelButton.gameObject.activeSelf);
            Assert.True(Gym.MainTaskPanelController.gameObject.activeSelf);
        }

        [Fact]
        public void ClubUpgradeCostsGoldAndIsRefusedWithoutIt()
        {
            StartWith(gold: 100);
            float cost = DBManager.TicketTable[1].Upgrade;
            Do("click OpenFitnessPanelButton", "click TicketButton");
            Assert.Equal(2, Save.TicketLevel);
            // Gold is 100 minus the table cost, compared to one decimal place.
            Assert.Equal(100 - cost, Save.Gold, 1);
            // The second click is expected to be refused for lack of gold, leaving level 2.
            Do("click TicketButton");
            Assert.Equal(2, Save.TicketLevel);
        }

        [Fact]
        public void UpgradeStopsAtTheMaximumLevel()
        {
            NewSave();
            // The table's count is the top ticket level, so the save starts at the maximum; the
            // click changes nothing and the cost text shows the MaxLevel term.
            PlayerPrefs.SetInt("TicketLevel1", DBManager.TicketTable.Count);
            StartWith(gold: 1e12f);
            Do("click TicketButton");
            Assert.Equal(DBManager.TicketTable.Count, Save.TicketLevel);
            Assert.Equal(I2.Loc.LocalizationManager.GetTranslation("MaxLevel"), Gym.TicketGoldCostText.text);
        }

        [Fact]
        public void SeventhMachineSwitchesToTheBiggerGym()
        {
            int level = 1;
            while (DBManager.EquipmentTable[level].count < 6) level++;
            NewSave();
            PlayerPrefs.SetInt("EquipmentLevel1", level);
            StartWith(gold: 1e12f);
            Assert.NotNull(Gym.SceneRootTransform.Find("world1_part0(Clone)"));
            while (DBManager.EquipmentTable[Save.EquipmentLevel].count < 7) Do("click EquipmentButton");
            Do("wait 3");
            Assert.NotNull(Gym.SceneRootTransform.Find("world1_part1(Clone)"));
            Assert.Null(Gym.SceneRootTransform.Find("world1_part0(Clone)"));
        }

        [Fact]
        public void FacilitiesWaitForTheirUnlockLevel()
        {
            StartWith(gold: 1e9f, level: 4);
            Do("click ShopButton", "click EnergyDrinkButton", "click AirConditionButton", "click BathRoomButton");
            // At level 4 none of the three facilities can be bought, so their levels add up to 0.
            Assert.Equal(0, Save.EnergyDrinkLevel + Save.AirConditionLevel + Save.BathRoomLevel);
            // Resetting the engine and deleting the prefs file makes StartWith create a new save
            // at level 5.
            Engine.Reset();
            System.IO.File.Delete(PrefsPath);
            StartWith(gold: 1e9f, level: 5);
            Do("click ShopButton", "click EnergyDrinkButton", "click AirConditionButton", "click BathRoomButton");
            Assert.Equal(1, Save.EnergyDrinkLevel);
            Assert.Equal(1, Save.AirConditionLevel);
            Assert.Equal(1, Save.BathRoomLevel);
            // Buying the bathroom switches on its object in the first scene part.
            Assert.True(Gym.SceneRootTransform.GetChild(0).Find("Others/BathRoom").gameObject.activeSelf);
        }

        [Fact]
        public void ManagerIsHiredAndUpgradedWithGems()
        {
            StartWith(gems: 100000, level: 3);
            // The first gem cost hires the manager and the second upgrades them to level 2.
            int hire = ConstDefine.ManagerUpgradeGemCostList[0], upgrade = ConstDefine.ManagerUpgradeGemCostList[1];
            Do("click ShopButton", "click ManagerTabButton", "click ManagerButton");
            Assert.Equal(1, Save.ManagerLevel);
            Assert.True(Gym.ManagerManGameObject.activeSelf);
            Do("click ManagerButton");
            Assert.Equal(2, Save.ManagerLevel);
            Assert.Equal(100000 - hire - upgrade, Save.Gem);
        }

        [Fact]
        public void CustomerIsUnlockedWithGemsAndTurnsWhenDragged()
        {
            StartWith(gems: 100000, level: 3);
            Do("click ShopButton", "click CustomerTabButton");
            // The customer tab opens on customer 4.
            Assert.Equal(I2.Loc.LocalizationManager.GetTranslation("Customer4Name"), Find<Text>("CustomerNameText").text);
            Do("click ActionButton");
            Assert.Equal(1, Save.GetCustomerLevel(4));
            Assert.Equal(100000 - ConstDefine.CustomerTable[4].UnlockGem, Save.Gem);
            // Child 1 of the model root is the model that is checked; dragging the image by 100
            // must change its y rotation.
            Transform model = Gym.ModelCustomerRootTransform.GetChild(1);
            float before = model.rotation.eulerAngles.y;
            Do("drag CustomerImage 100");
            Assert.NotEqual(before, model.rotation.eulerAngles.y, 0);
            // The unlock and the gems spent are both saved and come back after a restart.
            Restart();
            Assert.Equal(1, Save.GetCustomerLevel(4));
            Assert.Equal(100000 - ConstDefine.CustomerTable[4].UnlockGem, Save.Gem);
        }
    }
}
