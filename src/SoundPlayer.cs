using UnityEngine;

/// <summary>
/// Plays the game's sounds through the AudioSource on its object.
/// </summary>
public class SoundPlayer : MonoBehaviour {

    public static SoundPlayer Instance;

    private AudioSource linkAudioSource;

    void Awake()
    {
        Instance = this;
        linkAudioSource = GetComponent<AudioSource>();
    }

    public void Play(AudioClip _clip)
    {
        linkAudioSource.PlayOneShot(_clip);
    }

    public void PlayAtPoint(AudioClip _clip, float _volume, Vector3 _position)
    {
        AudioSource.PlayClipAtPoint(_clip, _position, _volume);
    }
}
