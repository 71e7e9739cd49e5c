/*
 * Editor-creatable asset holding base, line and subline sprites for OuterModel.
 */
using UnityEngine;

[CreateAssetMenu]
public class Pose : ScriptableObject
{
	public Sprite Base;
	
	public Sprite Line;
	
	public Sprite Subline;
}
