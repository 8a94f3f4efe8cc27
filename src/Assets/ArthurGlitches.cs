/*
 * Fires the Animator's "takesOver" trigger each time this object is enabled while
 * Eventor.ArthurJittering is set.
 */
using UnityEngine;

public class ArthurGlitches : MonoBehaviour
{
    private Animator ArthurController;
    private void Awake()
    {
        ArthurController = GetComponent<Animator>();
    }
    private void OnEnable()
    {
        if (Eventor.ArthurJittering) ArthurController.SetTrigger("takesOver");
    }
}
