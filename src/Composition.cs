/*
 * Editor-creatable asset grouping sprites, passed whole to BodyController.ChangeComposition.
 */
using UnityEngine;

[CreateAssetMenu]
public class Composition : ScriptableObject
{
    public Sprite[] Sprites;
}
