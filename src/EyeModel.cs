/*
 * Describes an eye choice as separate left and right resources plus colour asset paths, and draws
 * it into the body child named by Category. Load takes one of two routes by ResType. "Composition"
 * sets layered compositions and then dyes each eye. Any other value resets the slot and swaps
 * plain sprites onto the LeftEye and RightEye children. Removal replaces the template's eye with
 * an empty model instead of null, and Unload does nothing.
 */
using UnityEngine;

public class EyeModel : UnitModel
{
    public string LeftEyePath;

    public string RightEyePath;

    public string LeftColor;

    public string RightColor;

    public bool SingleColor;

    public override void AddToTemplate(Template template)
    {
        template.Eye = Clone() as EyeModel;
    }

    public override void Load(Transform body)
    {
        Transform Slot = body.Find(this.Category);
        if (ResType == "Composition")
        {
            // An empty two-entry composition is applied to the whole slot before the per-eye
            // compositions and colours are set on its LeftEye and RightEye children.
            Composition comp = ScriptableObject.CreateInstance<Composition>();
            comp.Sprites = new Sprite[2];
            BodyController.Instance.ChangeComposition(comp, Slot);
            Composition eye1 = Resources.Load<Composition>(LeftEyePath);
            Composition eye2 = Resources.Load<Composition>(RightEyePath);
            EyeColorLump left = Resources.Load<EyeColorLump>(LeftColor);
            EyeColorLump right = Resources.Load<EyeColorLump>(RightColor);
            BodyController.Instance.ChangeEyeComposition(eye1, "LeftEye", Slot);
            BodyController.Instance.ChangeEyeComposition(eye2, "RightEye", Slot);
            BodyController.Instance.DyeEye(left, "LeftEye", Slot);
            BodyController.Instance.DyeEye(right, "RightEye", Slot);
        }
        else
        {
            BodyController.Instance.ResetSlot(Slot);
            Sprite eye1 = Resources.Load<Sprite>(LeftEyePath);
            Sprite eye2 = Resources.Load<Sprite>(RightEyePath);
            BodyController.Instance.ChangeSprite(eye1, Slot.Find("LeftEye"));
            BodyController.Instance.ChangeSprite(eye2, Slot.Find("RightEye"));
        }
    }

    public override void RemoveFromTemplate(Template template)
    {
        template.Eye = new EyeModel();
    }

    public override void Unload(Transform body)
    {

    }
}
