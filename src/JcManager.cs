using UnityEngine;

/// <summary>
/// The Android bridge: the game's Java helper class and the current activity.
/// </summary>
public class JcManager : MonoBehaviour
{
    public static JcManager Instance;

    public AndroidJavaClass JcUtils;
    public AndroidJavaObject U3dActivity;

    void Awake()
    {
        Instance = this;
        JcUtils = new AndroidJavaClass("com.jc.JcUtils");
        U3dActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
    }
}
