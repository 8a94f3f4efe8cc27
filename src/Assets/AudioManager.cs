/*
 * Plays game sounds by name and runs a wind-gust loop. Awake builds a name-to-source lookup from
 * the inspector-assigned AudioSources, and Play and Stop look names up in it. Because the lookup
 * is built in Awake, neither can be called before that. The wind source is not in the lookup.
 * StartWind drives it instead through a self-rescheduling Invoke chain.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
    [SerializeField] private AudioSource _wind;
    [SerializeField] private AudioClip _wind1;
    [SerializeField] private AudioClip _wind2;
    [SerializeField] private AudioClip _wind3;
    [SerializeField] private AudioClip _wind4;
    [SerializeField] private AudioClip _wind5;
    [SerializeField] private AudioSource _rain;
    [SerializeField] private AudioSource _intromusic;
    [SerializeField] private AudioSource _footsteps;
    [SerializeField] public AudioMixer Mixer1;
    [SerializeField] private AudioSource _zip;
    [SerializeField] private AudioSource _twig;
    [SerializeField] private AudioSource _wack;
    [SerializeField] private AudioSource _leaves;
    [SerializeField] private AudioSource _growl;
    [SerializeField] private AudioSource _ropeWhoosh;
    [SerializeField] private AudioSource _ropeLand;
    [SerializeField] private AudioSource _ropeCreak;
    [SerializeField] private AudioSource _irate;
    [SerializeField] private AudioSource _wake;
    [SerializeField] private AudioSource _footstepsStone;
    [SerializeField] private AudioSource _gmEquip;
    [SerializeField] private AudioSource _gmUnequip;
    [SerializeField] private AudioSource _running;
    [SerializeField] private AudioSource _heliLanding;
    [SerializeField] private AudioSource _fire;
    [SerializeField] private AudioSource _stab1;
    [SerializeField] private AudioSource _stab2;
    [SerializeField] private AudioSource _stab3;
    [SerializeField] private AudioSource _stab4;
    [SerializeField] private AudioSource _fall;
    [SerializeField] private AudioSource _fungus;
    [SerializeField] private AudioSource _newDay;
    [SerializeField] private AudioSource _heliCrash;
    [SerializeField] private AudioSource _scream;

    /// <summary>
    /// Keys are case-sensitive literal names, and each must match a key added in Awake.
    /// </summary>
    private Dictionary<string, AudioSource> _sounds;

    private void Awake()
    {
        _sounds = new Dictionary<string, AudioSource>
        {
            { "rain", _rain },
            { "intromusic", _intromusic },
            { "footsteps", _footsteps },
            { "zip", _zip },
            { "twig", _twig },
            { "wack", _wack },
            { "leaves", _leaves },
            { "growl", _growl },
            { "ropeWhoosh", _ropeWhoosh },
            { "ropeLand", _ropeLand },
            { "ropeCreak", _ropeCreak },
            { "irate", _irate },
            { "wake", _wake },
            { "footstepsStone", _footstepsStone },
            { "gmEquip", _gmEquip },
            { "gmUnequip", _gmUnequip },
            { "running", _running },
            { "heliLanding", _heliLanding },
            { "fire", _fire },
            { "stab1", _stab1 },
            { "stab2", _stab2 },
            { "stab3", _stab3 },
            { "stab4", _stab4 },
            { "fall", _fall },
            { "fungus", _fungus },
            { "newDay", _newDay },
            { "heliCrash", _heliCrash },
            { "scream", _scream }
        };
    }

    /// <summary>
    /// An unknown name throws KeyNotFoundException from the dictionary indexer rather than being
    /// ignored.
    /// </summary>
    public void Play(string sound)
    {
        _sounds[sound].Play();
    }

    public void Stop(string sound)
    {
        _sounds[sound].Stop();
    }

    /// <summary>
    /// The first gust comes 15 to 45 seconds after this call. From then on GoWind reschedules
    /// itself, so the loop runs until CancelInvoke or until this component is destroyed.
    /// </summary>
    public void StartWind()
    {
        Invoke("GoWind", Random.Range(15f, 45f));
    }

    private void GoWind()
    {
        // The integer overload of Random.Range excludes its upper bound, so this yields 1 through
        // 5 and every case picks one of the five clips.
        switch (Random.Range(1, 6))
        {
            case 1: _wind.clip = _wind1; break;
            case 2: _wind.clip = _wind2; break;
            case 3: _wind.clip = _wind3; break;
            case 4: _wind.clip = _wind4; break;
            case 5: _wind.clip = _wind5; break;
        }
        // PlayOneShot lets a new gust overlap one that is still sounding instead of cutting it
        // off.
        _wind.PlayOneShot(_wind.clip);
        // Each gust schedules the next at a fresh random 15 to 45 second delay. For example, a
        // roll of 30 plays the next gust 30 seconds from now.
        Invoke("GoWind", Random.Range(15f, 45f));
    }
}
