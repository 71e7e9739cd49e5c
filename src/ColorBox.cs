/*
 * Fills a colour palette for the selected prop and applies the picked colour to the body. On
 * enable it resolves the prop from the first and second menu indices, then spawns one toggle per
 * colour from two sources: sprite variants from Streategy.SelectLumps and dye lumps from the item
 * data. Each toggle carries an IdentityTag whose Id the click handlers use to find the colour,
 * swap the sprite or dye it, and write a cloned model into the body template. Locked video colours
 * get a mask that starts a rewarded ad, and the spawned lumps are destroyed on disable.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using GoogleMobileAds.Api;

public class ColorBox : MonoBehaviour
{
    public Toggle[] Toggles;
    public GameObject LumpPrefab;
    public string dir;

    private Transform lumpContent;
    private Items dataItems;
    private ToggleGroup group;
    private ColorRes[] colorPath;
    private ColorRes[] colorLump;
    private int offset;
    private string category;
    private UnitModel unit;

    static UnityAction<string, GameObject> es; 

    void OnEnable()
    {
        // Multi-touch stays off while the palette is open and is restored in OnDisable.
        Input.multiTouchEnabled = false;
        // Concatenates the two indices as text, left to right: FirIndex 2 and SecIndex 5 give
        // "25".
        category = string.Empty + UIController.Instance.FirIndex + UIController.Instance.SecIndex;
        unit = Streategy.SelectProp(category, UIController.Instance.PropIdentity.Id) as UnitModel;
        dataItems = DataManager.Instance.DataItem;
        group = GetComponent<ToggleGroup>();
        Initialize();
    }

    void OnDisable()
    {
        Input.multiTouchEnabled = true;
        // Clears the content so the next OnEnable spawns a fresh set; Destroy takes effect at
        // frame end, so childCount stays stable while the loop runs.
        for (int i = 0; i < lumpContent.childCount; i++)
        {
            Destroy(lumpContent.GetChild(i).gameObject);
        }
    }

    public void Initialize()     // 填充代色板
    {
        lumpContent = transform.Find("Scroll View/Viewport/Content");
        
        colorPath = Streategy.SelectLumps(unit.Id);
        colorLump = dataItems.FirItems[UIController.Instance.FirIndex].SecItems[UIController.Instance.SecIndex].ColorLump;

        // With both sources, sprite variants are spawned first and dye lumps after them; with
        // neither, the palette stays empty.
        if (colorLump != null && colorPath != null)
        {
            // The offset counts the sprite variants ahead of the dye lumps.
            offset = colorPath.Length;

            SpawnLumps(colorPath);
            SpawnLumps(colorLump, offset);
        }
        else if (colorPath != null)
            SpawnLumps(colorPath);

        else if (colorLump != null)
        {
            offset = 0;
            SpawnLumps(colorLump);
        }
    }
	
	/// <summary>
	/// Gacha colours the user does not own are skipped without a placeholder, so sibling indices
	/// don't match array positions; a picked lump is looked up by the Id on its IdentityTag.
	/// </summary>
	public void SpawnLumps(ColorRes[] colors, int offset = 0)
	{
        for (int i = 0; i < colors.Length; i++)
        {
            // 仅此为解锁基础
            if (colors[i].UnlockType == EUnlockType.Gacha && DataManager.Instance.DataUser.OwnedLumpList.Where(p => p.Id == colors[i].Id).Count() <= 0)
            {
                continue;
            }

            GameObject lump = Instantiate(LumpPrefab, lumpContent, false);

            // A video colour counts as unlocked if either its Id or its Name is in the unlocked
            // list; otherwise the mask is shown and its button starts the ad flow for this lump.
            if (colors[i].UnlockType == EUnlockType.Video && !DataManager.Instance.DataUnlocked.UnlockedVideoItemList.Contains(colors[i].Id) &&
                !DataManager.Instance.DataUnlocked.UnlockedVideoItemList.Contains(colors[i].Name))
            {
                lump.transform.Find("LockedMask").gameObject.SetActive(true);

                //lock
                lump.transform.Find("LockedMask").GetComponent<Button>().onClick.AddListener(() =>
               {
                   OnAdBtnClick(lump);
               });
            }

            //toggle
            Toggle toggle =  lump.transform.Find("Toggle").GetComponent<Toggle>();
            // Sharing one group keeps a single colour selected, and the handlers find that toggle
            // through the group.
            toggle.group = group;

            //icon
            toggle.transform.Find("Background").GetComponent<Image>().sprite = Resources.Load<Sprite>(colors[i].IconPath);

            //listener
            if(unit is EyeModel)
            {
                toggle.onValueChanged.AddListener(EyeLumpRespond);
            }
            else
            {
                toggle.onValueChanged.AddListener(LumpRespond);
            }

            //identity tag(crucial)
            toggle.gameObject.AddComponent<IdentityTag>().IdentityInfo = new Identity()
            {
                Id = colors[i].Id,
                UnlockType = colors[i].UnlockType
            };
        }
	}

    public void LumpRespond(bool isOn)
    {
        // The group also fires false for the toggle being turned off; only the turning-on call
        // does work, so each pick runs once.
        if (isOn == false)
            return;

        // The handler reads the group's active toggle rather than its own sender.
        Toggle toggle = Misc.GetActiveToggleFromGroup(group);

        if (colorLump != null && colorPath != null)
        {
            // Sprite variants come first and dye lumps after them.
            if (colorPath.Any(l => l.Id == toggle.GetComponent<IdentityTag>().IdentityInfo.Id))
                ChangeColor(toggle);
            else
                DyeColor(toggle);
        }
        else if (colorLump != null)
        {           
            DyeColor(toggle);
        }
        else if (colorPath != null)
        {
            ChangeColor(toggle);
        }

        AudioManager.Instance.PlayAudioEffect("effect_button");
    }

    public void EyeLumpRespond(bool isOn)
    {
        if (isOn == false)
            return;

        Toggle toggle = Misc.GetActiveToggleFromGroup(group);

        if (colorLump != null)
        {
            DyeEyeColor(toggle);
        }

        AudioManager.Instance.PlayAudioEffect("effect_button");
    }

    private void ChangeColor(Toggle toggle)
    {
        BodyController.Instance.ResetColor();               // 染色实现复原
                                                            // 查表，读路径,自定义颜料
        string resPath = colorPath.Where(l => l.Id == toggle.GetComponent<IdentityTag>().IdentityInfo.Id).SingleOrDefault().ResPath;
        var s = Resources.Load<Sprite>(resPath);
        BodyController.Instance.ChangeSprite(s);

        // The template gets a clone of the prop model carrying the chosen resource path, with
        // ColorType "Sprite" here and "ColorLump" in DyeColor.
        UnitModel cloneUnit = unit.Clone() as UnitModel;
        cloneUnit.Color = resPath;
        cloneUnit.ColorType = "Sprite";

        cloneUnit.AddToTemplate(BodyController.Instance.Body.GetComponent<BodyDecorator>().BodyTemplate);
    }

    private void DyeColor(Toggle toggle)
    {
        // 查表
        string resPath = dataItems.FirItems[UIController.Instance.FirIndex].SecItems[UIController.Instance.SecIndex].ColorLump.Where(l => l.Id == toggle.GetComponent<IdentityTag>().IdentityInfo.Id).Single().ResPath;
        var l = Resources.Load<ColorLump>(resPath);

        BodyController.Instance.Dye(l);

        UnitModel cloneUnit = unit.Clone() as UnitModel;
        cloneUnit.Color = resPath;
        cloneUnit.ColorType = "ColorLump";

        cloneUnit.AddToTemplate(BodyController.Instance.Body.GetComponent<BodyDecorator>().BodyTemplate);
    }

    private void DyeEyeColor(Toggle toggle)
    {
        // 查表
        string resPath = dataItems.FirItems[UIController.Instance.FirIndex].SecItems[UIController.Instance.SecIndex].ColorLump.Where(l => l.Id == toggle.GetComponent<IdentityTag>().IdentityInfo.Id).Single().ResPath;
        var l = Resources.Load<EyeColorLump>(resPath);

        BodyController.Instance.DyeEye(l, dir);
        
        EyeModel eyeModel = unit as EyeModel;

        // If this eye is the one last recorded, the stored record is updated in place, so dyeing
        // left then right keeps both colours; otherwise a fresh clone takes only this side's
        // colour and becomes LastEye.
        if(eyeModel.Id == BodyController.Instance.Body.GetComponent<Recorder>().LastEye.Id)         
        {
            if(dir == "LeftEye")
            {
                BodyController.Instance.Body.GetComponent<Recorder>().LastEye.LeftColor = resPath;
            }
            else
            {
                BodyController.Instance.Body.GetComponent<Recorder>().LastEye.RightColor = resPath;
            }

            BodyController.Instance.Body.GetComponent<Recorder>().LastEye.AddToTemplate(
                BodyController.Instance.Body.GetComponent<BodyDecorator>().BodyTemplate
            );
        }
        else
        {
            EyeModel cloneEyeModel = eyeModel.Clone() as EyeModel;

            if (dir == "LeftEye")
            {
                cloneEyeModel.LeftColor = resPath;
            }
            else
            {
                cloneEyeModel.RightColor = resPath;
            }

            cloneEyeModel.AddToTemplate(
                BodyController.Instance.Body.GetComponent<BodyDecorator>().BodyTemplate);

            BodyController.Instance.Body.GetComponent<Recorder>().LastEye = cloneEyeModel;
        }
    }

    public void OnAdBtnClick(GameObject beUnlockedObj)
    {
        // A ready ad is told which mask and Id it unlocks before it is shown; its callback unlocks
        // the item by name and hides the mask.
        RewardBasedVideoAd ad = AdManager.Instance.RewardBasedVideo;

        if (ad.IsLoaded())
        {
            AdManager.Instance.BeUnlockedObj = beUnlockedObj.transform.Find("LockedMask").gameObject;
            AdManager.Instance.BeUnlockedId = beUnlockedObj.transform.Find("Toggle").GetComponent<IdentityTag>().IdentityInfo.Id;

            ad.Show();

            AdManager.Instance.UnlockItemCallback = delegate (string beUnlockedName, GameObject gameObj)
            {
                if (beUnlockedName != null && gameObj != null)
                {
                    DataManager.Instance.UnlockItem(beUnlockedName, () => { gameObj.SetActive(false); });
                }
            };
        }
        else
        {
            // When no ad is ready, Android shows a loading toast, and a new request starts unless
            // one is already pending.
            if (Application.platform == RuntimePlatform.Android)
            {
                JcManager.Instance.JcUtils.CallStatic("showToast", JcManager.Instance.U3dActivity, "Loading . . .", 0);
            }

            if (!AdManager.Instance.IsRequesting)
                AdManager.Instance.RequestRewardBasedVideo();
        }
    }
}
