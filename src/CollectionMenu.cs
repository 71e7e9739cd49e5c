/*
 * Shows saved template thumbnails and lets the player save the current body into a template slot
 * or load a slot back onto it. Start reads every PNG in the persistent TemplatePics folder into
 * the matching Image slot. A template button click stores the slot from its sibling index and
 * opens TemplatePanel; the save and load buttons both use that stored index, so OnTemplateBtnClick
 * must run before them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class CollectionMenu : MonoBehaviour
{
    public Image[] TemplateImag;
    public GameObject TemplatePanel;

    private string PicDir;
    private int index;

    void Start()
    {
        PicDir = Application.persistentDataPath + "/TemplatePics";

        DirectoryInfo di = new DirectoryInfo(PicDir);
        FileInfo[] fis =  di.GetFiles("*.png");

        // Each TemplatePic<i>.png goes back to slot i; this assumes there are no more PNGs than
        // TemplateImag entries.
        foreach (var f in fis)
        {
            byte[] pngData;

            // The starting size does not last, since LoadImage resizes the texture to the PNG's
            // own dimensions.
            Texture2D t = new Texture2D(156, 297);
            using (FileStream pngFileStream = new FileStream(PicDir + "/" + f.Name, FileMode.Open))
            {
                pngData = new byte[pngFileStream.Length];
                pngFileStream.Read(pngData, 0, pngData.Length);
            }
            
            t.LoadImage(pngData);
            t.Apply();

            // Strips prefix and extension: "TemplatePic3.png" has length 16, so Substring(11, 16 -
            // 11 - 4) is "3" and the thumbnail goes to slot 3.
            int i = int.Parse(f.Name.Substring("TemplatePic".Length, f.Name.Length - "TemplatePic".Length - ".png".Length));
            TemplateImag[i].sprite = Sprite.Create(t,new Rect(0,0,t.width,t.height),new Vector2(0.5f,0.5f),100);
        }
    }

    public void OnTemplateBtnClick(Transform tran)
    {
        // The slot number is the button's position among its siblings, so button order must match
        // TemplateList order.
        index = tran.GetSiblingIndex();
        TemplatePanel.SetActive(true);
    }

    public void OnSaveTemplateBtnClick()
    {
        Template template = BodyController.Instance.Body.GetComponent<BodyDecorator>().BodyTemplate;

        // The slot gets a clone of the live template; the same template is then drawn onto the
        // preview body and shown in slot index before the library is written to disk.
        DataManager.Instance.DataTemplateLibrary.TemplateList[index] = template.Clone();

        template.Load(TemplateController.Instance.Body, TemplateController.Instance.BackgroundTran);
        TemplateController.Instance.ShowTemplate(index);

        DataManager.Instance.SaveTemplateLibrary();
        TemplatePanel.SetActive(false);
    }

    public void OnLoadTemplateBtnClick()
    {
        BodyController.Instance.Body.GetComponent<BodyDecorator>().LoadTemplate(DataManager.Instance.DataTemplateLibrary.TemplateList[index]);
        // Selected props are cleared once the slot's template is applied to the body.
        BodyController.Instance.Body.GetComponent<Recorder>().SelectedProps.Clear();

        // The loaded background becomes current and is then copied to every body.
        BodyController.Instance.CurrentBackground = DataManager.Instance.DataTemplateLibrary.TemplateList[index].Background;
        SetBackground(DataManager.Instance.DataTemplateLibrary.TemplateList[index].Background);
        TemplatePanel.SetActive(false);
    }

    private void SetBackground(BackgroundModel background)
    {
        Transform bodyFather = BodyController.Instance.transform;

        for (int i = 0; i < bodyFather.childCount; i++)
        {
            // Each child of the body controller must carry a BodyDecorator, or GetComponent yields
            // null here.
            bodyFather.GetChild(i).GetComponent<BodyDecorator>().BodyTemplate.Background = background;
        }
    }
}
