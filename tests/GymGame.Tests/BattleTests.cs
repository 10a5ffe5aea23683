/*
 * Builds the battle scene and runs one 1/30-second frame, then drives it with click and wait
 * commands and checks the queue, station, gold, level and bar values the scene manager shows.
 */
using GymHost;
using UnityEngine;
using Xunit;

namespace GymGame.Tests
{
    /// <summary>The roller-coaster ride loop and its buttons.</summary>
    public class BattleTests : SceneTest
    {
        /// <summary>
        /// Every test starts from the state after that single step, so the queue already reads 0/5
        /// at the first check.
        /// </summary>
        private BattleSceneManager Start()
        {
            BattleSceneManager battle = BattleScene.Build();
            Engine.Step(1f / 30f);
            return battle;
        }

        [Fact]
        public void VisitorsQueueBoardRideAndPay()
        {
            BattleSceneManager battle = Start();
            Assert.Equal("0/5", battle.QueueStatusText.text);
            // Thirty seconds are expected to fill the queue and the station to their capacity of
            // five, and to have paid some gold and some bar progress.
            Do("wait 30");
            Assert.Equal("5/5", battle.QueueStatusText.text);
            Assert.Equal("5/5", battle.StationStatusText.text);
            Assert.True(int.Parse(battle.GoldText.text) > 0);
            Assert.True(battle.LevelUpProcessImage.fillAmount > 0);
        }

        [Fact]
        public void UpgradeButtonsChangeWhatTheyName()
        {
            BattleSceneManager battle = Start();
            // Each click raises one value: ticket level to 2, station and queue capacity to 6, and
            // the ride to two children under RotateCenterTransform.
            Do("click TicketButton", "click AddStationCapacity", "click AddQueueCapacity", "click CarsButton");
            Assert.Equal("LV 2", battle.TicketLevelText.text);
            Assert.Equal("0/6", battle.StationStatusText.text);
            Assert.Equal("0/6", battle.QueueStatusText.text);
            Assert.Equal(2, battle.RotateCenterTransform.childCount);
            Do("wait 40");
            Assert.Equal("6/6", battle.QueueStatusText.text);
        }

        [Fact]
        public void LevelUpOnlyWithAFullBar()
        {
            BattleSceneManager battle = Start();
            Do("click LevelUpButton");
            Assert.Equal("", battle.TotalLevelText.text);
            while (battle.LevelUpProcessImage.fillAmount < 1) Do("wait 10");
            int gold = int.Parse(battle.GoldText.text);
            // The level-up itself adds 10000 gold and empties the bar.
            Do("click LevelUpButton");
            Assert.Equal("2", battle.TotalLevelText.text);
            // A lap may end in the same frame and add its tickets.
            Assert.InRange(int.Parse(battle.GoldText.text), gold + 10000, gold + 10500);
            Assert.Equal(0f, battle.LevelUpProcessImage.fillAmount);
        }
    }
}
