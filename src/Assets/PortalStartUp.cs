/*
 * Starts the intro animation one second after Start and plays the song when asked. EndIntro shows
 * the menu and deactivates this object's parent.
 */
using UnityEngine;

public class PortalStartUp : MonoBehaviour
{
    [SerializeField] private Animator _controller;
    [SerializeField] private AudioSource _introSong;
    [SerializeField] private GameObject _menu;
    
    private void Start()
    {
        Invoke("Go", 1f);
    }

    void Go()
    {
        _controller.SetTrigger("BeginIntro");
    }

    public void PlaySong()
    {
        _introSong.Play();
    }
    void EndIntro()
    {
        _menu.SetActive(true);
        transform.parent.gameObject.SetActive(false);
    }
}
