/*
 * Editor-creatable asset of two base and two subline colours, used by DyeEye.
 */
using UnityEngine;

[CreateAssetMenu]
public class EyeColorLump : ScriptableObject
{
    public Color32 Base1;

    public Color32 Base2;

    public Color32 Subline1;

    public Color32 Subline2;
}
