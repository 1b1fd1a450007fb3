using UnityEngine;

/// <summary>
/// The Hag's voice and sound effects: Play(name) plays the clip of that name on this object's
/// AudioSource.
/// </summary>
public class HagsAudioManager : MonoBehaviour
{
    public static HagsAudioManager instance;

    public AudioClip[] clips;

    private AudioSource source;

    void Awake()
    {
        instance = this;
        source = GetComponent<AudioSource>();
    }

    public void Play(string name)
    {
        foreach (AudioClip clip in clips)
        {
            if (clip.name == name)
            {
                source.PlayOneShot(clip);
                return;
            }
        }
    }
}
