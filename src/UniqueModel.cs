/*
 * Abstract model base requiring Load and Unload against a body transform.
 */
using UnityEngine;

public abstract class UniqueModel : BaseModel
{
    public abstract void Load(Transform body);

    public abstract void Unload(Transform body);
}
