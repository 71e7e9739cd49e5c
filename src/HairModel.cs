/*
 * Handles hair pieces, which go into one of three template fields chosen by whether IconPath
 * contains "bangs", "back" or "other", checked in that order. Load draws the piece's composition
 * and then colours it. The colour comes from the model's own Color, as a ColorLump or a sprite
 * depending on ColorType, or otherwise from the first colour lump listed for its catalogue entry.
 */
using UnityEngine;

public class HairModel : UnitModel
{
    public override void AddToTemplate(Template template)
    {
        // An IconPath matching none of the keywords leaves the template unchanged. A path
        // containing both "bangs" and "back" counts as bangs, and RemoveFromTemplate uses the same
        // order.
        if (this.IconPath.Contains("bangs"))
        {
            template.Bang = Clone() as HairModel;
        }
        else if (this.IconPath.Contains("back"))
        {
            template.Back = Clone() as HairModel;
        }
        else if (this.IconPath.Contains("other"))
        {
            template.Other = Clone() as HairModel;
        }
    }

    public override void Load(Transform body)
    {
        Transform Slot = body.Find(this.Category);
        // The first two characters of Id are single-digit catalogue indices, e.g. Id "12" reads
        // FirItems[1].SecItems[2]. This lookup runs even when Color is set.
        ColorRes[] lumps = DataManager.Instance.DataItem.FirItems[int.Parse(Id[0].ToString())].SecItems[int.Parse(Id[1].ToString())].ColorLump;
        Composition comp = Resources.Load<Composition>(ResPath);
        BodyController.Instance.ChangeComposition(comp, Slot);
        if (this.Color != null)
        {
            if (this.ColorType == "ColorLump")
            {
                BodyController.Instance.Dye(Resources.Load<ColorLump>(this.Color), Slot);
            }
            else
            {
                BodyController.Instance.ChangeSprite(Resources.Load<Sprite>(this.Color), Slot);
            }
        }
        else
        {
            BodyController.Instance.Dye(Resources.Load<ColorLump>(lumps[0].ResPath), Slot);
        }
    }

    public override void RemoveFromTemplate(Template template)
    {
        if (this.IconPath.Contains("bangs"))
        {
            template.Bang = null;
        }
        else if (this.IconPath.Contains("back"))
        {
            template.Back = null;
        }
        else if (this.IconPath.Contains("other"))
        {
            template.Other = null;
        }
    }

    public override void Unload(Transform body)
    {
        BodyController.Instance.ResetSlot(body.Find(Category));
    }
}
