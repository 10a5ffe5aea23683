/*
 * Checks four small game scripts, each built on its own object through the scene kit. Each test
 * adds a component, moves the clock with Engine.Step or Engine.Run, and then reads time, position,
 * particle state or live tweens straight off the object.
 */
using DG.Tweening;
using UnityEngine;
using Xunit;
using static GymHost.SceneKit;

namespace GymGame.Tests
{
    /// <summary>The first-commit scripts that need no scene beyond their own object.</summary>
    public class EngineCodeTests : SceneTest
    {
        [Fact]
        public void TimeManagerCountsTheTimeAwayAndFormatsIt()
        {
            TimeManager time = Add<TimeManager>("TimeManager");
            // The saved leave time is a DateTime stored as text in ToBinary form, set 400 seconds
            // back; the range 399 to 402 leaves room for time passing while the test runs.
            PlayerPrefs.SetString("OfflineTime", System.DateTime.Now.AddSeconds(-400).ToBinary().ToString());
            Assert.InRange(time.GetOfflineSeconds(), 399, 402);
            // Pausing stores the current time, so the time away read right after drops to about
            // zero.
            Engine.Broadcast("OnApplicationPause", true);
            Assert.InRange(time.GetOfflineSeconds(), 0, 1);
            // 3725 seconds is 3600 + 120 + 5, which is 1 hour, 2 minutes and 5 seconds, each part
            // padded to two digits.
            Assert.Equal("01:02:05", time.FormatTime(3725));
        }

        [Fact]
        public void AbWheelFollowsItsTargetOnlyAfterSetData()
        {
            ABWheelController wheel = Add<ABWheelController>("abwheel");
            Transform hand = Obj("hand").transform;
            hand.position = new Vector3(3, 1, 2);
            // Before SetData the wheel has no target, so a step leaves it at the origin.
            Engine.Step(0.1f);
            Assert.Equal(Vector3.zero, wheel.transform.position);
            wheel.SetData(hand);
            Engine.Step(0.1f);
            // With the hand at (3, 1, 2) the wheel lands at its x, at y 0.06, and 0.231 back on z,
            // which is (3, 0.06, 1.769).
            Assert.Equal(new Vector3(3, 0.06f, 2 - 0.231f), wheel.transform.position);
        }

        [Fact]
        public void BathRoomSteamPlaysFiveSecondsInTen()
        {
            GameObject door = Obj("door", null, false);
            BathRoomController bathRoom = door.AddComponent<BathRoomController>();
            bathRoom.BathRoomEffect = Obj("effect", door.transform);
            ParticleSystem steam = Add<ParticleSystem>("steam", bathRoom.BathRoomEffect.transform);
            steam.Play();
            door.SetActive(true);
            // Switching the door on stops the steam at once; it plays from about five seconds on
            // and stops again five seconds later.
            Assert.False(steam.isPlaying);
            Engine.Run(5.1f);
            Assert.True(steam.isPlaying);
            Engine.Run(5f);
            Assert.False(steam.isPlaying);
            door.SetActive(false);
            Engine.Run(5f);
            Assert.False(steam.isPlaying);
        }

        [Fact]
        public void World5PlaneRisesAndComesBack()
        {
            GameObject plane = Obj("plane", null, false);
            plane.AddComponent<World5GymPlaneAnimation>();
            plane.transform.position = new Vector3(1, 2, 3);
            plane.SetActive(true);
            Engine.Run(0.5f);
            // Half a second in, the plane is 1.5 above its start at y 2, and half a second later
            // it is back; precision 1 compares to one decimal place.
            Assert.Equal(3.5f, plane.transform.position.y, 1);
            Engine.Run(0.5f);
            Assert.Equal(2f, plane.transform.position.y, 1);
            plane.SetActive(false);
            // Kill returns how many tweens it stopped, so 0 shows that deactivating the plane left
            // none running.
            Assert.Equal(0, DOTween.Kill(plane));
        }
    }
}
