// Game class (from its call sites): the fireworks sound of an age completion, on the "FireWork" object's AudioSource.
using UnityEngine;

public class FireWorksSoundManager : MonoBehaviour
{
    AudioSource _audioSource;

    void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    public void Play()
    {
        _audioSource.Play();
    }

    public void Stop()
    {
        _audioSource.Stop();
    }
}
