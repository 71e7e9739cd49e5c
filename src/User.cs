/*
 * Player save data: gacha currency plus owned props and lumps, each a PropRecord with an Id, a
 * stack count and an unlock type.
 */
using System.Collections.Generic;

public class User
{
    public int GachaCoin;
    public List<PropRecord> OwnedPropList = new List<PropRecord>();
    public List<PropRecord> OwnedLumpList = new List<PropRecord>();
}
public class PropRecord
{
    public string Id;
    public int Count;
    public EUnlockType UnlockType;

    public PropRecord() { }
    /// <summary>
    /// A newly acquired record starts at Count 1.
    /// </summary>
    public PropRecord(string id, EUnlockType unlockType)
    {
        Id = id;
        UnlockType = unlockType;
        Count = 1;
    }
}
