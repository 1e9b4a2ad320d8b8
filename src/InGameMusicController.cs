/*
 * Loops the attached AudioSource and pauses it, starting only when not already playing.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class InGameMusicController : MonoBehaviour {

    public AudioClip inGameMusic;

    public void Play()
    {
        if (!audio.isPlaying)
        {
            audio.loop = true;
            audio.Play();
        }
    }

    public void Pause()
    {
        if (audio.isPlaying)
        {
            audio.Pause();
        }
    }
}
