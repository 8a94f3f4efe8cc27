using UnityEngine;
using UnityEngine.SceneManagement;

public class ScreenRes : MonoBehaviour
{
    [SerializeField] private int _horizontal;
    [SerializeField] private int _vertical;
    [SerializeField] private GlobalData _globalData;
    private void Awake()
    {
        // size
        NewRes(true);
    }

    private void NewRes(bool strict)
    {
        int scale = _globalData.GetScale(strict); // set to true on menu so its always 2
        // Resolution is the base size times the scale. For example, a horizontal value of 320 at
        // scale 3 gives 960 pixels.
        Screen.SetResolution(_horizontal * scale, _vertical * scale, false); //window instead of fullscreen for fixed scale.
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F3))
        {
            // F3 toggles between 2 and 3. Any other stored value is left unchanged and simply
            // reapplied.
            if (_globalData.GetScale(false) == 2) // if not forced, will rely on current state
            {
                _globalData.SetScale(3);
            }
            else if (_globalData.GetScale(false) == 3)
            {
                _globalData.SetScale(2);
            }
            NewRes(false);
        }
    }
}
