using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using static GymHost.SceneKit;

namespace GymHost
{
    /// <summary>
    /// Builds the roller-coaster scene as its Unity scene file would have: the manager with its
    /// texts and the ride's centre, one button for each of its button methods wired as the
    /// Inspector would, and the two placeholder prefabs it loads.
    /// </summary>
    public static class BattleScene
    {
        public static BattleSceneManager Build()
        {
            BattleSceneManager battle = null;
            Engine.Load(() =>
            {
                battle = Add<BattleSceneManager>("BattleSceneManager");
                Add<EventSystem>("EventSystem");
                Fill(new List<Component> { battle }, field => 0);
                Dictionary<string, UnityAction> buttons = new Dictionary<string, UnityAction>
                {
                    { "TicketButton", battle.TicketButton }, { "SpeedButton", battle.SpeedButton },
                    { "CarsButton", battle.CarsButton }, { "AddStationCapacity", battle.AddStationCapacity },
                    { "AddQueueCapacity", battle.AddQueueCapacity }, { "AddNewComeSpeed", battle.AddNewComeSpeed },
                    { "LevelUpButton", battle.LevelUpButton },
                };
                foreach (KeyValuePair<string, UnityAction> button in buttons)
                    MakeButton(button.Key, battle).onClick.AddListener(button.Value);
                Prefab("Prefabs/EmptySeat");
                Prefab("Prefabs/Customer", typeof(Customer), typeof(MeshRenderer));
            });
            return battle;
        }
    }
}
