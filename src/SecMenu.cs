/*
 * Builds and switches the second-level menu of the editor. Each toggle in the group selects a
 * sub-category of the current first-level index and stores its sibling index as the second-level
 * index in UIController. Then the child menu is rebuilt: old items are destroyed, and one frame
 * later a button or toggle item is spawned for every user prop and every built-in prop. Items that
 * need a video ad are covered by a lock mask that starts a rewarded video. After spawning, a
 * selection recorded earlier is restored on the child toggles in simulated mode.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 控制子菜单的切换以及子菜单项的生成
/// </summary>
public class SecMenu : MonoBehaviour
{
    public Toggle[] Toggles;
    public Transform ChildMenu;
    public GameObject ThirItemBtn;
    public GameObject ThirItemToggle;
    /// <summary>
    /// When set to true before a toggle is switched on, the next SecItemRespond skips the analytics
    /// event and resets this flag to false.
    /// </summary>
    public bool IsSimulative;              // 判断是否为模拟点击
    /// <summary>
    /// 当前ToggleGroup
    /// </summary>
    [HideInInspector]
    public ToggleGroup Group;
    Items dataItems;
    BaseModel[] propArray;
    int index;

    void Start()
    {
        Initialize();
    }
    /// <summary>
    /// 初始化时添加监听回调，初始化当前ToggleGroup
    /// </summary>
    public void Initialize()
    {
        dataItems = DataManager.Instance.DataItem;
        Group = GetComponent<ToggleGroup>();
        // With switching off disallowed, one second-level toggle always stays on.
        Group.allowSwitchOff = false;

        for (int i = 0; i < Toggles.Length; i++)
        {
            // Every toggle shares one callback, which works out its index from the active toggle
            // in the group, not from the toggle that fired.
            Toggles[i].onValueChanged.AddListener(SecItemRespond);
        }
    }
    /// <summary>
    /// 二级菜单项回调函数
    /// </summary>
    public void SecItemRespond(bool isOn)
    {
        // Toggles that are switching off also call this method, with false, and are ignored here.
        if (isOn)
        {
            Toggle toggle = Misc.GetActiveToggleFromGroup(Group);
            // The sibling position doubles as the index into SecItems, so the toggles must stay in
            // the same order as the data.
            index = toggle.transform.GetSiblingIndex();
            // The sprite name picks the selection mode: a name containing any of the listed words
            // makes the child menu single choice.
            string normalSprite = dataItems.FirItems[UIController.Instance.FirIndex].SecItems[index].NormalSprite;
            UIController.Instance.SecIndex = index;

            // 设置单一选择（皮肤、五官等）和多重选择（头饰、饰品等）
            if (normalSprite.Contains("skin") || normalSprite.Contains("eye") || normalSprite.Contains("mouth") ||
                normalSprite.Contains("brow") || normalSprite.Contains("bangs") || normalSprite.Contains("background"))
            {
                // Single choice: one child item always stays selected.
                ChildMenu.GetComponent<ToggleGroup>().allowSwitchOff = false;
            }
            else
            {
                // Multiple choice: every child item can be switched off.
                ChildMenu.GetComponent<ToggleGroup>().allowSwitchOff = true;
            }

            // Spawn子菜单项
            SpawnChildMenu();

            // 友盟统计装饰物选择频率
            if (!IsSimulative)
            {
                // The key is the two indices joined as text; for example FirIndex 2 and SecIndex 3
                // give "23", the same key SpawnLingeringly and ThirMenu use as the category.
                string firSecIndex = string.Empty + UIController.Instance.FirIndex + UIController.Instance.SecIndex;
                string eventName = UmengManager.Instance.FirItemFrequencyEvent[UIController.Instance.FirIndex];
                string eventValue = UmengManager.Instance.AnalysisDataDic[firSecIndex];
                Umeng.Analytics.Event(eventName, eventValue);
            }
            else
            {
                IsSimulative = false;
            }

            // 播放音效
            if (!AudioManager.Instance.EffectSource.isPlaying)
            {
                AudioManager.Instance.PlayAudioEffect("effect_button");
            }
        }
    }

    /// <summary>
    /// Spawn子菜单项
    /// </summary>
    public void SpawnChildMenu()
    {
        Resources.UnloadUnusedAssets();
        // Destroy takes effect at the end of the frame, so childCount stays the same during this
        // loop and every old child is visited.
        for (int i = 0; i < ChildMenu.childCount; i++)
        {
            Destroy(ChildMenu.GetChild(i).gameObject);
        }
        // Spawning waits one frame in the coroutine, so the new items are never mixed with
        // children that are still waiting to be destroyed.
        StartCoroutine(SpawnLingeringly());
    }
    /// <summary>
    /// 避免生成和销毁的同一帧读取二级菜单项的子物体
    /// </summary>
    IEnumerator SpawnLingeringly()
    {
        yield return null;
        ThirMenu thirMenu = ChildMenu.GetComponent<ThirMenu>();
        string category = string.Empty + UIController.Instance.FirIndex + UIController.Instance.SecIndex;
        // The user data lookup below reads propArray[0], so the chosen prop array must hold at
        // least one entry.
        propArray = Streategy.SelectPropArray(category);

        // Handle 操作包括（解决区域设置服 bug 问题、设置道具 id）
        PropData[] userProps = DataHandler.HandleUserData(propArray[0].Category);

        // 头饰等可点击生成多个的放在RepeatableModel中
        if (propArray[0] is RepeatableModel)
        {
            // User props are spawned first and built-in props after them; the Index field counts
            // from zero again in each loop.
            for (int i = 0; i < userProps.Length; i++)
            {
                // thirItem is declared inside the loop, so each click lambda captures its own
                // item.
                GameObject thirItem = Instantiate(ThirItemBtn, ChildMenu, false);
                Transform btnTran = thirItem.transform.Find("Button");
                btnTran.GetComponent<Image>().sprite = Resources.Load<Sprite>(userProps[i].IconPath);
                btnTran.GetComponent<Button>().onClick.AddListener(() => thirMenu.ThirItemBtnRespond(thirItem));
                btnTran.gameObject.AddComponent<IdentityTag>().IdentityInfo = new Identity
                {
                    Id = userProps[i].Id,
                    Category = userProps[i].Category,
                    Index = i,
                    UnlockType = userProps[i].UnlockType,
                };
            }
            for (int i = 0; i < propArray.Length; i++)
            {
                GameObject thirItem = Instantiate(ThirItemBtn, ChildMenu, false);
                Transform lockTran = thirItem.transform.Find("LockedMask");
                Transform btnTran = thirItem.transform.Find("Button");

                // 看广告解锁
                if (propArray[i].UnlockType == EUnlockType.Video &&
                    !DataManager.Instance.DataUnlocked.UnlockedVideoItemList.Contains(propArray[i].Id) &&
                    !DataManager.Instance.DataUnlocked.UnlockedVideoItemList.Contains(propArray[i].Name))
                {
                    lockTran.gameObject.SetActive(true);
                    // "Button" names the child that holds the IdentityTag, which OnAdBtnClick
                    // reads for the prop Id.
                    lockTran.GetComponent<Button>().onClick.AddListener(() => OnAdBtnClick(thirItem, "Button"));
                }

                btnTran.GetComponent<Image>().sprite = Resources.Load<Sprite>(propArray[i].IconPath);
                btnTran.GetComponent<Button>().onClick.AddListener(() => thirMenu.ThirItemBtnRespond(thirItem));
                btnTran.gameObject.AddComponent<IdentityTag>().IdentityInfo = new Identity
                {
                    Id = propArray[i].Id,
                    Category = propArray[i].Category,
                    Index = i,
                    UnlockType = propArray[i].UnlockType,
                };
            }
        }

        // 其他装饰物可点击生产单一的放在UniqueModel中
        else
        {
            for (int i = 0; i < userProps.Length; i++)
            {
                GameObject thirItem = Instantiate(ThirItemToggle, ChildMenu, false);
                Transform toggleTran = thirItem.transform.Find("Toggle");
                thirItem.transform.Find("Toggle/Background").GetComponent<Image>().sprite = Resources.Load<Sprite>(userProps[i].IconPath);
                // Every toggle joins the child menu's ToggleGroup, so the allowSwitchOff value set
                // in SecItemRespond decides whether it can be turned off.
                toggleTran.GetComponent<Toggle>().group = ChildMenu.GetComponent<ToggleGroup>();
                toggleTran.GetComponent<Toggle>().onValueChanged.AddListener(thirMenu.ThirItemToggleRespond);
                toggleTran.gameObject.AddComponent<IdentityTag>().IdentityInfo = new Identity
                {
                    Id = userProps[i].Id,
                    Category = userProps[i].Category,
                    Index = i,
                    UnlockType = userProps[i].UnlockType,
                };
            }
            for (int i = 0; i < propArray.Length; i++)
            {
                GameObject thirItem = Instantiate(ThirItemToggle, ChildMenu, false);
                Transform lockTran = thirItem.transform.Find("LockedMask");
                Transform toggleTran = thirItem.transform.Find("Toggle");

                // 看广告解锁
                if (propArray[i].UnlockType == EUnlockType.Video &&
                    !DataManager.Instance.DataUnlocked.UnlockedVideoItemList.Contains(propArray[i].Id) &&
                    !DataManager.Instance.DataUnlocked.UnlockedVideoItemList.Contains(propArray[i].Name))
                {
                    lockTran.gameObject.SetActive(true);
                    lockTran.GetComponent<Button>().onClick.AddListener(() => OnAdBtnClick(thirItem, "Toggle"));
                }

                thirItem.transform.Find("Toggle/Background").GetComponent<Image>().sprite = Resources.Load<Sprite>(propArray[i].IconPath);
                toggleTran.GetComponent<Toggle>().group = ChildMenu.GetComponent<ToggleGroup>();
                toggleTran.GetComponent<Toggle>().onValueChanged.AddListener(thirMenu.ThirItemToggleRespond);
                toggleTran.gameObject.AddComponent<IdentityTag>().IdentityInfo = new Identity
                {
                    Id = propArray[i].Id,
                    Category = propArray[i].Category,
                    Index = i,
                    UnlockType = propArray[i].UnlockType,
                };
            }
            // 调用ThirMenu初始化获取所有Toggle子物体(生成单一的才需要)
            thirMenu.Initialize();
        }

        // 模拟操作（需先判断是否生成了装饰物，再获取上次记录的下标）
        if (BodyController.Instance.Body.GetComponent<Recorder>().TryGetRecord(category, out int thirIndex))
        {
            List<Toggle> toggles = ChildMenu.GetComponent<ThirMenu>().ToggleList;

            // While IsSimulative is true, ThirItemToggleRespond returns at once, so switching the
            // toggle on only updates the UI and reloads nothing.
            ChildMenu.GetComponent<ThirMenu>().IsSimulative = true;
            toggles[thirIndex].isOn = true;
        }
        // Reset in both cases, so later real clicks are handled normally.
        ChildMenu.GetComponent<ThirMenu>().IsSimulative = false;
    }
    /// <summary>
    /// 播放激励视频
    /// </summary>
    public void OnAdBtnClick(GameObject beUnlockedObj, string str)
    {
        // Only a loaded video is shown; otherwise a request is made and the user has to click
        // again.
        if (AdManager.Instance.RewardBasedVideo.IsLoaded())
        {
            // AdManager keeps the lock mask and the prop Id so the callback can unlock that exact
            // item once the reward is granted.
            AdManager.Instance.BeUnlockedObj = beUnlockedObj.transform.Find("LockedMask").gameObject;
            AdManager.Instance.BeUnlockedId = beUnlockedObj.transform.Find(str).GetComponent<IdentityTag>().IdentityInfo.Id;
            AdManager.Instance.UnlockItemCallback = (beUnlockedName, gameObj) =>
            {
                // The item is unlocked only when both arguments are given; the mask is hidden
                // after DataManager reports the unlock is done.
                if (beUnlockedName != null && gameObj != null)
                {
                    DataManager.Instance.UnlockItem(beUnlockedName, () =>
                    {
                        gameObj.SetActive(false);
                    });
                }
            };
            AdManager.Instance.RewardBasedVideo.Show();
        }
        else
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                // On Android a short "Loading" toast is shown through a static call on JcUtils.
                JcManager.Instance.JcUtils.CallStatic("showToast", JcManager.Instance.U3dActivity, "Loading . . .", 0);
            }
            // The IsRequesting check stops repeated clicks from starting a second ad request.
            if (!AdManager.Instance.IsRequesting)
            {
                AdManager.Instance.RequestRewardBasedVideo();
            }
        }
    }
}
