/*
 * Handles the game screen's function buttons. The edit button plays four DOTween button animations
 * forward or backward, and other buttons reset the body, open the guide, add another body and take
 * a screenshot. A screenshot renders the main camera into a texture, saves it as a PNG and shows
 * it in the share panel. Characters share UIController's body list, which caps them at five and
 * drives their position and sorting order.
 */
using DG.Tweening;

using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// 游戏场景下功能按钮们
/// </summary>
public class UIGame : MonoBehaviour
{
    public DOTweenAnimation ClearBtnTween;
    public DOTweenAnimation HelpBtnTween;
    public DOTweenAnimation CommentBtnTween;
    public DOTweenAnimation AudioBtnTween;
    public GameObject BodyPrefab;
    public GameObject GuidePanel;
    public GameObject SharePanel;
    public Transform Character;

    public string SharedImagFileName;

    /// <summary>
    /// Tracks whether the edit buttons are shown; each click flips it and plays the animations in
    /// the matching direction.
    /// </summary>
    private bool editSwitch = false;

    List<Transform> BodyList;

    void Start()
    {
        // This is UIController's own list, so bodies added here are seen by every other user of
        // that list.
        BodyList = UIController.Instance.BodyList;
    }

    /// <summary>
    /// 编辑按钮动画显隐
    /// </summary>
    public void OnEditBtnClick()
    {
        if (editSwitch)
        {
            ClearBtnTween.DOPlayBackwards();
            HelpBtnTween.DOPlayBackwards();
            CommentBtnTween.DOPlayBackwards();
            AudioBtnTween.DOPlayBackwards();
            editSwitch = false;
        }
        else
        {
            ClearBtnTween.DOPlayForward();
            HelpBtnTween.DOPlayForward();
            CommentBtnTween.DOPlayForward();
            AudioBtnTween.DOPlayForward();
            editSwitch = true;
        }
        AudioManager.Instance.PlayAudioEffect("effect_button");
    }
    public void OnClearBodyBtnClick()
    {
        // 播放音效
        AudioManager.Instance.PlayAudioEffect("effect_button");
        // The body is reset first, and then all decorations are cleared.
        UIController.Instance.ResetBody();
        DecorationController.Instance.ClearDecoration();
    }
    public void OnHelpBtnClick()
    {
        GuidePanel.SetActive(true);
        AudioManager.Instance.PlayAudioEffect("effect_button");
    }
    /// <summary>
    /// 女生生成
    /// </summary>
    public void OnAddBtnClick()
    {
        // 达到五人时不响应
        if (BodyList.Count >= 5)
        {
            return;
        }

        // 女生位置调整
        if (BodyList.Count > 0)
        {
            // Each new body is placed 0.3 from the last one: right while the last x is at most 1,
            // left once it is past 1. Starting from 0, this gives 0.3, 0.6, 0.9, 1.2 and then 0.9
            // again.
            Transform lastBody = BodyList[BodyList.Count - 1];
            GameObject spawnBody = Instantiate(BodyPrefab, Character, false);
            if (lastBody.transform.localPosition.x > 1)
            {
                spawnBody.transform.localPosition = new Vector3(lastBody.localPosition.x - 0.3f, lastBody.localPosition.y, lastBody.localPosition.z);
            }
            else
            {
                spawnBody.transform.localPosition = new Vector3(lastBody.localPosition.x + 0.3f, lastBody.localPosition.y, lastBody.localPosition.z);
            }
            // The count before adding becomes the sorting order, so each newer body draws over the
            // older ones.
            spawnBody.GetComponent<SortingGroup>().sortingOrder = BodyList.Count;

            BodyList.Add(spawnBody.transform);
            // Only bodies after the first become the current body here.
            BodyController.Instance.Body = spawnBody.transform;
        }
        else
        {
            GameObject spawnBody = Instantiate(BodyPrefab, Character, false);
            spawnBody.transform.localPosition = Vector3.zero;
            spawnBody.GetComponent<SortingGroup>().sortingOrder = 0;
            BodyList.Add(spawnBody.transform);
        }

        // 播放音效
        AudioManager.Instance.PlayAudioEffect("effect_add");
    }
    public void OnScreenshotBtnClick()
    {
        Texture2D t2d = CaptureCamera(Camera.main, Camera.main.pixelRect);

        Transform avatarImage = SharePanel.transform.Find("ShareFrame/AvatarImage");
        RectTransform rect = avatarImage.GetComponent<RectTransform>();
        Image avatar = avatarImage.GetComponent<Image>();
        // The avatar frame keeps its width, and its height follows the screen ratio; for example,
        // a 1080x1920 screen with a width of 500 gives 1920 / 1080 * 500, about 889.
        float height = (float)Screen.height / Screen.width * rect.rect.width;
        rect.sizeDelta = new Vector2(rect.rect.width, height);
        // The sprite covers the whole capture, pivots at its center and uses 100 pixels per unit.
        avatar.sprite = Sprite.Create(t2d, new Rect(0, 0, t2d.width, t2d.height), new Vector2(0.5f, 0.5f), 100f);

        SharePanel.SetActive(true);

        // 统计拍照频率
        string count = BodyList.Count.ToString();
        // The event value is the number of bodies on screen, for example "3 avatar".
        Umeng.Analytics.Event("PhotographTime", count + " avatar");

        // 播放音效
        AudioManager.Instance.PlayAudioEffect("effect_kaca");
    }
    /// <summary>
    /// 抽卡统计广告（非统计按钮）
    /// </summary>
    public void OnGachaBtnClick()
    {
        // 友盟统计抽卡频率
        Umeng.Analytics.Event("GachaTime");
    }

