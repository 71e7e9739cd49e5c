/*
 * Equips an upper garment and clears the template's dress. Loading first unloads a visible dress,
 * which restores the default upper and possibly lower, and then draws the upper. Removing or
 * unloading the upper falls back to the initial upper.
 */
using UnityEngine;

public class UpperModel : UnitModel
{
    public override void AddToTemplate(Template template)
    {
        template.Dress = null;
        template.Upper = Clone() as UpperModel;
    }

    public override void Load(Transform body)
    {
        if (body.Find("Clothes/Dress").GetComponent<SpriteRenderer>().sprite != null)
        {
            new DressModel().Unload(body);
        }
        base.Load(body);
    }

    public override void RemoveFromTemplate(Template template)
    {
        template.Upper = BodyController.Instance.InitialTemplate.Upper;
    }

    public override void Unload(Transform body)
    {
        body.Find("Clothes/Upper").GetComponent<SpriteRenderer>().sprite = BodyController.Instance.InitalUpper;
    }
}
