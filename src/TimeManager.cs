/*
 * Saves the current time from UnbiasedTime under the PlayerPrefs key "OfflineTime" whenever the
 * app quits or is paused, and later works out how many seconds have passed since that save.
 * FormatTime turns such a second count into an hours:minutes:seconds string.
 */
using System;
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    private static TimeManager instance;
    public static TimeManager Instance
    {  // an instance of this class
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    void OnApplicationQuit()
    {
        PlayerPrefs.SetString("OfflineTime", UnbiasedTime.Instance.Now().ToBinary().ToString());
    }

    /// <summary>
    /// check if app going in and out
    /// this may doesn't work on pc
    /// but will works on mobile
    /// </summary>
    /// <param name="isPause">is paused(in the background)?</param>
    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            PlayerPrefs.SetString("OfflineTime", UnbiasedTime.Instance.Now().ToBinary().ToString());
        }
    }

    public int GetOfflineSeconds()
    {
        var now = UnbiasedTime.Instance.Now();
        // The time is stored as DateTime.ToBinary text. With no saved value the default is now
        // itself, so the interval is zero and the method returns 0.
        var offlineTime = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("OfflineTime", now.ToBinary().ToString())));
        TimeSpan interval = now.Subtract(offlineTime);
        return (int)interval.TotalSeconds;
    }

    public string FormatTime(int totalSeconds)
    {
        // Each part is padded to two digits. For example, 3725 gives 1 hour, 2 minutes and 5
        // seconds, which prints as "01:02:05". Hours above 99 print with more digits.
        int nHour = totalSeconds / 3600;
        string nHourString = nHour < 10 ? "0" + nHour : nHour.ToString();
        int nMinute = (totalSeconds - nHour * 3600) / 60;
        string nMinString = nMinute < 10 ? "0" + nMinute : nMinute.ToString();
        int nSecond = totalSeconds - nHour * 3600 - nMinute * 60;
        string nSecString = nSecond < 10 ? "0" + nSecond : nSecond.ToString();
        return string.Format("{0}:{1}:{2}", nHourString, nMinString, nSecString);
    }
}
