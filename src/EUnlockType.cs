/// <summary>
/// How an item is unlocked: free, by watching a video, or by drawing it from the prize machine.
/// </summary>
public enum EUnlockType
{
    Free,
    Video,
    Gacha
}
