/*
 * Equips a skin by dyeing the model's category slot with the ColorLump at ResPath. Unload does
 * nothing, and removal leaves an empty SkinModel in the template instead of null.
 */
using UnityEngine;

public class SkinModel : UnitModel
{
    public override void AddToTemplate(Template template)
    {
        template.Skin = Clone() as SkinModel;
    }

    public override void Load(Transform body)
    {
        Transform Slot = body.Find(this.Category);
        ColorLump lump = Resources.Load<ColorLump>(ResPath);

        BodyController.Instance.Dye(lump, Slot);
    }

    public override void RemoveFromTemplate(Template template)
    {
        template.Skin = new SkinModel();
    }

    public override void Unload(Transform body)
    {
    }
}
