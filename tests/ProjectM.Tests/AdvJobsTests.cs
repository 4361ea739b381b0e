using System.Linq;
using Quaterex.ProjectM.Core;
using UnityEngine;
using Xunit;

namespace ProjectM.Tests
{
    [Collection("Game")]
    public class AdvJobsTests
    {
        static void Tap(Component widget)
        {
            widget.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            StandInPlayer.RunFrame();
        }

        static T Shown<T>() where T : Object
        {
            T found = null;
            GameHost.RunUntil(() => (found = Object.FindObjectsOfType<T>().FirstOrDefault()) != null);
            return found;
        }

        static void Enter(PVEEventItemController item)
        {
            Tap(item.unlockObj.transform);
            Tap(item.unlockObj.transform);
        }

        // PVE events hub -> adventure: start lists the roads, a chosen road's box is taken and its
        // reward shown; the context moves to the next point with the honour the server counts.
        [Fact]
        public void AdventureListsRoadsAndTakesTheChosenBox()
        {
            GameHost.StartToMainScene();
            GameHost.Tap("PVEExButton");
            Enter(Shown<PVEEventUIController>().adventureController);
            var adventure = Shown<AdventureUIController>();
            var incident = adventure.IncidentRoot;
            GameHost.RunUntil(() => incident.InitRoot.gameObject.activeInHierarchy);
            Tap(incident.InitRoot.StartAdventureButton);
            var roads = incident.SelectingPathRoot.PathButtonList;
            GameHost.RunUntil(() => roads.Count(road => road.gameObject.activeInHierarchy) == 3);

            Tap(roads[0].PathButton);
            GameHost.RunUntil(() => incident.BattleWinRoot.gameObject.activeInHierarchy, 30);
            Tap(incident.BattleWinRoot.ContinueAdventureButton);
            var info = GameClient.instance.playerContext.clientAdventrueInfo;
            GameHost.RunUntil(() => info.CurrentLevel == 2);
            Assert.Equal(50, info.Honour);
            Shown<GetItemUIController>();
        }
    }
}
