using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows six ending texts in sequence on a timer that starts from Awake. Morse audio plays unless
/// Eventor's second-ending flag is set.
/// </summary>
public class Ending : MonoBehaviour
{
    [SerializeField] private Text _endingText;

    [TextArea(3, 6)]
    [SerializeField] private string _text1;
    [TextArea(3, 6)]
    [SerializeField] private string _text2;
    [TextArea(3, 6)]
    [SerializeField] private string _text3;
    [TextArea(3, 6)]
    [SerializeField] private string _text4;
    [TextArea(3, 6)]
    [SerializeField] private string _text5;
    [TextArea(3, 6)]
    [SerializeField] private string _text6;
    [SerializeField] private AudioSource _morse;
    [SerializeField] private Eventor _eventor;
    private void Awake()
    {
        StartCoroutine(EndRoutine());
    }

    private IEnumerator EndRoutine()
    {
        // The texts appear at cumulative times of 5, 9, 14, 21, 27 and 31 seconds after Awake. The
        // morse check happens at 5 seconds, so the flag is read then and not at start.
        yield return new WaitForSeconds(5);
        if(!_eventor._ending2) _morse.Play();
        _endingText.text = _text1;
        yield return new WaitForSeconds(4);
        _endingText.text = _text2;
        yield return new WaitForSeconds(5);
        _endingText.text = _text3;
        yield return new WaitForSeconds(7);
        _endingText.text = _text4;
        yield return new WaitForSeconds(6);
        _endingText.text = _text5;
        yield return new WaitForSeconds(4);
        _endingText.text = _text6;
        // The last text stays on screen, because nothing clears it after the routine ends.
        yield return null;
    }
}
