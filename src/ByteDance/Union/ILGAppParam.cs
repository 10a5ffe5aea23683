/*
 * Declares the contracts between game code and the native ad and sharing layer. The interfaces are
 * ones the game implements to supply app ids and to receive load, error, interaction, share,
 * permission and screen-recording results. The enums cover log level, ad interaction kind, share
 * media, share error codes and recording operations. Load callbacks pair an OnError(code, message)
 * with a success method that hands over the loaded ad object, and the native-ad load also passes
 * the raw AndroidJavaObject list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
   public interface ILGAppParam
    {
        /*
         * For DouYin
         * 获取开发者自己APPID的SSID。
         * 开发者需要自己配置APPID，key是长度为四的字符串，value是开发者的AppID。对于大陆的App，请传"cn:XXXX". 对于海外的App,请传“sgeu:XXXX”。
         */

        Dictionary<string, string> GetAppSSIDs();
        /*
         * For Douyin
         * 获取附加信息，此API为可选功能
         */

        Dictionary<String, String> GetExtraParams();
    }


    /// <summary>
    /// No explicit values, so None, Error and Debug are 0, 1 and 2 in declaration order, and
    /// reordering changes any numeric value taken from them.
    /// </summary>
    public enum BUAdSDKLogLevel
    {
        BUAdSDKLogLevelNone,
        BUAdSDKLogLevelError,
        BUAdSDKLogLevelDebug
    }

    /// <summary>
    /// Values are explicit and not in declaration order (BROWSER is 2, LANDING_PAGE 3), and none is
    /// 0 or 1, so the numeric code, not the position, identifies each kind.
    /// </summary>
    public enum LGAdInteractionType
        {
        LANDING_PAGE = 3,//应用详情页
        BROWSER= 2,//落地页，第三方网页界面
        DOWNLOAD= 4,//APP 下载
        DIAL=5,//打开拨号VIEW
        UNKNOWN=-1//未知
    }


    /// <summary>
    /// OnSelected reports the chosen item's position and its string value, while OnCancel carries
    /// no data.
    /// </summary>
    public interface ILGDislikeInteractionCallback
    {

        void OnSelected(int position, string value);
        void OnCancel();
    }

    public interface ILGLogDataChangeCallback
    {
        void OnIdLoaded(string did, string iid, string ssid);
        /// <summary>
        /// Passes the old and new value of each of the three ids as adjacent pairs, so each id can
        /// be compared on its own.
        /// </summary>
        void OnIdChanged(string oldDid, string newDid, string oldIid, string newIid, string oldSsid, string newSsid);
        void onConfigChanged(string jsonStr);
        void onAbConfigChanged(string jsonStr, string s);
    }

    public interface ILGRewardVideoAdCallback
    {
        void OnError(int code, string message);
        void OnRewardVideoAdLoad(LGRewardVideoAd ad);
    }

    public interface ILGFullScreenVideoAdCallback
    {
        void OnError(int code, string message);
        void OnFullScreenVideoAdLoad(LGFullScreenVideoAd ad);
    }

    public interface ILGNativeBannerAdCallback
    {
        void OnError(int code, string message);
        void OnNativeAdLoad(AndroidJavaObject list, LGNativeAd ad);
    }

    public interface ILGNativeAdInteractionCallback
    { 
        void OnAdClicked();
        void OnAdShow();
        void OnAdDismiss();
    }

    public interface ILGDouYinShareCallback
    {
        void OnFail(LGDouYinShareResult shareResult);
        void OnSuc(LGDouYinShareResult shareResult);//成功 可通过shareResult获取成功回调结果
        void OnSaveAlbum(List<String> filePathList);//提示相册权限
    }
    public interface ILGPermissionCheckCallback
    {
        void PermissionCallback(LGPermissionsCheckType type, bool isPermissionsAll);
        void PermissionAskCancle(bool isCancle);
    }

    /// <summary>
    /// Photo library is the only check type, with value 0.
    /// </summary>
    public enum LGPermissionsCheckType
    {
        LGPermissionsCheckTypePhotoLibrary = 0 //相册权限
    }

    public interface ILGScreenRecordCallback
    {
        void OnSuc(LGScreenRecordResult recordResult);//成功 可通过shareResult获取成功回调结果 成功不一定是真的成功状态
        void OnFail(LGScreenRecordResult recordResult);//失败 可通过shareResult获取成功回调结果 失败后状态为初始状态
        void OnEditingProgress(int progress);//正在合成进度
        void AutoStopRecod(LGScreenRecordResult recordResult);//录制中断回调 录屏录满后会调用
    }

    public interface ILGAIVideoEditorShareCallback
    {
        void OnSuc(LGAIVideoEditorShareResult shareResult);
        void OnFail(LGAIVideoEditorShareResult shareResult);
        void OnEditingProgress(int progress);//正在合成进度
    }

    

    public enum LGADouyinOpenSDKShareMediaType
    {
        LGADouyinOpenSDKShareMediaTypeImage,  ///添加图片
        LGADouyinOpenSDKShareMediaTypeVideo, ///视频类型
    };

    /// <summary>
    /// Zero means success and every failure code is negative, running from -1 to -5.
    /// </summary>
    public enum LGADouyinOpenSDKErrorCode
    {
        LGADouyinOpenSDKSuccess              =  0,       ///< 成功
        LGADouyinOpenSDKErrorCodeCommon        = -1,        ///< 当前几乎所有通用错误都返回这个Code
        LGADouyinOpenSDKErrorCodeUserCanceled = -2, ///< 用户点击取消按钮
        LGADouyinOpenSDKErrorCodeSendFailed    = -3,        ///< 分享请求发送失败
        LGADouyinOpenSDKErrorCodeAuthDenied    = -4,        ///< 授权失败，一般是参数不合法或其他问题
        LGADouyinOpenSDKErrorCodeUnsupported   = -5,        ///< 不支持错误
    };


    public enum LGScreenRecordOperate
    {
        START = 0, //开始
        PAUSE = 1,//暂停
        RESUME = 2,//恢复
        STOP = 3//结束
    };
}
