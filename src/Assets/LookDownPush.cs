/*
 * Two private parameterless methods: one hides the rain object and the other plays the wave sound
 * at double volume.
 */
using UnityEngine;

public class LookDownPush : MonoBehaviour
{

    [SerializeField] private GameObject rain;
    [SerializeField] private AudioSource waves;
    void DisableRain()
    {
        rain.SetActive(false);
    }

    void PlayWater()
    {
        waves.PlayOneShot(waves.clip, 2f);
    }
}
