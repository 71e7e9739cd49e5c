/*
 * Equips an outer garment, which pairs the garment sprite with a Pose asset whose base, line and
 * subline sprites are drawn under the slot's Pose child. Load and LoadWithoutSkin draw the same
 * layers, but only Load tints them with the current skin lump. Template.Load uses the untinted
 * path. Unload and UnloadFromTemplate both restore "Pose/Normal" on "Clothes/Outer", and again
 * only Unload tints it.
 */
using UnityEngine;

public class OuterModel : UnitModel
{
    /// <summary>
    /// Resource path of the Pose asset. When it contains "Outer", the pose layers sort on "Arm"
    /// instead of "Skin".
    /// </summary>
    public string PosePath;

    public override void AddToTemplate(Template template)
    {
        template.Outer = Clone() as OuterModel;
    }

    public override void Load(Transform body)
    {
        Transform Slot = body.Find(this.Category);
        // Resources.Load returns null for a missing asset, and pose is dereferenced below, so
        // PosePath must name an existing Pose.
        Pose pose = Resources.Load<Pose>(PosePath);
        Sprite sprite = Resources.Load<Sprite>(ResPath);
        BodyController.Instance.ChangeSprite(sprite, Slot);
        SpriteRenderer Base = Slot.Find("Pose/Base").GetComponent<SpriteRenderer>();
        SpriteRenderer Line = Slot.Find("Pose/Line").GetComponent<SpriteRenderer>();
        SpriteRenderer Subline = Slot.Find("Pose/Subline").GetComponent<SpriteRenderer>();
        // Layers are reset to "Skin" first, so the "Arm" sorting of a previous outer does not
        // carry over when this pose is not an Outer pose.
        Base.sortingLayerName = "Skin";
        Line.sortingLayerName = "Skin";
        Subline.sortingLayerName = "Skin";
        if (PosePath != null && PosePath.Contains("Outer"))
        {
            Base.sortingLayerName = "Arm";
            Line.sortingLayerName = "Arm";
            Subline.sortingLayerName = "Arm";
        }
        Base.sprite = pose.Base;
        Line.sprite = pose.Line;
        Subline.sprite = pose.Subline;
        // The skin is read from the BodyDecorator template on the controller's Body, not from the
        // body passed in.
        ColorLump colorLump = GetCurrentSkin(BodyController.Instance.Body.GetComponent<BodyDecorator>().BodyTemplate);
        // Only Base and Subline are tinted: Base takes Basic, Subline takes the lump's Line
        // colour, and Line keeps its current colour.
        Base.color = colorLump.Basic;
        Subline.color = colorLump.Line;
    }

    public void LoadWithoutSkin(Transform body)
    {
        Transform Slot = body.Find(this.Category);
        Pose pose = Resources.Load<Pose>(PosePath);
        Sprite sprite = Resources.Load<Sprite>(ResPath);
        BodyController.Instance.ChangeSprite(sprite, Slot);
        SpriteRenderer Base = Slot.Find("Pose/Base").GetComponent<SpriteRenderer>();
        SpriteRenderer Line = Slot.Find("Pose/Line").GetComponent<SpriteRenderer>();
        SpriteRenderer Subline = Slot.Find("Pose/Subline").GetComponent<SpriteRenderer>();
        Base.sortingLayerName = "Skin";
        Line.sortingLayerName = "Skin";
        Subline.sortingLayerName = "Skin";
        if (PosePath != null && PosePath.Contains("Outer"))
        {
            Base.sortingLayerName = "Arm";
            Line.sortingLayerName = "Arm";
            Subline.sortingLayerName = "Arm";
        }
        Base.sprite = pose.Base;
        Line.sprite = pose.Line;
        Subline.sprite = pose.Subline;
    }

    public override void RemoveFromTemplate(Template template)
    {
        template.Outer = null;
    }

    public override void Unload(Transform body)
    {
        // base.Unload clears the garment slot through ClearSlot before the default pose is
        // restored.
        base.Unload(body);
        Pose pose = Resources.Load<Pose>("Pose/Normal");
        SpriteRenderer Base = body.Find("Clothes/Outer").Find("Pose/Base").GetComponent<SpriteRenderer>();
        SpriteRenderer Line = body.Find("Clothes/Outer").Find("Pose/Line").GetComponent<SpriteRenderer>();
        SpriteRenderer Subline = body.Find("Clothes/Outer").Find("Pose/Subline").GetComponent<SpriteRenderer>();
        Base.sortingLayerName = "Skin";
        Line.sortingLayerName = "Skin";
        Subline.sortingLayerName = "Skin";
        Base.sprite = pose.Base;
        Line.sprite = pose.Line;
        Subline.sprite = pose.Subline;
        ColorLump skin = GetCurrentSkin(body.GetComponent<BodyDecorator>().BodyTemplate);
        Base.color = skin.Basic;
        Subline.color = skin.Line;
    }

    public void UnloadFromTemplate(Transform body)
    {
        // Unlike Unload, this blanks the garment sprite directly and leaves the pose untinted.
        body.Find("Clothes/Outer").GetComponent<SpriteRenderer>().sprite = null;
        Pose pose = Resources.Load<Pose>("Pose/Normal");
        SpriteRenderer Base = body.Find("Clothes/Outer").Find("Pose/Base").GetComponent<SpriteRenderer>();
        SpriteRenderer Line = body.Find("Clothes/Outer").Find("Pose/Line").GetComponent<SpriteRenderer>();
        SpriteRenderer Subline = body.Find("Clothes/Outer").Find("Pose/Subline").GetComponent<SpriteRenderer>();
        Base.sortingLayerName = "Skin";
        Line.sortingLayerName = "Skin";
        Subline.sortingLayerName = "Skin";
        Base.sprite = pose.Base;
        Line.sprite = pose.Line;
        Subline.sprite = pose.Subline;
    }

    /// <summary>
    /// Falls back to the "ColorLumps/Skin/a" lump when the template or its Skin is null.
    /// </summary>
    private ColorLump GetCurrentSkin(Template template)
    {
        if (template != null && template.Skin != null)
        {
            return Resources.Load<ColorLump>(template.Skin.ResPath);
        }
        return Resources.Load<ColorLump>("ColorLumps/Skin/a");
    }
}
