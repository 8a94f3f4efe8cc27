/*
 * Reveals a string into a UI Text one character at a time, with a randomly pitched talking sound
 * for each character. Awake stores the single static instance that AddWriter_Static forwards to. A
 * non-null uiText means typing is under way, and setting it to null ends typing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextWriter : MonoBehaviour
{
    private static TextWriter instance;
    public AudioSource talkingSound;
    private void Awake()
    {
        instance = this;
    }

    public Text uiText;
    string textToWrite;
    int characterIndex;
    float timePerCharacter;
    float timer;
    public static void AddWriter_Static(Text uiText, string textToWrite, float timePerCharacter)
    {
        instance.AddWriter(uiText, textToWrite, timePerCharacter);
    }

    private void AddWriter(Text uiText, string textToWrite, float timePerCharacter)
    {
        this.uiText = uiText;
        this.textToWrite = textToWrite;
        this.timePerCharacter = timePerCharacter;
        characterIndex = 0;
    }

    private void Update()
    {
        if (uiText != null)
        {
            timer -= Time.deltaTime;
            
            // The loop catches up on slow frames. A 0.1 s frame at 0.03 s per character shows
            // three or four characters at once, each with a sound.
            while (timer <= 0f)
            {
                //display next character
                timer += timePerCharacter;
                characterIndex++;
                talkingSound.pitch = Random.Range(0.8f, 1.2f);
                talkingSound.PlayOneShot(talkingSound.clip);
                uiText.text = textToWrite.Substring(0, characterIndex);

                // Clearing uiText here makes IsTyping false and stops later Updates from touching
                // the text.
                if (characterIndex >= textToWrite.Length)
                {
                    // entire text displayed
                    uiText = null;
                    return;
                }
            }
        }
    }

    public bool IsTyping()
    {
        return uiText != null;
    }
    public void FinishNow()
    {
        uiText.text = textToWrite;
        // Jumps to the full text and stops typing, as the Update loop would when it reaches the
        // end.
        characterIndex = textToWrite.Length;
        uiText = null;
    }
}
