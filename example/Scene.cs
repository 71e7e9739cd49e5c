/*
 * Builds, in code, everything the game expects at load. That means managers, camera, background,
 * the character body, decoration roots and prefabs, a template body with its own camera, and a
 * canvas of menus, panels and buttons. Build wires components together by assigning their fields
 * directly, and it must create each node before any field refers to it. Small helpers make
 * RectTransform nodes by default, image buttons with an optional listener, labels and
 * sprite-renderer slots. Prefabs come from building a rootless tree and handing it to
 * Engine.MakePrefab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;

/// <summary>
/// Builds what the game's Unity scene holds: objects, components, inspector values, prefabs and
/// button wiring.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Each row is one group: its first entry names the group node under a body, and the rest name
    /// its slots. That gives four group nodes and 23 slots.
    /// </summary>
    static readonly string[][] Slots =
    {
        new[] { "Faces", "Skin", "Brow", "Eye", "Mouth", "Decoration", "Cheek", "Glasses" },
        new[] { "Hair", "Bangs", "Back", "Other" },
        new[] { "Clothes", "Upper", "Lower", "Pants", "Dress", "Outer", "Socks", "Shoes" },
        new[] { "Ornaments", "Ear", "Head", "Neck", "Hand", "Monster", "Tail" },
    };
    /// <summary>
    /// Slots named here get Base, Line and Subline child renderers in addition to their own
    /// renderer.
    /// </summary>
    static readonly HashSet<string> Dyed = new HashSet<string> { "Skin", "Bangs", "Back", "Other", "Upper" };
    /// <summary>
    /// The order fixes indexes: DecorationPrefabs[i] and ParentTrans[i] in Build both belong to
    /// DecorationKinds[i], and its length sizes both arrays.
    /// </summary>
    public static readonly string[] DecorationKinds = { "Animal", "Goods", "Food", "Box", "Letter" };

    /// <summary>
    /// With rect false the node gets a plain Transform, which world objects use. SetParent with
    /// false keeps local values, a null parent leaves a root, and the active flag is applied after
    /// parenting.
    /// </summary>
    static GameObject Node(string name, Transform parent, bool active = true, bool rect = true)
    {
        var go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

    /// <summary>
    /// The result is stored as is, so a path with no sprite in Resources leaves a null.
    /// </summary>
    static Sprite Art(string path) => Resources.Load<Sprite>(path);

    /// <summary>
    /// Every button gets an Image. A null onClick leaves it without a listener; several callers add
    /// one afterwards.
    /// </summary>
    static Button Btn(string name, Transform parent, Action onClick, bool active = true)
    {
        var go = Node(name, parent, active);
        Add<Image>(go);
        var b = Add<Button>(go);
        if (onClick != null) b.onClick.AddListener(() => onClick());
        return b;
    }

    static Text Label(string name, Transform parent) => Add<Text>(Node(name, parent));

    static void Renderer(GameObject go) => Add<SpriteRenderer>(go);

    /// <summary>A body: Faces, Hair, Clothes, Ornaments, SelectedBox, every slot with a SpriteRenderer.</summary>
    public static GameObject Body(string name, Transform parent, bool controllers)
    {
        // Bodies are world objects, so every node here uses a plain Transform.
        var body = Node(name, parent, true, false);
        foreach (var group in Slots)
        {
            var g = Node(group[0], body.transform, true, false);
            // Skips the first entry, which names the group itself.
            foreach (var slotName in group[1..])
            {
                var slot = Node(slotName, g.transform, true, false);
                Renderer(slot);
                if (Dyed.Contains(slotName))
                    foreach (var part in new[] { "Base", "Line", "Subline" }) Renderer(Node(part, slot.transform, true, false));
                // Eye gets LeftEye and RightEye children with five renderers each. Outer gets a
                // Pose child with its own Base, Line and Subline.
                if (slotName == "Eye")
                    foreach (var side in new[] { "LeftEye", "RightEye" })
                    {
                        var eye = Node(side, slot.transform, true, false);
                        Renderer(eye);
                        foreach (var part in new[] { "Base1", "Base2", "Subline1", "Subline2", "Line" }) Renderer(Node(part, eye.transform, true, false));
                    }
                if (slotName == "Outer")
                {
                    var pose = Node("Pose", slot.transform, true, false);
                    foreach (var part in new[] { "Base", "Line", "Subline" }) Renderer(Node(part, pose.transform, true, false));
                }
            }
        }
        // SelectedBox starts inactive.
        Renderer(Node("SelectedBox", body.transform, false, false));
        // The scene body and the body prefab pass true. TemplateBody passes false and stays a
        // plain renderer tree.
        if (controllers)
        {
            Add<BodyDecorator>(body);
            Add<Recorder>(body);
            Add<InteractionController>(body);
            Add<SortingGroup>(body);
        }
        return body;
    }

    /// <summary>An item of a list: a toggle (or button) with a hidden LockedMask.</summary>
    static GameObject ItemPrefab(string name, bool toggle)
    {
        // The tree is built as a root with no parent before it becomes a prefab. A toggle item
        // holds a Toggle with a Background image, a button item holds an image Button, and both
        // hold an inactive LockedMask button.
        var root = Node(name, null);
        if (toggle)
        {
            var t = Node("Toggle", root.transform);
            Add<Toggle>(t);
            Add<Image>(Node("Background", t.transform));
        }
        else
        {
            Btn("Button", root.transform, null);
        }
        Btn("LockedMask", root.transform, null, false);
        return Engine.MakePrefab(root);
    }

    /// <summary>
    /// The box's ToggleGroup disallows switching every toggle off, and Toggles starts empty. dir is
    /// the eye side for eye boxes and null otherwise. Content, under Scroll View and Viewport,
    /// carries a grid constrained to 4.
    /// </summary>
    static ColorBox ColorBoxNode(string name, Transform parent, GameObject lumpPrefab, string dir, bool active)
    {
        var go = Node(name, parent, active);
        Add<Image>(go);
        Add<ToggleGroup>(go).allowSwitchOff = false;
        var box = Add<ColorBox>(go);
        box.LumpPrefab = lumpPrefab;
        box.dir = dir;
        box.Toggles = new Toggle[0];
        var content = Node("Content", Node("Viewport", Node("Scroll View", go.transform).transform).transform);
        Add<GridLayoutGroup>(content).constraintCount = 4;
        return box;
    }

    public static void Build()
    {
        // Components that later sections need are kept in locals, so the canvas code can fill
        // their fields without lookups.
        var managers = Node("Managers", null, true, false);
        var dataManager = Add<DataManager>(managers);
        var gameManager = Add<GameManager>(managers);
        var audio = Add<AudioManager>(managers);
        // The effect source sits on Managers itself, and the audio toggle built later mutes it
        // along with the gacha sources.
        audio.EffectSource = Add<AudioSource>(managers);
        Add<AdManager>(managers);
        Add<JcManager>(managers);
        var ui = Add<UIController>(managers);
        var decorations = Add<DecorationController>(managers);

        var camera = Node("Main Camera", null, true, false);
        // The tag lets Camera.main find this camera; Host's ScreenPoint projects world objects
        // through it.
        camera.tag = "MainCamera";
        camera.transform.localPosition = new Vector3(0, 0, -10);
        Add<Camera>(camera);

        var background = Node("Background", null, true, false);
        Renderer(background);

        // Bodies
        var character = Node("Character", null, true, false);
        var bodyController = Add<BodyController>(character);
        var firstBody = Body("Body", character.transform, true);
        bodyController.Body = firstBody.transform;
        bodyController.BackgroundTran = background.transform;
        bodyController.InitalUpper = Art("Props/Clothes/Upper/clothes_upper_0");
        bodyController.InitalLower = Art("Props/Clothes/Lower/clothes_lower_0");
        // BodyList starts holding only the scene body.
        ui.BodyList = new List<Transform> { firstBody.transform };
        // A second, rootless body with controllers becomes the prefab that is later assigned to
        // UIGame.BodyPrefab.
        var bodyPrefab = Engine.MakePrefab(Body("Body", null, true));

        // Decorations
        var decorationRoot = Node("Decorations", null, true, false);
        decorations.DecorationPrefabs = new GameObject[DecorationKinds.Length];
        decorations.ParentTrans = new Transform[DecorationKinds.Length];
        // For example, index 0 gives parent Decorations/Animal and a prefab named
        // AnimalDecoration. Each prefab has a renderer and a DecorationInteractionController.
        for (int i = 0; i < DecorationKinds.Length; i++)
        {
            decorations.ParentTrans[i] = Node(DecorationKinds[i], decorationRoot.transform, true, false).transform;
            var prefab = Node(DecorationKinds[i] + "Decoration", null, true, false);
            Renderer(prefab);
            Add<DecorationInteractionController>(prefab);
            decorations.DecorationPrefabs[i] = Engine.MakePrefab(prefab);
        }

        // Template library body and camera
        var templateRoot = Node("TemplateController", null, true, false);
        var templateController = Add<TemplateController>(templateRoot);
        var templateCamera = Node("Camera", templateRoot.transform, true, false);
        // The viewport is a 156 by 297 area of a 1080 by 1920 layout, expressed as fractions from
        // the bottom-left: about 0.144 wide and 0.155 high.
        Add<Camera>(templateCamera).rect = new Rect(0, 0, 156f / 1080, 297f / 1920);
        Add<TemplateCamera>(templateCamera);
        Body("TemplateBody", templateRoot.transform, false);
        var templateBackground = Node("TemplateBackground", templateRoot.transform, true, false);
        Renderer(templateBackground);
        templateController.BackgroundTran = templateBackground.transform;

        var eventSystem = Node("EventSystem", null, true, false);
        // EventSystem.current is assigned directly as soon as the component is added.
        EventSystem.current = Add<EventSystem>(eventSystem);

        // Canvas
        var canvas = Node("Canvas", null);
        var raycaster = Add<GraphicRaycaster>(canvas);
        // CheckUIObject shares the canvas raycaster and starts disabled.
        var check = Add<CheckUIObject>(canvas);
        check.CanvasUI = raycaster;
        check.enabled = false;

        // Menus
        var firMenuGo = Node("FirMenu", canvas.transform);
        Add<ToggleGroup>(firMenuGo);
        var firMenu = Add<FirMenu>(firMenuGo);
        var secMenuGo = Node("SecMenu", canvas.transform);
        Add<ToggleGroup>(secMenuGo);
        var secMenu = Add<SecMenu>(secMenuGo);
        ui.SecMenuTween = Add<DOTweenAnimation>(secMenuGo);
        firMenu.ChildMenu = secMenuGo.transform;
        // Five first-level toggles share one group. Each gets the icon at the same index, in the
        // order faces, hair, clothes, ornaments, decorations.
        firMenu.Toggles = new Toggle[5];
        for (int i = 0; i < 5; i++)
        {
            firMenu.Toggles[i] = Add<Toggle>(Node("FirToggle" + i, firMenuGo.transform));
            firMenu.Toggles[i].group = firMenuGo.GetComponent<ToggleGroup>();
            Add<Image>(firMenu.Toggles[i].gameObject).sprite = Art(new[] { "Menu/faces", "Menu/hair", "Menu/clothes", "Menu/ornaments", "Menu/decorations" }[i]);
        }
        // Seven second-level toggles share one group, each with a Background image and a Checkmark
        // image inside it.
        secMenu.Toggles = new Toggle[7];
        for (int i = 0; i < 7; i++)
        {
            var t = Node("SecToggle" + i, secMenuGo.transform);
            secMenu.Toggles[i] = Add<Toggle>(t);
            secMenu.Toggles[i].group = secMenuGo.GetComponent<ToggleGroup>();
            Add<Image>(Node("Checkmark", Add<Image>(Node("Background", t.transform)).transform));
        }

        var scrollView = Node("ItemScroll", canvas.transform);
        ui.ThirMenuTween = Add<DOTweenAnimation>(scrollView);
        var scroll = Add<ScrollRect>(scrollView);
        // The same ThirContent node is the ScrollRect content, the SecMenu child menu and the
        // ThirMenu host, laid out in 150 by 150 cells.
        var thirContent = Node("ThirContent", Node("Viewport", scrollView.transform).transform);
        Add<ToggleGroup>(thirContent);
        var grid = Add<GridLayoutGroup>(thirContent);
        grid.cellSize = new Vector2(150, 150);
        var thirMenu = Add<ThirMenu>(thirContent);
        thirMenu.ToggleList = new List<Toggle>();
        thirMenu.BackgroundTran = background.transform;
        scroll.content = thirContent.transform as RectTransform;
        secMenu.ChildMenu = thirContent.transform;
        secMenu.ThirItemToggle = ItemPrefab("ThirItemToggle", true);
        secMenu.ThirItemBtn = ItemPrefab("ThirItemBtn", false);

        // ThirContentDup is a canvas sibling of the scroll view, not inside it. UIScroll receives
        // it together with the scroll rect, content and grid, and OnScrollThirContent runs on
        // every scroll value change.
        var dup = Node("ThirContentDup", canvas.transform);
        var uiScroll = Add<UIScroll>(scrollView);
        uiScroll.ScrollRect = scroll;
        uiScroll.Content = scroll.content;
        uiScroll.ThirContentDup = dup.transform as RectTransform;
        uiScroll.Grid = grid;
        scroll.onValueChanged.AddListener(uiScroll.OnScrollThirContent);

        // One Lump toggle prefab serves all four color boxes. The boxes hang under ThirContentDup,
        // and ColorBox, HairColorBox and EyeColorBox start hidden.
        var lump = ItemPrefab("Lump", true);
        var colorBox = ColorBoxNode("ColorBox", dup.transform, lump, null, false);
        Add<ColorboxTrigger>(colorBox.gameObject);
        var hairBox = ColorBoxNode("HairColorBox", dup.transform, lump, null, false);
        Add<ColorboxTrigger>(hairBox.gameObject);
        var eyeBox = Node("EyeColorBox", dup.transform, false);
        Add<Image>(eyeBox);
        Add<ColorboxTrigger>(eyeBox);
        // The two eye boxes start active inside the hidden EyeColorBox and carry dir LeftEye and
        // RightEye.
        ColorBoxNode("LeftColorBox", eyeBox.transform, lump, "LeftEye", true);
        ColorBoxNode("RightColorBox", eyeBox.transform, lump, "RightEye", true);
        // The order is ColorBox, HairColorBox, EyeColorBox, so an index into ColorBoxes picks one
        // of these nodes.
        thirMenu.ColorBoxes = new[] { colorBox.gameObject, hairBox.gameObject, eyeBox };

        var arrowGo = Node("UIArrow", canvas.transform);
        Add<Image>(arrowGo);
        Add<Button>(arrowGo).onClick.AddListener(ui.OnArrowBtnClick);
        var arrow = Add<UIArrow>(arrowGo);
        arrow.ArrowUp = Art("UI/arrow_up");
        arrow.ArrowUpPressed = Art("UI/arrow_up_pressed");
        arrow.ArrowDown = Art("UI/arrow_down");
        arrow.ArrowDownPressed = Art("UI/arrow_down_pressed");
        // The arrow starts out showing the up sprite.
        arrowGo.GetComponent<Image>().sprite = arrow.ArrowUp;

        var trash = Node("DeleteTrigger", canvas.transform);
        Add<Image>(trash);
        Add<DOTweenAnimation>(trash);
        // DeleteTrigger shares the canvas raycaster with CheckUIObject.
        Add<DeleteTrigger>(trash).CanvasUI = raycaster;
        Add<Image>(Node("TrashImage", trash.transform));

        // Panels
        var guidePanel = Node("GuidePanel", canvas.transform, false);
        var guide = Add<UIHelpInfo>(Node("GuideImage", guidePanel.transform));
        Add<Image>(guide.gameObject);
        guide.GuidePanel = guidePanel;
        // LeftArrow passes 1 and RightArrow passes -1 to OnDirArrowBtnClick.
        guide.LeftArrowBtn = Btn("LeftArrow", guidePanel.transform, () => guide.OnDirArrowBtnClick(1));
        guide.RightArrowBtn = Btn("RightArrow", guidePanel.transform, () => guide.OnDirArrowBtnClick(-1));
        guide.EndGuideBtn = Btn("EndBtn", guidePanel.transform, guide.OnEndGuideBtnClick);
        // GachaGuide starts hidden, and clicking it hides it again.
        var gachaGuide = Node("GachaGuide", canvas.transform, false);
        gameManager.GachaGuide = gachaGuide;
        Add<Image>(gachaGuide);
        Add<Button>(gachaGuide).onClick.AddListener(() => gachaGuide.SetActive(false));

        var sharePanel = Node("SharePanel", canvas.transform, false);
        var avatar = Node("AvatarImage", Node("ShareFrame", sharePanel.transform).transform);
        Add<Image>(avatar);
        ((RectTransform)avatar.transform).sizeDelta = new Vector2(600, 600);
        // SharePanel starts hidden and only its CloseBtn hides it again; its avatar image is 600
        // by 600.
        Btn("CloseBtn", sharePanel.transform, () => sharePanel.SetActive(false));

        var commentPanel = Node("CommentPanel", canvas.transform, false);
        var starBox = Add<UIStarBox>(commentPanel);
        starBox.CommentPanel = commentPanel;
        starBox.NormalSprite = Art("UI/star");
        starBox.HighlightSprite = Art("UI/star_on");
        var stars = Node("Stars", commentPanel.transform);
        starBox.StarBtns = new Button[5];
        // Each of the five stars is a button with the normal sprite and a UIStarBtn. They have no
        // listener here.
        for (int i = 0; i < 5; i++)
        {
            starBox.StarBtns[i] = Btn("Star" + i, stars.transform, null);
            starBox.StarBtns[i].GetComponent<Image>().sprite = starBox.NormalSprite;
            Add<UIStarBtn>(starBox.StarBtns[i].gameObject);
        }
        // The OK and LeaveComment buttons call UIStarBox handlers, and the panel starts hidden
        // until CommentBtn shows it.
        starBox.OKCommentBtn = Btn("OKBtn", commentPanel.transform, starBox.OnOKCommentBtnClick);
        Btn("LeaveCommentBtn", commentPanel.transform, starBox.OnLeaveCommentBtnClick);

        var templatePanel = Node("TemplatePanel", canvas.transform, false);
        var collectionGo = Node("CollectionMenu", canvas.transform);
        var collection = Add<CollectionMenu>(collectionGo);
        ui.CollectionMenuTween = Add<DOTweenAnimation>(collectionGo);
        collection.TemplatePanel = templatePanel;
        collection.TemplateImag = new Image[4];
        for (int i = 0; i < 4; i++)
        {
            var slot = Btn("TemplateBtn" + i, collectionGo.transform, null);
            // slot is declared inside the loop, so each listener passes its own button's
            // transform.
            slot.onClick.AddListener(() => collection.OnTemplateBtnClick(slot.transform));
            collection.TemplateImag[i] = slot.GetComponent<Image>();
        }
        Btn("SaveBtn", templatePanel.transform, collection.OnSaveTemplateBtnClick);
        Btn("LoadBtn", templatePanel.transform, collection.OnLoadTemplateBtnClick);
        Btn("CloseBtn", templatePanel.transform, () => templatePanel.SetActive(false));
        // TemplateController and DataManager receive the same CollectionMenu.
        templateController.CollectionMenu = collection;
        dataManager.CollectionMenu = collection;

        // Built before the game buttons, because the audio toggle collects this panel's
        // AudioSources and GachaBtn shows the panel.
        var gachaPanel = BuildGacha(canvas.transform);

        // Game buttons
        var uiGameGo = Node("UIGame", canvas.transform);
        var game = Add<UIGame>(uiGameGo);
        game.BodyPrefab = bodyPrefab;
        game.GuidePanel = guidePanel;
        game.SharePanel = sharePanel;
        game.Character = character.transform;
        Btn("EditBtn", uiGameGo.transform, game.OnEditBtnClick);
        game.ClearBtnTween = Add<DOTweenAnimation>(Btn("ClearBtn", uiGameGo.transform, game.OnClearBodyBtnClick).gameObject);
        game.HelpBtnTween = Add<DOTweenAnimation>(Btn("HelpBtn", uiGameGo.transform, game.OnHelpBtnClick).gameObject);
        game.CommentBtnTween = Add<DOTweenAnimation>(Btn("CommentBtn", uiGameGo.transform, () => commentPanel.SetActive(true)).gameObject);
        // The audio button is a Toggle bound to the mute of the scene's sound sources.
        var audioBtn = Node("AudioBtn", uiGameGo.transform);
        Add<Image>(audioBtn);
        game.AudioBtnTween = Add<DOTweenAnimation>(audioBtn);
        // Passing true includes inactive children, so the sources on the hidden panel's animator
        // nodes are found; the effect source is then appended.
        var sources = gachaPanel.GetComponentsInChildren<AudioSource>(true).Append(audio.EffectSource).ToArray();
        // Toggle on means every collected source is muted, and off unmutes them.
        Add<Toggle>(audioBtn).onValueChanged.AddListener(on => { foreach (var s in sources) s.mute = on; });
        Btn("AddBtn", uiGameGo.transform, game.OnAddBtnClick);
        Btn("ScreenshotBtn", uiGameGo.transform, game.OnScreenshotBtnClick);
        // UIGame's handler runs first, then the panel is activated.
        Btn("GachaBtn", uiGameGo.transform, () => { game.OnGachaBtnClick(); gachaPanel.SetActive(true); });
    }

    static GameObject BuildGacha(Transform canvas)
    {
        // The panel starts hidden. UIGacha receives its labels, buttons, animators, timer, charge
        // bar and popup boxes from the code below.
        var panel = Node("GachaPanel", canvas, false);
        var gacha = Add<UIGacha>(panel);
        gacha.RepeateRate = Label("RepeateRate", panel.transform);
        gacha.GachaCoin = Label("GachaCoin", panel.transform);
        Btn("GachaCoinBtn", panel.transform, gacha.OnGachaCoinBtnClick);
        gacha.TouchButton = Btn("TouchBtn", panel.transform, gacha.OnTouchBtnClick);
        gacha.ReturnBtn = Btn("ReturnBtn", panel.transform, gacha.OnReturnBtnClick);

        var machine = Node("Machine", panel.transform);
        // Every animator node gets an AudioSource and one clip driven by the bool "Anim". Only a
        // clip with events also gets an AnimController.
        Animator Anim(string name, bool active, params (float, string)[] events)
        {
            var go = Node(name, machine.transform, active);
            Add<AudioSource>(go);
            var animator = Add<Animator>(go);
            animator.Clips.Add(new Animator.Clip { Bool = "Anim", Events = events });
            if (events.Length > 0) Add<AnimController>(go);
            return animator;
        }
        gacha.GachaPoolAnimator = Anim("Pool", true);
        // Knob raises OnAnimEnd at 1. Gacha starts inactive and raises OnAnimEnding at 1 and
        // OnAnimEnd at 1.3. Pool has no events.
        gacha.KnobAnimator = Anim("Knob", true, (1f, "OnAnimEnd"));
        gacha.GachaAnimator = Anim("Gacha", false, (1f, "OnAnimEnding"), (1.3f, "OnAnimEnd"));

        var timerGo = Node("Timer", machine.transform);
        var timer = Add<TouchTimer>(timerGo);
        timer.TimerText = Add<Text>(timerGo);
        timer.TouchBtn = gacha.TouchButton;
        timer.FreeTouchSpr = Art("UI/touch_free");
        timer.PriceTouchSpr = Art("UI/touch_price");
        gacha.TouchTimerCom = timer;
        // The touch button starts with the price sprite.
        gacha.TouchButton.GetComponent<Image>().sprite = timer.PriceTouchSpr;

        var bar = Node("ChargeBar", panel.transform);
        gacha.ChargeBar = Add<ChargeBar>(bar);
        gacha.ChargeBar.ChargeFill = Add<Image>(Node("Fill", bar.transform));
        // The charge fill starts empty.
        gacha.ChargeBar.ChargeFill.fillAmount = 0;

        var adPopup = Node("AdPopupBox", panel.transform, false);
        gacha.AdPopupBox = adPopup;
        // AdBtn is the ad popup's trigger and CloseBtn hides the popup. The display popup's
        // trigger is its OK button, which only hides it.
        Add<PopupBox>(adPopup).TriggerBtn = Btn("AdBtn", adPopup.transform, gacha.OnAdBtnClick);
        Btn("CloseBtn", adPopup.transform, () => adPopup.SetActive(false));

        var display = Node("DisplayPopupBox", panel.transform, false);
        Add<PopupBox>(display).TriggerBtn = Btn("OKBtn", display.transform, () => display.SetActive(false));
        return panel;
    }
}
