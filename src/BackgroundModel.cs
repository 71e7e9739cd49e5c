using UnityEngine;

/// <summary>
/// A background is drawn on the background layer and shared by the templates of all bodies.
/// </summary>
public class BackgroundModel : UnitModel
{
    public override void Load(Transform backgroundTran)
    {
        BodyController.Instance.ChangeSprite(Resources.Load<Sprite>(ResPath), backgroundTran);
    }

    public void AddToAllTemplate()
    {
        foreach (var body in UIController.Instance.BodyList)
        {
            body.GetComponent<BodyDecorator>().BodyTemplate.Background = this;
        }
    }
}
