/*
 * Keeps the component from Awake in a static instance and plays a clip loaded from Resources by
 * name, looped, on this object's AudioSource, adding one if it is missing; a request for the clip
 * already playing leaves it running.
 */
using UnityEngine;

// Plays the background music, looped, on this object's AudioSource.
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    void Awake()
    {
        instance = this;
    }

    public void PlayMusic(string name)
    {
        var src = GetComponent<AudioSource>();
        if (src == null)
        {
            src = gameObject.AddComponent<AudioSource>();
        }
        if (src.isPlaying && src.clip.name == name)
        {
            return;
        }
        src.clip = Resources.Load<AudioClip>(name);
        src.loop = true;
        src.Play();
    }
}