    public Texture2D CaptureCamera(Camera camera, Rect rect)
    {
        // 创建一个RenderTexture对象  
        RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 0);
        // 临时设置相关相机的targetTexture为rt, 并手动渲染相关相机  
        camera.targetTexture = rt;
        // The camera renders once into the temporary texture instead of the screen.
        camera.Render();

        // 激活这个rt, 并从中中读取像素。  
        RenderTexture.active = rt;
        Texture2D screenshot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        // ReadPixels copies from RenderTexture.active into the new texture, and Apply uploads that
        // copy so the sprite can use it.
        screenshot.ReadPixels(rect, 0, 0);// 注：这个时候，它是从RenderTexture.active中读取像素  
        screenshot.Apply();

        // 重置相关参数，以使用camera继续在屏幕上显示  
        camera.targetTexture = null;
        RenderTexture.active = null; // added to avoid errors  
        // The camera and the active render target are reset before the temporary texture is
        // destroyed, so later frames draw to the screen again.
        GameObject.Destroy(rt);

        // 最后将这些纹理数据，转换成png图片文件  
        byte[] bytes = screenshot.EncodeToPNG();

        DateTime d1 = DateTime.Now;
        // The name is built from local date and time parts with no zero padding, and it is stored
        // on the component.
        SharedImagFileName = string.Format("CuteGirl{0}{1}{2}{3}{4}{5}.png", d1.Year, d1.Month, d1.Day, d1.Hour, d1.Minute, d1.Second);
        string filename;
        // Mobile builds write under persistentDataPath; other platforms write next to the data
        // folder.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            filename = System.IO.Path.Combine(Application.persistentDataPath, SharedImagFileName);
        }
        else
        {
            filename = Application.dataPath + "/" + SharedImagFileName;
        }
        File.WriteAllBytes(filename, bytes);

        // 将图片复制到截图目录
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android the saved file is also passed to the static copyToScreenshots call.
            bool isCopied = JcManager.Instance.JcUtils.CallStatic<bool>("copyToScreenshots", JcManager.Instance.U3dActivity, filename, SharedImagFileName);
        }

        return screenshot;
    }
}
