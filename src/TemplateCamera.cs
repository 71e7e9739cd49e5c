/*
 * Renders a camera into a temporary RenderTexture, reads the result back as an RGB24 texture
 * without alpha, and restores the camera's previous target. It saves the PNG as
 * TemplatePic{index}.png under persistentDataPath/TemplatePics. On Android it also passes that
 * file to a native copyToScreenshots call.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// 模板截图
/// </summary>
public class TemplateCamera : MonoBehaviour {

    string filePath;

    public Texture2D CaptureCamera(Camera camera, Rect rect, int index)
    {
        RenderTexture lastRT = camera.targetTexture;
        RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 0);
        camera.targetTexture = rt;
        camera.Render();
        // ReadPixels reads from RenderTexture.active, so this assignment must come before it.
        RenderTexture.active = rt;

        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(rect, 0, 0);
        screenShot.Apply();

        camera.targetTexture = lastRT;
        RenderTexture.active = null;
        // The camera target and the active texture are reset first, so the temporary texture is
        // destroyed only after nothing points at it.
        GameObject.Destroy(rt);

        byte[] bytes = screenShot.EncodeToPNG();
        string fileName = string.Format("TemplatePic{0}.png", index);
        SaveTemplatePic(fileName, bytes);

        if (Application.platform == RuntimePlatform.Android)
        {
            // filePath is the field that SaveTemplatePic has just set, so the save must run before
            // this call.
            JcManager.Instance.JcUtils.CallStatic<bool>("copyToScreenshots", JcManager.Instance.U3dActivity, filePath, fileName);
        }

        return screenShot;
    }

    public void SaveTemplatePic(string fileName, byte[] picBytes)
    {
        // The TemplatePics folder is not created here. Writing to an existing index overwrites
        // that file.
        filePath = Application.persistentDataPath + "/TemplatePics/" + fileName;
        File.WriteAllBytes(filePath, picBytes);
    }
}
