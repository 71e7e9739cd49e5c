using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;

/// <summary>
/// Holds the menu state (selected category and item) and the bodies, and stretches the lower menus.
/// </summary>
public class UIController : MonoBehaviour
{
    public static UIController Instance;

    public List<Transform> BodyList = new List<Transform>();
    public int FirIndex;
    public int SecIndex;
    public Identity PropIdentity;
    public bool SecThirdMenuIsExpanding;

    public DOTweenAnimation SecMenuTween;
    public DOTweenAnimation ThirMenuTween;
    public DOTweenAnimation CollectionMenuTween;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// "extend" opens the second- and third-level menus and, with flag, moves the bodies up so the
    /// menus do not cover them; any other dir closes the menus and, with flag, moves the bodies back down.
    /// </summary>
    public void SecThirdStretch(string dir, bool flag = true)
    {
        if (dir == "extend")
        {
            SecMenuTween.DOPlayForward();
            ThirMenuTween.DOPlayForward();
            SecThirdMenuIsExpanding = true;
            if (flag)
            {
                BodyController.Instance.MoveBody(1);
            }
        }
        else
        {
            SecMenuTween.DOPlayBackwards();
            ThirMenuTween.DOPlayBackwards();
            SecThirdMenuIsExpanding = false;
            if (flag)
            {
                BodyController.Instance.MoveBody(-1);
            }
        }
    }

    /// <summary>
    /// Arrow up raises the collection menu; arrow down lowers the open menus, or else the collection
    /// menu. The bodies move with them and the arrow flips.
    /// </summary>
    public void OnArrowBtnClick()
    {
        if (UIArrow.Instance.IsUp)
        {
            CollectionMenuTween.DOPlayForward();
            BodyController.Instance.MoveBody(1);
            UIArrow.Instance.IsUp = false;
            UIArrow.Instance.ChangeSpriteTo("down");
            return;
        }

        if (SecThirdMenuIsExpanding)
        {
            SecThirdStretch("shrink");
        }
        else
        {
            CollectionMenuTween.DOPlayBackwards();
            BodyController.Instance.MoveBody(-1);
        }
        UIArrow.Instance.IsUp = true;
        UIArrow.Instance.ChangeSpriteTo("up");
    }

    /// <summary>
    /// Dresses the selected body in the initial outfit with the current background and resets its
    /// Recorder to its state after Start.
    /// </summary>
    public void ResetBody()
    {
        Template template = JsonMapper.ToObject<Template>(Resources.Load<TextAsset>("Data/InitialTemplate").text);
        template.Background = BodyController.Instance.CurrentBackground;
        BodyController.Instance.Body.GetComponent<BodyDecorator>().LoadTemplate(template);

        Recorder recorder = BodyController.Instance.Body.GetComponent<Recorder>();
        recorder.SelectedProps.Clear();
        recorder.SendMessage("Start");
    }
}
