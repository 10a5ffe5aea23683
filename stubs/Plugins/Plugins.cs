// Stand-ins for the device and renderer plug-ins and the Android bridge: UnbiasedTime (the system
// clock), MultiHaptic (the phone's vibration, logged), CameraFilterPack_Drawing_Manga_Flash_Color
// (a camera image effect: a behaviour with nothing of its own), AndroidJavaClass/Object (there is
// no Android here: GetStatic gives null), and empty namespaces the game only imports.
using System;

namespace TGSDK { }
namespace TMPro { }
namespace BayatGames.SaveGameFree { }
namespace evbevik { }
namespace evbevik.util { }

public class UnbiasedTime
{
    public static UnbiasedTime Instance { get; } = new UnbiasedTime();
    public DateTime Now() { return DateTime.Now; }
}

public static class MultiHaptic
{
    public static void HapticMedium() { UnityEngine.Debug.Log("[haptic] medium"); }
}

public class CameraFilterPack_Drawing_Manga_Flash_Color : UnityEngine.MonoBehaviour { }

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
        public T GetStatic<T>(string fieldName) { return default(T); }
    }
}
