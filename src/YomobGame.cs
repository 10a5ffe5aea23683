		/*
		 * Acts as a static bridge to the Android activity. Init creates one hidden GameObject
		 * named "YomobGame" that survives scene loads, adds this component to it, and fetches
		 * UnityPlayer.currentActivity. Most other methods call same-named Java methods on that
		 * activity, and until Init has run they do nothing, with IsReady returning false. The
		 * public On... methods take a string message and pass it to the matching static callback
		 * if one is set.
		 */
		using System;
		using UnityEngine;
		
		public class YomobGame : MonoBehaviour
		{
			
		
			public static string VIDEO = "video", INTERSTITIAL = "interstitial", BANNER = "banner";		
			
			private static YomobGame instance;
			public static YomobGame Instance {
				get {
						return instance;
				}	   
			}
			public static System.Action<string> OnAdShowCallback;
			public static System.Action<string> OnAdCloseCallback;
			public static System.Action<string> OnAdClickCallback;
			public static System.Action<string> OnAdFailedCallback;	
			public static System.Action<string> OnRewardLoadedCallBack;	
			
			private static AndroidJavaObject _AndroidJavaObject ;
			private static AndroidJavaClass _AndroidJavaClass;
			
			public static void Init() {
				// The check on the Java class means repeated Init calls don't create a second
				// object.
				if (_AndroidJavaClass == null) {
					GameObject instanse = new GameObject ("YomobGame");
					instanse.hideFlags = HideFlags.HideAndDontSave; 
					DontDestroyOnLoad (instanse);
					instanse.AddComponent<YomobGame> ();
					
					_AndroidJavaClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
					_AndroidJavaObject = _AndroidJavaClass.GetStatic<AndroidJavaObject> ("currentActivity");
				}
			}
			
			void Awake() {
			instance = this;
			}
			
			public void initLog(string name, string channel ,string logId){
				if (_AndroidJavaObject != null) {
					_AndroidJavaObject.Call ("initLog" ,name ,channel, logId);
				}
			}	
			
			public void initAd(string appId, string appName ,string rewardId){
				if (_AndroidJavaObject != null) {
					// Forwards to the Java method named initAdAndLoad.
					_AndroidJavaObject.Call ("initAdAndLoad" ,appId ,appName ,rewardId);
				}
			}
			
			public static void GotoAppStore()
			{
				// Opens the store page for this app's own package identifier using a market URI.
				Application.OpenURL("market://details?id=" + Application.identifier);
			}

			public static bool IsReady(string type) {
				if (_AndroidJavaObject != null) {
					return _AndroidJavaObject.Call<bool>("isReady", type);
				}
				return false;
			}
			
			public static void SetDebug(bool debug) {
				if (_AndroidJavaObject != null) {
					// The flag is sent as a string, with "yes" meaning on.
					_AndroidJavaObject.Call("setDebug" ,debug ? "yes" : "");
				}
			}
			
			public static void MarkPoint(string points){
				Debug.Log(points);
				if (_AndroidJavaObject != null) {
					_AndroidJavaObject.Call("markPoint", points);
				}
			}
				
			public static void ShowToast(string msg)
			{
			
			}

			public static void ShowSingleToast(string text) {
				if (_AndroidJavaObject != null) {
					_AndroidJavaObject.Call("showSingleToast", text);
				}
			}

			public void ShowAd(string type) {
				if (_AndroidJavaObject != null) {
					_AndroidJavaObject.Call("showAd" ,type);
				}
			}
			
			public static int GetOsVersion(){
				return _AndroidJavaObject.Call<int>("getOsVersion");
			}
			
			public void OnAdShow(string msg)
			{
				if (OnAdShowCallback != null) {
                    OnAdShowCallback(msg);
				}
			}
			
			public void OnAdClose(string msg)
			{
				if (OnAdCloseCallback != null) {
					OnAdCloseCallback(msg);
				}
			}
			
			public void OnAdClick(string msg)
			{
				if (OnAdClickCallback != null) {
					OnAdClickCallback(msg);
				}
			}
			
			public void OnAdError(string msg)
			{
				if (OnAdFailedCallback != null) {
					OnAdFailedCallback(msg);
				}
			}
			
			public void OnRewardLoaded(string msg)
			{
				if (OnRewardLoadedCallBack != null) {
  					OnRewardLoadedCallBack(msg);
				}
			}
			
		}
