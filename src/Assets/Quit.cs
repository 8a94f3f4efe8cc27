using UnityEngine;
using UnityEngine.SceneManagement;

public class Quit : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Application.Quit is ignored in the editor and only closes a built player.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
