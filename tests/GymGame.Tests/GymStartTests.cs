using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GymGame.Tests
{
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
            Assert.Equal(5, Gym.queueCustomerList.Count);
            Assert.True(Gym.CustomerRootTransform.childCount > Gym.queueCustomerList.Count, "a customer trains on the machine");
        }
    }
}
