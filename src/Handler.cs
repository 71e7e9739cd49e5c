/*
 * Plays a rewarded video ad to unlock an item, or asks for a new ad when none is loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using GoogleMobileAds.Api;

public class Handler
{
    #region Gacha
    public void HandleVideoAdBtnClick(GameObject beUnlockedObj, string beUnlockedName)
    {
        var rewardBaseVideo = AdManager.Instance.RewardBasedVideo;
        if (rewardBaseVideo.IsLoaded())
        {
            AdManager.Instance.BeUnlockedObj = beUnlockedObj;
            AdManager.Instance.BeUnlockedId = beUnlockedName;
            rewardBaseVideo.Show();
            // The stored callback unlocks the item only when both the name and the object are
            // non-null, and passes an action that hides the object.
            AdManager.Instance.UnlockItemCallback = (name, gameObj) =>
            {
                if (name != null && gameObj != null)
                {
                    DataManager.Instance.UnlockItem(name, () => gameObj.SetActive(false));
                }
            };
        }
        else
        {
            // On Android a short "Loading" toast is shown. A new request starts only if none is
            // pending.
            if (Application.platform == RuntimePlatform.Android)
            {
                JcManager.Instance.JcUtils.CallStatic("showToast", JcManager.Instance.U3dActivity, "Loading . . .", 0);
            }
            if (!AdManager.Instance.IsRequesting)
            {
                AdManager.Instance.RequestRewardBasedVideo();
            }
        }
    }
    #endregion
}
