/*
 * Parameterless relay methods that either end the final cutscene through Eventor or play
 * fixed-name sounds through AudioManager.
 */
using UnityEngine;

public class EndFinalCutscene : MonoBehaviour
{
    [SerializeField] private Eventor _eventor;
    [SerializeField] private AudioManager _audio;
    public void Call()
    {
        _eventor.EndFinalCutscene();
    }

    public void Stab1()
    {
        _audio.Play("stab1");
    }
    public void Stab2()
    {
        _audio.Play("stab2");
    }
    public void Stab3()
    {
        _audio.Play("stab3");
    }
    public void Stab4()
    {
        _audio.Play("stab4");
    }

    public void Fall()
    {
        _audio.Play("fall");
    }

    public void Fungus()
    {
        _audio.Play("fungus");
    }
}
