/*
 * Runs the tutorial pages as a strip that moves one screen width per arrow click. factor holds the
 * current page from 0 to 4 and starts at 4, so the first possible move is the one for dir ≤ 0.
 * Both arrows stay disabled while a move coroutine runs, so moves can't overlap. Ending the guide
 * puts the strip and page back at the start and, on a first run, hands over to the gacha guide.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;

public class UIHelpInfo : MonoBehaviour
{
    public GameObject GuidePanel;
    /// <summary>
    /// 结束教程按钮
    /// </summary>
    public Button EndGuideBtn;
    /// <summary>
    /// 教程头图左右箭头按钮
    /// </summary>
    public Button LeftArrowBtn;
    public Button RightArrowBtn;
    /// <summary>
    /// 教程头图的初始位置(其实也是页码I的位置)
    /// </summary>
    Vector3 initalPos;
    /// <summary>
    /// 教程头图大小(一个页码)
    /// </summary>
    float offset = 720;
    /// <summary>
    /// 头图移动速度
    /// </summary>
    float speed = 8;
    /// <summary>
    /// 头图移动精准度
    /// </summary>
    float accuracy = 3;
    /// <summary>
    /// 当前页码（如一页为 0 ，两页为 1...）
    /// </summary>
    int factor = 4;

    void Start()
    {
        initalPos = transform.position;
        // The page width is the screen width, which replaces the 720 default.
        offset = Screen.width;

        // On the first run, the "NextRun" key is stored so later runs are no longer counted as
        // first.
        if (Singleton<GameManager>.Instance.IsFirstRun)
        {
            // 记录下次运行已非首次
            PlayerPrefs.SetInt("NextRun", 1);
        }

        // 设置教程头图的初始位置
        transform.position = initalPos;
        // 重新设置初始页码
        factor = 4;

    }
    /// <summary>
    /// 教程头图左右箭头按钮回调函数，包括协程移动头图
    /// </summary>
    /// <param name="dir">正数向左，负数向右</param>
    public void OnDirArrowBtnClick(int dir)
    {
        // A positive dir raises the page and moves the strip right; any other value lowers it and
        // moves left. Clicks beyond pages 0 or 4 are ignored.
        if (dir > 0 && factor < 4)
        {
            factor++;
            RightArrowBtn.interactable = false;
            LeftArrowBtn.interactable = false;
            StartCoroutine(MoveCoroutine(dir));
        }
        else if (dir <= 0 && factor > 0)
        {
            factor--;
            RightArrowBtn.interactable = false;
            LeftArrowBtn.interactable = false;
            StartCoroutine(MoveCoroutine(dir));
        }
    }
    public IEnumerator MoveCoroutine(int dir)
    {
        // The target is fixed once, one page width away from where the move starts.
        Vector3 targetPos = transform.position + dir * Vector3.right * offset;

        while (Mathf.Abs(targetPos.x - transform.position.x) > accuracy)
        {
            // Each frame covers a part of the remaining distance equal to deltaTime × 8; at 60 fps
            // that is about 13%. The strip slows down, stops once it is within 3 units and then
            // snaps to the target.
            transform.position = Vector3.Lerp(transform.position, targetPos, Time.deltaTime * speed);
            yield return null;
        }

        // Snapping removes the small gap left by the Lerp, so positions don't drift over many
        // moves.
        transform.position = targetPos;
        RightArrowBtn.interactable = true;
        LeftArrowBtn.interactable = true;
    }
    /// <summary>
    /// 结束教程按钮调用函数
    /// </summary>
    public void OnEndGuideBtnClick()
    {
        // 设置教程头图的初始位置
        transform.position = initalPos;
        // 重新设置初始页码
        factor = 4;
        // Hiding the panel cuts off a running page move, which would have re-enabled the arrows.
        RightArrowBtn.interactable = true;
        LeftArrowBtn.interactable = true;

        // On a first run the gacha guide is shown after the panel is hidden.
        if (Singleton<GameManager>.Instance.IsFirstRun)
        {
            GuidePanel.SetActive(false);
            Singleton<GameManager>.Instance.DisplayGachaGuide();
        }
        // 播放音效
        AudioManager.Instance.PlayAudioEffect("effect_button");

        GuidePanel.SetActive(false);
    }
}
