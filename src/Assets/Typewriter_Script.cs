/*
 * Runs dialogue. NewMessage takes an array of lines and types the first through TextWriter. Each
 * Space press or ClickLower call then either finishes the current line or moves to the next.
 * Entries such as "#arth" are never shown: Special uses them up to set the text colour and talking
 * clip. After the last line, the click blocker hides, the optional callback runs and the cursor
 * resets. With no dialogue active and the listed Eventor conditions met, a click shows the time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class Typewriter_Script : MonoBehaviour
{
    public Text textbox;
    [SerializeField] private TextWriter textWriter;
    private string[] messageArray;
    private int messageIndex;


    private Action _effect; // as parameter in newMessage
    private float _typeSpeed; // as parameter
    private const float _defaultTypeSpeed = 0.03f;
    
    string message;

    public GameObject continuePrompt;

    public Eventor eventor;
    public GameObject clickBlocker;

    public Color normal;
    public Color arthur;
    public Color blue;
    public Color meta;

    [SerializeField] private AudioSource talkingSound;
    [SerializeField] private AudioClip normTalk;
    [SerializeField] private AudioClip arthTalk;
    [SerializeField] private AudioClip blueTalk;

    [SerializeField] private FollowMouse cursor;
    private void Update()
    {
        // The prompt shows only when a line is fully typed and dialogue is still active.
        continuePrompt.SetActive(textWriter.uiText == null && (messageArray != null));

        if (Input.GetKeyDown(KeyCode.Space))
        {
            ClickLower();
        }
    }

    public void NewMessage(string[] messageArrayPass, Action effect = null, float typeSpeed = _defaultTypeSpeed)
    {
        // The blocker stays up until the last line is dismissed or StopAllNow runs.
        clickBlocker.SetActive(true);

        messageArray = messageArrayPass;
        messageIndex = 0;
        _effect = effect;
        _typeSpeed = typeSpeed;
        // Special has to run before the line is read so that tag entries are skipped and not
        // typed.
        Special();
        message = messageArray[messageIndex];

        TextWriter.AddWriter_Static(textbox, message, typeSpeed);
    }
    public void ClickLower()
    {
        if (messageArray != null)
        {
            if (textWriter.IsTyping())
            {
                textWriter.FinishNow();
            }
            else
            {
                messageIndex += 1;

                // The index reaches the array length only when the last line was already shown and
                // is clicked again.
                if (messageIndex == messageArray.Length)
                {
                    textbox.text = null;
                    messageArray = null;
                    clickBlocker.SetActive(false);
                    // The callback runs after the state is cleared, so a callback that starts new
                    // dialogue is not undone.
                    _effect?.Invoke();

                    cursor.OnExitMove(); // cursor is set back to its standard look so it doesn't have to be moved first
                }
                else
                {
                    Special();
                    message = messageArray[messageIndex];

                    TextWriter.AddWriter_Static(textbox, message, _typeSpeed);
                }
            }
        }
        else if (eventor.SleepMode && eventor.sleep_color.a <= 0 && eventor._aClimb == 0)
        {
            // Pads minutes below 10, so 3 and 9 show as "3:09" and 10 as "3:10".
            if (eventor.timemin < 10)
            {
                NewMessage(new[] { eventor.timehr +":0"+eventor.timemin });
            }
            else
            {
                NewMessage(new[] { eventor.timehr + ":" + eventor.timemin });
            }
        }
    }
    public void StopAllNow()
    {
        textbox.text = null;
        messageArray = null;
        clickBlocker.SetActive(false);
        // Setting uiText to null stops TextWriter's Update from typing further.
        textWriter.uiText = null;
    }

    /// <summary>
    /// The checks run in the order norm, arth, blue, meta, and each reads the current index. Tags
    /// given in that order are therefore all used up in one call: ["#norm","#arth","Hi"] ends on
    /// "Hi" in the arthur colour.
    /// </summary>
    void Special()
    {
        if (messageArray[messageIndex] == "#norm")
        {
            messageIndex++;
            textbox.text = null;
            textbox.color = normal;
            talkingSound.clip = normTalk;
        }
        if (messageArray[messageIndex] == "#arth")
        {
            messageIndex++;
            textbox.text = null;
            textbox.color = arthur;
            talkingSound.clip = arthTalk;
        }
        if (messageArray[messageIndex] == "#blue")
        {
            messageIndex++;
            textbox.text = null;
            textbox.color = blue;
            talkingSound.clip = blueTalk;
        }
        if (messageArray[messageIndex] == "#meta")
        {
            messageIndex++;
            textbox.text = null;
            textbox.color = meta;
            // Meta text has its own colour but reuses the normal talking clip.
            talkingSound.clip = normTalk;
        }
    }
}
