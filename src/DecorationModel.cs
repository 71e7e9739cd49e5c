using UnityEngine;

/// <summary>
/// A decoration sprite placed in the scene; every Spawn adds another one. The second digit of Id
/// is the decoration kind (40 Animal ... 44 Letter), the index of its prefab and parent.
/// </summary>
public class DecorationModel : RepeatableModel
{
    public string ResPath;

    public override void Spawn()
    {
        DecorationController.Instance.SpawnDecoration(int.Parse(Id[1].ToString()), Resources.Load<Sprite>(ResPath));
    }
}
