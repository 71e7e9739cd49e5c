/*
 * Editor-creatable asset holding an id and three Color32 values for dyeing.
 */
using UnityEngine;

[CreateAssetMenu]
public class ColorLump : ScriptableObject
{
    public string Id;
    
    public Color32 Basic;

    public Color32 Line;

    public Color32 Shade;
}
