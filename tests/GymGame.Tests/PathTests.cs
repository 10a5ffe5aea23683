/*
 * Checks the waypoint lists the gym builds for customers against the named children of its path
 * root. StartInWorld seeds the world and equipment level so that the matching scene part loads.
 * Each path is then compared, point by point, with the local positions that Point reads.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace GymGame.Tests
{
    /// <summary>The customers' paths: queue corner to the door, door to a machine, machine to the exit.</summary>
    public class PathTests : SceneTest
    {
        /// <summary>
        /// Finds a waypoint by its path under the path root and returns its local position.
        /// </summary>
        private Vector3 Point(string path) { return Gym.PathPointRoot.Find(path).localPosition; }

        private void StartInWorld(int world, int equipmentLevel = 1)
        {
            NewSave();
            SkipTutorials();
            // The world and its equipment level are written before the build, which decides which
            // scene part and path map apply.
            PlayerPrefs.SetInt("CurrentWorldIndex", world);
            PlayerPrefs.SetInt("EquipmentLevel" + world, equipmentLevel);
            StartGym();
        }

        [Fact]
        public void PathsRunFromTheQueueThroughTheMachineToTheExit()
        {
            StartInWorld(1);
            Vector3 start = new Vector3(-20, 0, -25);
            Assert.Equal(new List<Vector3> { start, Point("WaitingLine/WaitLineCorner1"), Point("EnterGym") }, Gym.GetEnterGymPath(start));
            // PathMapToEquipment is indexed by scene part, then by machine, and lists the waypoint
            // names between the door and that machine.
            int[] via = ConstDefine.PathMapToEquipment[0][3];
            List<Vector3> toMachine = Gym.GetPathToEquipment(3);
            Assert.Equal(Point("EnterGym"), toMachine[0]);
            for (int i = 0; i < via.Length; i++) Assert.Equal(Point("part0/" + via[i]), toMachine[i + 1]);
            Assert.Equal(Point("part0/e3"), toMachine[toMachine.Count - 1]);
            // Door, then each waypoint, then the machine, giving the waypoint count plus two.
            Assert.Equal(via.Length + 2, toMachine.Count);
            List<Vector3> toExit = Gym.GetPathToExit(3);
            Assert.Equal(Point("part0/e3"), toExit[0]);
            Assert.Equal(Point("part0/" + ConstDefine.PathMapToExit[0][3][0]), toExit[1]);
            // The exit path ends with the four ExitGym points in this order.
            Assert.Equal(new[] { Point("ExitGym"), Point("ExitGym1"), Point("ExitGym2"), Point("ExitGym3") }, toExit.GetRange(toExit.Count - 4, 4));
            // Each call gives a new list, so changing one path does not touch another.
            Assert.NotSame(toMachine, Gym.GetPathToEquipment(3));
        }

        [Fact]
        public void WorldFiveTakesItsOwnCornerAndExit()
        {
            StartInWorld(5);
            Vector3 start = new Vector3(-24, 0, -25);
            Assert.Equal(Point("WaitingLine/WaitLineCorner_world5"), Gym.GetEnterGymPath(start)[1]);
            List<Vector3> toExit = Gym.GetPathToExit(0);
            Assert.Equal(Point("ExitGym3_world5"), toExit[toExit.Count - 1]);
        }

        [Fact]
        public void AMachineWithNoWaypointsStillGetsATwoPointPath()
        {
            int level = 1;
            while (DBManager.EquipmentTable[level].count < 7) level++;
            StartInWorld(1, level);
            Assert.Empty(ConstDefine.PathMapToEquipment[1][3]);
            Assert.Equal(new List<Vector3> { Point("EnterGym"), Point("part1/e3") }, Gym.GetPathToEquipment(3));
        }
    }
}
