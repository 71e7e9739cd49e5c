/*
 * Equips a lower garment, which clears dress and pants from the template. Removing or unloading it
 * falls back to the initial lower.
 */
using UnityEngine;

public class LowerModel : UnitModel
{
    public override void AddToTemplate(Template template)
    {
        template.Dress = null;
        template.Pants = null;
        template.Lower = Clone() as LowerModel;
    }

    public override void Load(Transform body)
    {
        if (body.Find("Clothes/Upper").GetComponent<SpriteRenderer>().sprite == null)
        {
            body.Find("Clothes/Upper").GetComponent<SpriteRenderer>().sprite = BodyController.Instance.InitalUpper;
        }
        body.Find("Clothes/Dress").GetComponent<SpriteRenderer>().sprite = null;
        // A fresh PantsModel is used only for its Unload, which blanks the pants and shows the
        // default lower that base.Load then replaces.
        new PantsModel().Unload(body);
        base.Load(body);
    }

    public override void RemoveFromTemplate(Template template)
    {
        template.Lower = BodyController.Instance.InitialTemplate.Lower;
    }

    public override void Unload(Transform body)
    {
        body.Find("Clothes/Lower").GetComponent<SpriteRenderer>().sprite = BodyController.Instance.InitalLower;
    }
}
