/*
 * Star rating panel. DisplayStar highlights the stars up to the picked one and enables the OK
 * button. A rating of 4 or 5 opens the store page through a native call, while lower ratings just
 * close the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStarBox : MonoBehaviour
{
    public Button[] StarBtns;

    public Sprite NormalSprite;

    public Sprite HighlightSprite;

    public Button OKCommentBtn;

    public GameObject CommentPanel;

    public int highlightedStar = 0;

    void OnEnable()
    {
        // OK stays disabled until a star is picked.
        OKCommentBtn.interactable = false;
    }

    void OnDisable()
    {
        // Only the sprites are reset here. highlightedStar keeps its last value.
        for (int i = 0; i < StarBtns.Length; i++)
        {
            StarBtns[i].GetComponent<Image>().sprite = NormalSprite;
        }
    }

    public void DisplayStar(int index)
    {
        if (!OKCommentBtn.interactable)
        {
            OKCommentBtn.interactable = true;
        }

        // index is zero-based. Picking index 2 highlights buttons 0 to 2 and stores a rating of 3.
        highlightedStar = index + 1;
        for (int i = 0; i < StarBtns.Length; i++)
        {
            if (i <= index)
            {
                StarBtns[i].GetComponent<Image>().sprite = HighlightSprite;
            }
            else
            {
                StarBtns[i].GetComponent<Image>().sprite = NormalSprite;
            }
        }
    }

    public void OnOKCommentBtnClick()
    {
        // Ratings of 4 or 5 pass this check, while 3 does not.
        if (highlightedStar > 3)
        {
            OpenGooglePlay();
        }

        CommentPanel.SetActive(false);
    }

    public void OnLeaveCommentBtnClick()
    {
        OpenGooglePlay();
        CommentPanel.SetActive(false);
    }

    void OpenGooglePlay()
    {
        JcManager.Instance.JcUtils.CallStatic("openGooglePlay", JcManager.Instance.U3dActivity);
    }
}
