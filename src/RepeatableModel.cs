/// <summary>
/// Abstract model base whose subclasses must implement Spawn.
/// </summary>
public abstract class RepeatableModel : BaseModel
{
    public abstract void Spawn();
}
