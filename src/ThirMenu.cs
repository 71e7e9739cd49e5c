/*
 * Handles the third-level items spawned by SecMenu. Toggle items put one unique model on the body
 * or the background, record the selected index per category and open the matching color box;
 * switching a toggle off unloads the last selected model. Button items spawn one more decoration
 * each time they are clicked. ToggleList has to be refilled through Initialize after each spawn,
 * so SecMenu can restore a recorded selection through it.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

/// <summary>
/// 控制子菜单项的切换
/// </summary>
public class ThirMenu : MonoBehaviour
{
    public GameObject[] ColorBoxes;
    /// <summary>
    /// Set by SecMenu while it restores a recorded selection; while it is true, toggle callbacks do
    /// nothing.
    /// </summary>
    public bool IsSimulative;
    public Transform BackgroundTran;
    public List<Toggle> ToggleList;

    RectTransform itemRect;
    RectTransform boxRect;
    ToggleGroup group;
    int index;
    string category;

    void Start()
    {
        group = GetComponent<ToggleGroup>();
    }

    public void Initialize()
    {
        ToggleList.Clear();
        // The default GetComponentsInChildren overload skips inactive objects, so only toggles
        // that are active right now are listed.
        Toggle[] toggles = transform.GetComponentsInChildren<Toggle>();
        ToggleList.AddRange(toggles);
    }

    /// <summary>
    /// 只能生成单一装饰物的回调函数
    /// </summary>
    /// <param name="isOn"></param>
    public void ThirItemToggleRespond(bool isOn)
    {
        if (IsSimulative)
            return;
        // Same concatenated category key as SecMenu, for example "23".
        category = string.Empty + UIController.Instance.FirIndex + UIController.Instance.SecIndex;
        if (isOn)
        {
            // 播放音效
            if (!AudioManager.Instance.EffectSource.isPlaying)
            {
                AudioManager.Instance.PlayAudioEffect("effect_choose");
            }
            // 获取对应元素的脚本
            Toggle toggle = Misc.GetActiveToggleFromGroup(group);
            Identity identity = toggle.GetComponent<IdentityTag>().IdentityInfo;
            // 获取点击元素的下标和RectTransform组件
            index = toggle.transform.parent.GetSiblingIndex();
            itemRect = toggle.transform.parent.GetComponent<RectTransform>();
            // 向控制器发送装饰物部件元数据
            UIController.Instance.PropIdentity = identity;
            // 记录下标
            BodyController.Instance.Body.GetComponent<Recorder>().RecordSelected(category, index);
            // 根据分类和ID加载相应的部件prefab
            UniqueModel unique = Streategy.SelectProp(category, identity.Id) as UniqueModel;

            // 背景特效物体生成
            if (unique is BackgroundModel)
            {
                BackgroundModel tempBackground = unique as BackgroundModel;
                // A background is loaded under BackgroundTran and added to every template, not
                // only to the current body's template.
                tempBackground.Load(BackgroundTran);
                tempBackground.AddToAllTemplate();
                BodyController.Instance.CurrentBackground = tempBackground;
            }
            // 角色装饰物生成
            else
            {
                UnitModel tempUnit = unique as UnitModel;
                tempUnit.AddToTemplate(BodyController.Instance.Body.GetComponent<BodyDecorator>().BodyTemplate);
                tempUnit.Load(BodyController.Instance.Body);
                // 显示颜色框
                PopupColorBox(tempUnit);
            }
        }
        else
        {
            // Nothing has been selected yet, so there is nothing to unload.
            if (UIController.Instance.PropIdentity == null)
                return;
            // The model to remove is looked up through the Index of the last stored identity, not
            // through the toggle that fired.
            UnitModel tempUnit = Streategy.SelectProp(category, UIController.Instance.PropIdentity.Index) as UnitModel;
            // Backgrounds are never unloaded when switched off; they stay until another one is
            // chosen.
            if (tempUnit is BackgroundModel)
                return;
            tempUnit.Unload(BodyController.Instance.Body);
            tempUnit.RemoveFromTemplate(BodyController.Instance.Body.GetComponent<BodyDecorator>().BodyTemplate);
            BodyController.Instance.Body.GetComponent<Recorder>().DeleteSelected(category);
        }
    }
    /// <summary>
    /// 可生成多个同类装饰物的回调函数
    /// </summary>
    /// <param name="obj"></param>
    public void ThirItemBtnRespond(GameObject obj)
    {
        category = string.Empty + UIController.Instance.FirIndex + UIController.Instance.SecIndex;
        // The prop Id comes from the IdentityTag on the item's "Button" child, which SecMenu
        // attached when it spawned the item.
        BaseModel selModel = Streategy.SelectProp(category, obj.transform.Find("Button").GetComponent<IdentityTag>().IdentityInfo.Id);
        DecorationModel decoration = selModel as DecorationModel;
        // Each click spawns another decoration, which is why these items are buttons and not
        // toggles.
        decoration.Spawn();

        // 播放音效
        AudioManager.Instance.PlayAudioEffect("effect_choose");
    }
    /// <summary>
    /// 弹出颜色框
    /// </summary>
    void PopupColorBox(UnitModel unit)
    {
        // Box slots: 2 is for multi-color eyes, 1 for hair, 0 for any other unit with at least one
        // lump. Single-color eyes and units without lumps get no box.
        if (unit is EyeModel)
        {
            EyeModel eyeModel = unit as EyeModel;
            if (!eyeModel.SingleColor)
            {
                boxRect = ColorBoxes[2].GetComponent<RectTransform>();
                ColorBoxes[2].SetActive(true);
            }
            else
            {
                return;
            }
        }
        else if (unit is HairModel)
        {
            boxRect = ColorBoxes[1].GetComponent<RectTransform>();
            ColorBoxes[1].SetActive(true);
        }
        else
        {
            if (Streategy.SelectLumps(unit.Id).Length == 0)
            {
                return;
            }
            boxRect = ColorBoxes[0].GetComponent<RectTransform>();
            ColorBoxes[0].SetActive(true);
        }
        // The pivot has to be set before the position, because anchoredPosition is measured at the
        // pivot.
        SetColorBoxPivot(index);
        boxRect.anchoredPosition = itemRect.anchoredPosition;
    }
    void SetColorBoxPivot(int index)
    {
        // Items are treated as rows of five: columns 0 and 1 pin the box's top-left, so it opens
        // to the right; column 2 pins top-center; columns 3 and 4 pin top-right, so it opens to
        // the left. For example, index 7 gives 7 % 5 = 2, the center.
        switch (index % 5)
        {
            case 0:
            case 1:
                boxRect.pivot = new Vector2(0, 1);
                break;
            case 2:
                boxRect.pivot = new Vector2(0.5f, 1);
                break;
            case 3:
            case 4:
                boxRect.pivot = new Vector2(1, 1);
                break;
        }
    }
}
