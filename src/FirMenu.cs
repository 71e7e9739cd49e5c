/*
 * Drives the first-level menu: picking one of its toggles stores the index in UIController, fills
 * the second-level menu's buttons with that category's sprites, selects its first entry and
 * extends the second/third menu area if it is collapsed. Initialize wires the listeners and caches
 * the item data, so it must run before any toggle changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class FirMenu : MonoBehaviour {
    public Transform ChildMenu;
    public Toggle[] Toggles;
    
    [HideInInspector]
    public ToggleGroup Group;
    private Items dataItems;

    private int index;       //从菜单读到的二级index对应的数据库库此页，

    private void Start()
    {
        Initialize();
    }

    public void Initialize()
    {
        dataItems = DataManager.Instance.DataItem;

        Group = GetComponent<ToggleGroup>();
        // With switch-off disallowed one first-level toggle always stays on.
        Group.allowSwitchOff = false;

        for (int i = 0; i < Toggles.Length; i++)
        {
            Toggles[i].onValueChanged.AddListener(ItemRespond);
        }
    }

    public void ItemRespond(bool isOn)
    {
        if (isOn)
        {
            Toggle toggle = Misc.GetActiveToggleFromGroup(Group);

            // The active toggle's sibling index is used as the FirItems index, so hierarchy order
            // must match the data order.
            index = toggle.transform.GetSiblingIndex();

            SecMenu child = ChildMenu.GetComponent<SecMenu>();
            UIController.Instance.FirIndex = index;

            SpawnChildMenuFrom(index);                          //此处index 对应的菜单 为《 按下一级》获得的


            // The child group is cleared, then its first toggle is forced on, which runs SecMenu's
            // handlers for the new category; IsSimulative is set before that happens.
            child.IsSimulative = true;
            child.GetComponent<ToggleGroup>().SetAllTogglesOff();
            child.GetComponent<ToggleGroup>().allowSwitchOff = false;
            child.Toggles[0].isOn = true;

            // When the lower menu is collapsed it extends: with the arrow up, the arrow flips
            // down; otherwise the collection menu tween plays backwards first.
            if (!UIController.Instance.SecThirdMenuIsExpanding)
            {
                if (UIArrow.Instance.IsUp)
                {
                    UIArrow.Instance.IsUp = false;
                    UIArrow.Instance.ChangeSpriteTo("down");
                    UIController.Instance.SecThirdStretch("extend");
                }
                else
                {
                    UIController.Instance.CollectionMenuTween.DOPlayBackwards();
                    UIController.Instance.SecThirdStretch("extend", false);
                }
            }

            // The click sound is skipped while the effect source is still playing.
            if(AudioManager.Instance.EffectSource.isPlaying == false)
            {
                AudioManager.Instance.PlayAudioEffect("effect_button");
            }
        }
    }

    public void SpawnChildMenuFrom(int index)
    {
        // Children beyond the category's SecItems count are hidden: 6 children and 4 items show
        // children 0 to 3 with new sprites and hide 4 and 5.
        for (int i = 0; i < ChildMenu.childCount; i++)
        {
            Transform child = ChildMenu.GetChild(i);
            FirItem currentFirItem = dataItems.FirItems[index];
            if (i < currentFirItem.SecItems.Length)
            {
                var normalSpr = Resources.Load<Sprite>(currentFirItem.SecItems[i].NormalSprite);
                var pressSpr = Resources.Load<Sprite>(currentFirItem.SecItems[i].PressSprite);

                child.Find("Background").GetComponent<Image>().sprite = normalSpr;
                child.Find("Background/Checkmark").GetComponent<Image>().sprite = pressSpr;
                
                child.gameObject.SetActive(true);
            }
            else
                child.gameObject.SetActive(false);
        }
    }
}
