/*
 * Holds an item's id, category, index, unlock type and resource path, attached to scene objects
 * through IdentityTag.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Identity
{
	public string Id;
	public string Category;
	public int Index;
	public EUnlockType UnlockType;
	public string ResPath;
}

public class IdentityTag : MonoBehaviour
{
	public Identity IdentityInfo;
}
