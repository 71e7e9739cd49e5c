/// <summary>
/// Fields shared by every catalogue item, as PropsJsonBulider fills them.
/// </summary>
public abstract class BaseModel
{
    public string Id;
    public string Name;
    public int Index;
    public string Category;
    public string IconPath;
    public string ResType;
    public EUnlockType UnlockType;
    public int UnlockValue;
}
