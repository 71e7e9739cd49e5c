/*
 * Equips pants, which clear dress and lower from the template. Removing the pants puts the initial
 * lower back.
 */
using UnityEngine;

public class PantsModel : UnitModel
{
    public override void AddToTemplate(Template template)
    {
        template.Dress = null;
        template.Lower = null;
        template.Pants = Clone() as PantsModel;
    }

    public override void Load(Transform body)
    {
        // Load shows the default upper if the upper renderer is empty, blanks dress and lower,
        // then draws the pants through the base sprite logic.
        if (body.Find("Clothes/Upper").GetComponent<SpriteRenderer>().sprite == null)
        {
            body.Find("Clothes/Upper").GetComponent<SpriteRenderer>().sprite = BodyController.Instance.InitalUpper;
        }
        body.Find("Clothes/Dress").GetComponent<SpriteRenderer>().sprite = null;
        body.Find("Clothes/Lower").GetComponent<SpriteRenderer>().sprite = null;
        base.Load(body);
    }

    public override void RemoveFromTemplate(Template template)
    {
        template.Lower = BodyController.Instance.InitialTemplate.Lower;
        template.Pants = null;
    }

    public override void Unload(Transform body)
    {
        // Shows the default lower and blanks the pants. LowerModel.Load calls this on a fresh
        // instance.
        body.Find("Clothes/Lower").GetComponent<SpriteRenderer>().sprite = BodyController.Instance.InitalLower;
        body.Find("Clothes/Pants").GetComponent<SpriteRenderer>().sprite = null;
    }
}
