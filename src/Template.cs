/*
 * Holds a full outfit, and TemplateLibrary keeps a list of them. Categories with exclusive or
 * special handling get dedicated fields, and all other unit categories go in UnitList. Load
 * redraws the body by first blanking the generic face, clothing and ornament renderers and loading
 * every UnitList entry. It then loads the dedicated fields in a fixed order.
 */
using System.Collections.Generic;
using UnityEngine;

public class TemplateLibrary
{
    public List<Template> TemplateList = new List<Template>();
}

public class Template
{
    public SkinModel Skin;
    public EyeModel Eye;
    public HairModel Bang;
    public HairModel Back;
    public HairModel Other;
    public UpperModel Upper;
    public LowerModel Lower;
    public PantsModel Pants;
    public DressModel Dress;
    public OuterModel Outer;
    public BackgroundModel Background;

    public List<UnitModel> UnitList = new List<UnitModel>();

    /// <summary>
    /// MemberwiseClone shares the model objects, but UnitList is copied into a new list, so adding
    /// or removing units on the clone leaves the original's list unchanged.
    /// </summary>
    public Template Clone()
    {
        Template t = this.MemberwiseClone() as Template;
        t.UnitList = new List<UnitModel>(this.UnitList);
        return t;
    }

    public void Load(Transform body, Transform backgroundTran = null)
    {
        // These renderers are cleared first because UnitList holds only worn items. A category
        // absent from it would otherwise keep a previous template's sprite.
        body.Find("Faces/Decoration").GetComponent<SpriteRenderer>().sprite = null;
        body.Find("Faces/Cheek").GetComponent<SpriteRenderer>().sprite = null;
        body.Find("Faces/Glasses").GetComponent<SpriteRenderer>().sprite = null;
        body.Find("Clothes/Socks").GetComponent<SpriteRenderer>().sprite = null;
        body.Find("Clothes/Shoes").GetComponent<SpriteRenderer>().sprite = null;
        body.Find("Ornaments/Ear").GetComponent<SpriteRenderer>().sprite = null;
        body.Find("Ornaments/Head").GetComponent<SpriteRenderer>().sprite = null;
        body.Find("Ornaments/Neck").GetComponent<SpriteRenderer>().sprite = null;
        body.Find("Ornaments/Hand").GetComponent<SpriteRenderer>().sprite = null;
        body.Find("Ornaments/Monster").GetComponent<SpriteRenderer>().sprite = null;
        body.Find("Ornaments/Tail").GetComponent<SpriteRenderer>().sprite = null;

        foreach (UnitModel model in this.UnitList)
        {
            model.Load(body);
        }
        // Skin, Eye and Bang are loaded without null checks, so the template must have all three
        // set. Background loads only when a background transform is given.
        Skin.Load(body);
        Eye.Load(body);
        Bang.Load(body);
        if(backgroundTran != null)
        {
            Background.Load(backgroundTran);
        }
        if (Back == null)
        {
            BodyController.Instance.ResetSlot(body.Find("Hair/Back"));
        }
        else
        {
            Back.Load(body);
        }
        if (Other == null)
        {
            BodyController.Instance.ResetSlot(body.Find("Hair/Other"));
        }
        else
        {
            Other.Load(body);
        }
        // Garments load in the order upper, lower, pants, dress, and each garment's Load blanks
        // the garments that clash with it. If a template holds clashing garments, the later one
        // wins; for example, Pants.Load blanks a lower loaded just before.
        if (Upper == null)
        {
            body.Find("Clothes/Upper").GetComponent<SpriteRenderer>().sprite = null;
        }
        else
        {
            Upper.Load(body);
        }
        if (Lower == null)
        {
            body.Find("Clothes/Lower").GetComponent<SpriteRenderer>().sprite = null;
        }
        else
        {
            Lower.Load(body);
        }
        if (Pants == null)
        {
            body.Find("Clothes/Pants").GetComponent<SpriteRenderer>().sprite = null;
        }
        else
        {
            Pants.Load(body);
        }
        if (Dress == null)
        {
            body.Find("Clothes/Dress").GetComponent<SpriteRenderer>().sprite = null;
        }
        else
        {
            Dress.Load(body);
        }
        if (Outer == null)
        {
            // With no outer, a throwaway OuterModel restores the default pose. Otherwise the outer
            // loads untinted through LoadWithoutSkin.
            new OuterModel().UnloadFromTemplate(body);
        }
        else
        {
            Outer.LoadWithoutSkin(body);
        }
    }
}
