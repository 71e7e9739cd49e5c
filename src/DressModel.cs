/*
 * Equips a one-piece dress, which cannot be worn with upper, lower or pants garments, either in
 * the template or on the rendered body. Adding the dress clears those template fields, and loading
 * blanks their renderers before drawing the dress through the base sprite logic. Removing the
 * dress restores the initial upper and lower, and unloading it restores the default upper sprite.
 */
using UnityEngine;

public class DressModel : UnitModel
{
    public override void AddToTemplate(Template template)
    {
        template.Upper = null;
        template.Lower = null;
        template.Pants = null;
        template.Dress = Clone() as DressModel;
    }

    public override void Load(Transform body)
    {
        body.Find("Clothes/Lower").GetComponent<SpriteRenderer>().sprite = null;
        body.Find("Clothes/Upper").GetComponent<SpriteRenderer>().sprite = null;
        body.Find("Clothes/Pants").GetComponent<SpriteRenderer>().sprite = null;
        base.Load(body);
    }

    public override void RemoveFromTemplate(Template template)
    {
        template.Upper = BodyController.Instance.InitialTemplate.Upper;
        template.Lower = BodyController.Instance.InitialTemplate.Lower;
        template.Dress = null;
    }

    public override void Unload(Transform body)
    {
        body.Find("Clothes/Upper").GetComponent<SpriteRenderer>().sprite = BodyController.Instance.InitalUpper;
        // The lower is restored only when no pants sprite is showing, so that unloading the dress
        // never draws the default lower over worn pants.
        if (body.Find("Clothes/Pants").GetComponent<SpriteRenderer>().sprite == null)
        {
            body.Find("Clothes/Lower").GetComponent<SpriteRenderer>().sprite = BodyController.Instance.InitalLower;
        }
        body.Find("Clothes/Dress").GetComponent<SpriteRenderer>().sprite = null;
    }
}
