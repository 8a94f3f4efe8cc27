/*
 * Waits for Return, then loops three loading-text frames every 3 seconds and starts loading the
 * "Game" scene asynchronously after 3 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EmulatorMenu : MonoBehaviour
{
    [SerializeField] private Text _menuText;
    
    private bool _loading;

    [TextArea(10,15)]
    [SerializeField] private string _textStart;
    [SerializeField] private string _textEnd1;
    [SerializeField] private string _textEnd2;
    [SerializeField] private string _textEnd3;
    
    private void Update()
    {
        // _loading is never reset, so Return only starts the sequence once.
        if (!_loading && Input.GetKeyDown(KeyCode.Return))
        {
            _loading = true;
            // The first animation runs immediately and sets its three texts at 0, 1 and 2 seconds.
            // The next repeat would start at 3 seconds, when LoadGame fires.
            InvokeRepeating("LoadAnim", 0, 3);
            Invoke("LoadGame", 3);
        }
    }

    private void LoadAnim()
    {
        StartCoroutine(Loading());
    }
    
    private void LoadGame()
    {
        SceneManager.LoadSceneAsync("Game");
    }

    private IEnumerator Loading()
    {
        _menuText.text = _textStart + _textEnd1;
        yield return new WaitForSeconds(1f);
        _menuText.text = _textStart + _textEnd2;
        yield return new WaitForSeconds(1f);
        _menuText.text = _textStart + _textEnd3;
        yield return null;
    }
}
