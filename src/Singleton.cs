using UnityEngine;

/// <summary>
/// A scene object reached through Singleton&lt;T&gt;.Instance once it has awoken.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = (T)this;
    }
}
