/*
 * Copies inspector-assigned clips into static fields so other code can play them without a
 * reference. Initialize must run before any static Play method, because it sets the shared
 * AudioSource.
 */
using UnityEngine;


public class SoundManager : MonoBehaviour
{
    public AudioClip buttonClick;
    public static AudioClip _buttonClick;

    public AudioClip upgrade;
    private static AudioClip _upgrade;

    public AudioClip tutorial;
    private static AudioClip _tutorial;

    public AudioClip storyClick;
    public static AudioClip _storyClick;

    public AudioClip locationSelected;
    public static AudioClip _locationSelected;

    public AudioClip deploySoldier;
    public static AudioClip _deploySoldier;

    private static AudioSource audioSource;

    public void Initialize()
    {
        audioSource = GetComponent<AudioSource>();
        _buttonClick = buttonClick;
        _upgrade = upgrade;
        _tutorial = tutorial;
        _storyClick = storyClick;
        _locationSelected = locationSelected;
        _deploySoldier = deploySoldier;
    }

    public static void PlayButtonClickSound()
    {
        // PlayOneShot lets sounds overlap without replacing the source's assigned clip.
        audioSource.PlayOneShot(_buttonClick);
    }

    public static void PlayUpgradeSound()
    {
        audioSource.PlayOneShot(_upgrade);
    }

    public static void PlayTutorialBrowse()
    {
        audioSource.PlayOneShot(_tutorial);
    }
}
