/*
 * Keeps the last ten letters pressed on a code panel; when they spell the target phrase, it plays
 * the open sound, hides the buttons and calls OpenBox on the eventor, while too many presses
 * trigger BruteForce.
 */
using UnityEngine;

public class BoxCode : MonoBehaviour
{
    [SerializeField] private Eventor _eventor;
    [SerializeField] private AudioSource _buttonClick;
    [SerializeField] private AudioSource _openBox;
    [SerializeField] private GameObject _buttons;
    
    private int clicks;
    private string code = "";
    private void Start()
    {
        _buttons.SetActive(true);
    }

    public void ClickButton(string letter)
    {
        _buttonClick.PlayOneShot(_buttonClick.clip);
        
        if (code.Length < 10)
        {
            code += letter;
        }
        else
        {
            // When the buffer is full, the oldest letter is dropped, so "ABCDEFGHIJ" plus "K"
            // becomes "BCDEFGHIJK".
            code = code.Substring(1);
            code += letter;
        }

        if (code == "CANTRESIST")
        {
            _openBox.Play();
            _buttons.SetActive(false);
            _eventor.OpenBox();
        }
        clicks++;
        // Every press counts, matching or not, so BruteForce fires on press 31 and on each later
        // press until ResetCode clears the count.
        if (clicks > 30) _eventor.BruteForce();
    }

    public void ResetCode()
    {
        code = "";
        clicks = 0;
    }
}
