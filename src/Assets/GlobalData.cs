using UnityEngine;
using UnityEngine.SceneManagement;

public class GlobalData : MonoBehaviour
{
    /// <summary>
    /// Static, so the scale survives scene loads and is shared by every instance.
    /// </summary>
    public static int scale;

    void Awake()
    {
        DontDestroyOnLoad(this);
    }
    public void SetScale(int scaleIn)
    {
        scale = scaleIn;
    }
    public int GetScale(bool strict) {
        if (strict)
        {
            // In build index 0, a strict read forces the scale to 2 and also stores it.
            if (SceneManager.GetActiveScene().buildIndex == 0) // made strict for menu, easier than manually sett scale in the menu
            {
                scale = 2;
            }
        }
        return scale;
    }
}
