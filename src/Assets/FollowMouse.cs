/*
 * Makes this object the visible mouse cursor. Each frame it moves to the mouse's world position,
 * and its sprite changes with the tag of whatever the pointer enters. A dig freeze stops the
 * tracking while a coroutine shakes the cursor in place. A glitch mode, switched by StartGlitch
 * and StopGlitch, randomly flips between pulling the cursor toward a target and normal tracking.
 * Each flip also changes the post-effect's chromatic aberration. OnEnterMove and OnExitMove are
 * meant to be called in pairs, because only OnExitMove hides the alternative sprites again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FollowMouse : MonoBehaviour
{
    /// <summary>
    /// Last tracked world-space mouse point, with z left as the camera returned it. FreezeMouseDig
    /// anchors its shake on this value, so the shake stays where the mouse was on the last tracked
    /// frame.
    /// </summary>
    private Vector3 mousePosition;
    // Desktop
    [SerializeField] private GameObject cursor;
    /// <summary>
    /// Alternative cursor looks. Start and OnExitMove hide all of them and show the default cursor,
    /// while OnEnterMove shows one of them according to the tag.
    /// </summary>
    [SerializeField] private GameObject arrow;
    [SerializeField] private GameObject shovel;
    [SerializeField] private GameObject select;
    [SerializeField] private GameObject cantClick;

    public Eventor eventor;

    [SerializeField] private AudioSource _hover;
    [SerializeField] private AudioSource _click;

    /// <summary>
    /// True while the FreezeMouseDig coroutine runs, so that normal tracking in Update doesn't
    /// overwrite the shake positions.
    /// </summary>
    private bool _mouseDigging;

    [SerializeField] private PostFXScript _VFX;

    void Start()
    {
        _VFX.LessCA();
        // for desktop
        Cursor.visible = false;
        cantClick.SetActive(false);
        arrow.SetActive(false);
        shovel.SetActive(false);
        select.SetActive(false);

        cursor.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        // Clicks only sound when _hovering is set, which OnEnterMove skips for the Dig, CantClick
        // and Button tags.
        if (_hovering && Input.GetMouseButtonDown(0))
        {
            _click.PlayOneShot(_click.clip, 2f);
        }
        if (!_mouseDigging)
        {
            // ScreenToWorldPoint keeps the camera's z, so z is flattened to 0 to keep the sprite
            // on the 2D plane.
            mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            transform.position = new Vector3(mousePosition.x, mousePosition.y, 0);
        }
        


        // This block runs after normal tracking, so on glitch frames its position wins.
        if (_glitching)
        {
            // The integer Random.Range excludes 50, which makes a 1 in 50 chance per frame to flip
            // phase, about 1.2 flips per second at 60 fps.
            if (Random.Range(0, 50) == 0)
            {
                _switcher = !_switcher;
                glitch1.PlayOneShot(glitch1.clip);
            }
            if (_switcher)
            {
                // Clamps the cursor to a circle of _radius around the target along the same line.
                // Example: with the cursor 8 units away and a radius of 5, it is put 5 units away;
                // at 3 units away it stays put.
                float speedx = Vector3.Distance(transform.position, _targetLocation);
                float speed = Mathf.Min(speedx, _radius);
                transform.position = Vector3.Normalize(transform.position - _targetLocation) * speed + _targetLocation;

                // slowness
                if (_radius > 0f)
                {
                    // The radius shrinks by 0.5 per second of pulled time, so the default of 5
                    // reaches 0 after 10 such seconds and pins the cursor on the target.
                    _radius -= 0.5f * Time.deltaTime;
                }
                else
                {
                    _radius = 0f;
                }

                _VFX.LessCA();
            }
            else
            {
                mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                transform.position = new Vector3(mousePosition.x, mousePosition.y, 0);

                _VFX.MoreCA();
            }
        }
    }

    Vector3 _targetLocation;
    bool _glitching;
    float _radius;

    public AudioSource glitch1;
    /// <summary>
    /// True means the pulled phase. Neither StartGlitch nor StopGlitch resets it, so a new glitch
    /// starts in whatever phase the last one ended in.
    /// </summary>
    bool _switcher;
    public void StartGlitch(GameObject target, float radius = 5f)
    {
        // The target's position is captured once, so later movement of the target is not followed.
        _targetLocation = target.transform.position;
        _radius = radius;
        _glitching = true;
    }
    public void StopGlitch()
    {
        _glitching = false;
        // Once _glitching is false, the next frame falls back to plain tracking.
        _VFX.LessCA();
    }

    bool _hovering;
    public void OnEnterMove(GameObject MoveObject)
    {
        string _tag = MoveObject.tag;

        //audio
        if (_tag != "CantClick" && _tag != "Button")
        {
            _hover.PlayOneShot(_hover.clip, 1f);
        }

        // dont register dig spots and cant click as hovering
        if (_tag != "CantClick" && _tag != "Dig" && _tag != "Button")
        {
            _hovering = true;
        }
        // cursor
        if (true)
        {
            // The tag "None" keeps the default cursor. Any other tag hides it, and a tag not
            // listed below then shows no sprite until OnExitMove.
            if (_tag != "None")
            {
                cursor.SetActive(false);
            }
            switch (_tag){
                default: break;
                // Arrow directions are 90° turns about z: Right 0, Forward 90, Left 180, Back 270.
                case "Right":
                    arrow.SetActive(true);
                    arrow.transform.eulerAngles = new Vector3(0, 0, 0);
                    break;
                case "Forward":
                    arrow.SetActive(true);
                    arrow.transform.eulerAngles = new Vector3(0, 0, 90);
                    break;
                case "Left":
                    arrow.SetActive(true);
                    arrow.transform.eulerAngles = new Vector3(0, 0, 180);
                    break;
                case "Back":
                    arrow.SetActive(true);
                    arrow.transform.eulerAngles = new Vector3(0, 0, 270);
                    break;
                case "Dig":
                    shovel.SetActive(true);
                    break;
                case "Select":
                    select.SetActive(true);
                    break;
                case "Button":
                    select.SetActive(true);
                    break;
                case "CantClick":
                    cantClick.SetActive(true);
                    break;
            }
        }
    }
    public void OnExitMove()
    {
        _hovering = false;
        cantClick.SetActive(false);
        arrow.SetActive(false);
        shovel.SetActive(false);
        select.SetActive(false);
        cursor.SetActive(true);
    }

    public void FreezeMouseDig(float time)
    {
        // World-unit offset of the shake, moving down and to the left.
        float mouseAdjust = 0.1f;
        // Four equal waits make up the whole time, alternating offset and rest twice. For example,
        // time 1 gives steps of 0.25 s.
        IEnumerator Execute(float timePass)
        {
            _mouseDigging = true;
            transform.position = new Vector3(mousePosition.x - mouseAdjust, mousePosition.y - mouseAdjust, 0);
            yield return new WaitForSeconds(timePass / 4);
            transform.position = new Vector3(mousePosition.x, mousePosition.y, 0);
            yield return new WaitForSeconds(timePass / 4);
            transform.position = new Vector3(mousePosition.x - mouseAdjust, mousePosition.y - mouseAdjust, 0);
            yield return new WaitForSeconds(timePass / 4);
            transform.position = new Vector3(mousePosition.x, mousePosition.y, 0);
            yield return new WaitForSeconds(timePass / 4);
            _mouseDigging = false;
            yield return null;
        }


        StartCoroutine(Execute(time));

    }
}
