/*
 * Scene-level holder for the template view. Awake publishes the instance, Start finds the child
 * camera named Camera and its TemplateCamera, and ShowTemplate turns a capture into the sprite for
 * CollectionMenu.TemplateImag at the given index.
 */
using UnityEngine;

public class TemplateController : MonoBehaviour {

    public static TemplateController Instance;

    /// <summary>
    /// 图鉴菜单
    /// </summary>
    public CollectionMenu CollectionMenu;

    /// <summary>
    /// 背景层
    /// </summary>
    public Transform BackgroundTran;

    /// <summary>
    /// 模板体
    /// </summary>
    public Transform Body
    {
        get
        {
            // Looked up by name on every access, so it returns null if no child named TemplateBody
            // exists.
            return transform.Find("TemplateBody");
        }
    }

    private Camera templateCamera;

    private TemplateCamera templateCameraController;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start () {
        templateCamera = transform.Find("Camera").GetComponent<Camera>();
        templateCameraController = templateCamera.GetComponent<TemplateCamera>();
    }
	
    public void ShowTemplate(int index)
    {
        StartCoroutine(DelayOneFrame(index));
    }

    System.Collections.IEnumerator DelayOneFrame(int index)
    {
        // yield return null resumes on the next frame, so the capture happens one frame after
        // ShowTemplate is called.
        yield return null;

        Texture2D texture = templateCameraController.CaptureCamera(templateCamera, templateCamera.pixelRect, index);
        // The sprite covers the whole capture, uses a centred pivot and is set at 100 pixels per
        // unit.
        CollectionMenu.TemplateImag[index].sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100f);
    }
}
