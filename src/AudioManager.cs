/*
 * Plays sound effects one at a time through the shared EffectSource, loading the clip by name from
 * Resources/Sounds on every call; Instance is set in Awake.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    public AudioSource EffectSource;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Plays the effect Resources/Sounds/name on EffectSource.
    /// </summary>
    public void PlayAudioEffect(string name)
    {
        EffectSource.clip = Resources.Load<AudioClip>("Sounds/" + name);
        EffectSource.Play();
    }
}
