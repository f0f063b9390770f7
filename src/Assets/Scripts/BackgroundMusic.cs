/*
 * Keeps the music object across scene loads and lets any code play it, unless it is already
 * playing, or pause it through a static AudioSource.
 */
using UnityEngine;

public class BackgroundMusic : MonoBehaviour
{
    private static AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        DontDestroyOnLoad(gameObject);
    }

    public static void Play()
    {
        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }
    }

    public static void Pause()
    {
        audioSource.Pause();
    }
}
