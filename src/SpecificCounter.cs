/*
 * Sends analytics events to both Umeng and LGLogManager and keeps a scene id and scene level as
 * header fields. Both values are saved in PlayerPrefs, so Initialize can resend the last ones on
 * the next start, or 1 and 1 if none are stored.
 */
using System.Collections.Generic;
using ByteDance.Union;
using Newtonsoft.Json;
using UnityEngine;

public class SpecificCounter
{
    public static string adCode = "";
    public static void Initialize()
    {
        Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "China Android");
        Umeng.Analytics.SetLogEnabled(false);

        string sid = PlayerPrefs.GetString("scene_id", "1");
        string sLev = PlayerPrefs.GetString("scene_lev", "1");
        SendCustomerHeader(sid, sLev);
    }

    public static void SendEvent(string pKey, Dictionary<string, string> pDic)
    {
        // 友盟和巨量
        Umeng.Analytics.Event(pKey, pDic);
        LGLogManager.OnEventV3(pKey, DicToString(pDic));
    }

    public static void SendCustomerHeader(string pSceneID, string pSceneLevel)
    {
        // The values are saved before int.Parse runs. A non-numeric argument is therefore still
        // stored and then throws FormatException, and Initialize reads it back on later starts.
        PlayerPrefs.SetString("scene_id", pSceneID);
        PlayerPrefs.SetString("scene_lev", pSceneLevel);
        PlayerPrefs.Save();
        Dictionary<string, object> sHeaderInfo = new Dictionary<string, object>();
        sHeaderInfo.Add("scene_id", int.Parse(pSceneID));
        sHeaderInfo.Add("scene_lev", int.Parse(pSceneLevel));
        // 只更新以下指定字段
        LGLogManager.SetHeaderInfo(sHeaderInfo);
    }

    /// <summary>
    /// 获取广告值
    /// </summary>
    /// <returns></returns>
    public static string GetADCode()
    {
        return adCode;
    }

    private static string DicToString(Dictionary<string, string> pDic)
    {
        // Builds typed values for LGLogManager. scene_aflev becomes an int, with an empty value
        // read as 0, and code_id is always sent as 0. Every other value stays a string, so
        // scene_aflev "3" is sent as 3 and other pairs pass through unchanged.
        Dictionary<string, object> sTempDic = new Dictionary<string, object>();
        foreach (KeyValuePair<string, string> pair in pDic)
        {
            if ("scene_aflev".Equals(pair.Key))
            {
                sTempDic.Add(pair.Key, int.Parse("".Equals(pair.Value) ? "0" : pair.Value));
            }
            else if ("code_id".Equals(pair.Key))
            {
                sTempDic.Add(pair.Key, 0);
            }
            else
            {
                sTempDic.Add(pair.Key, pair.Value);
            }
        }
        return JsonConvert.SerializeObject(sTempDic);
    }
}
