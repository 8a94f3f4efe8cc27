/*
 * Runs a digging mini-game. StartDig shows the named item at a random spot around an anchor, with
 * its sprite cleared. goDig acts at most once per second and compares the mouse's world position
 * with the item's. Hits count up and swap sprites at 1, 3 and 5. The fifth hit plays a discovery
 * sound and starts a message whose callback continues on the Eventor. Misses play a different
 * shovel sound. Until the fifth hit, every goDig that passes the cooldown shakes the cursor
 * through FollowMouse.
 */
using UnityEngine;

public class dig : MonoBehaviour
{
    [SerializeField] private Eventor _eventor;
    [SerializeField] private GameObject _sword;
    [SerializeField] private GameObject _skull;
    [SerializeField] private GameObject _rope;
    [SerializeField] private GameObject _flashlight;
    [SerializeField] private GameObject _box;

    /// <summary>
    /// Anchor that each item's random placement is offset from.
    /// </summary>
    [SerializeField] private GameObject _upperBoxPos;

    /// <summary>
    /// Seconds left before goDig works again. goDig needs exactly 0, which the clamp in Update
    /// provides.
    /// </summary>
    private float _cooldown;
    /// <summary>
    /// Hits since the last StartDig.
    /// </summary>
    private int _digProg;

    [SerializeField] private Typewriter_Script _typer;
    private string _currentItem;
    private GameObject _itemObj;

    [SerializeField] private AudioSource _shovel;
    [SerializeField] private AudioSource _shovel2;
    [SerializeField] private FollowMouse _followMouse;
    [SerializeField] private AudioSource _discovery;
    [Header("Sprites")]
    [SerializeField] private Sprite _sw1;
    [SerializeField] private Sprite _sw2;
    [SerializeField] private Sprite _sw3;
    [SerializeField] private Sprite _sk1;
    [SerializeField] private Sprite _sk2;
    [SerializeField] private Sprite _sk3;
    [SerializeField] private Sprite _r1;
    [SerializeField] private Sprite _r2;
    [SerializeField] private Sprite _r3;
    [SerializeField] private Sprite _f1;
    [SerializeField] private Sprite _f2;
    [SerializeField] private Sprite _f3;
    [SerializeField] private Sprite _b1;
    [SerializeField] private Sprite _b2;
    [SerializeField] private Sprite _b3;
    /// <summary>
    /// An item string that matches no case leaves all five objects hidden and _itemObj unchanged.
    /// </summary>
    public void StartDig(string item)
    {
        _digProg = 0;

        _sword.SetActive(false);

        _skull.SetActive(false);

        _rope.SetActive(false);

        _flashlight.SetActive(false);

        _box.SetActive(false);

        _currentItem = item;

        switch (_currentItem)
        {
            case "sword":
                _sword.SetActive(true);
                _itemObj = _sword;
                // The item is active but has no sprite, so it stays invisible until the first hit.
                _sword.GetComponent<SpriteRenderer>().sprite = null;
                // Each item has its own random box. The sword lands within ±1 on x and ±1.1 on y
                // of the anchor.
                _sword.transform.position = new Vector3(Random.Range(-1f, 1f), Random.Range(-1.1f, 1.1f), 0) + _upperBoxPos.transform.position;
                break;
            case "skull":
                _skull.SetActive(true);
                _itemObj = _skull;
                _skull.GetComponent<SpriteRenderer>().sprite = null;
                _skull.transform.position = new Vector3(Random.Range(-2f, 2f), Random.Range(-1f, 1f), 0) + _upperBoxPos.transform.position;
                break;
            case "rope":
                _rope.SetActive(true);
                _itemObj = _rope;
                _rope.GetComponent<SpriteRenderer>().sprite = null;
                _rope.transform.position = new Vector3(Random.Range(-1.4f, 1.4f), Random.Range(-1f, 1f), 0) + _upperBoxPos.transform.position;
                break;
            case "flashlight":
                _flashlight.SetActive(true);
                _itemObj = _flashlight;
                _flashlight.GetComponent<SpriteRenderer>().sprite = null;
                _flashlight.transform.position = new Vector3(Random.Range(-1.4f, 1.4f), Random.Range(-1.2f, 1.2f), 0) + _upperBoxPos.transform.position;
                break;
            case "box":
                _box.SetActive(true);
                _itemObj = _box;
                _box.GetComponent<SpriteRenderer>().sprite = null;
                _box.transform.position = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) + _upperBoxPos.transform.position;
                break;
        }
    }

    private void Update()
    {
        if (_cooldown > 0)
        {
            _cooldown -= 1 * Time.deltaTime;
            // Without this clamp, _cooldown would end slightly below 0. The > 0 check would then
            // never tick it back, and goDig's == 0 test would never pass again.
            if (_cooldown < 0)
            {
                _cooldown = 0;
            }
        }
    }
    public void goDig()
    {
        if (_cooldown == 0)
        {
            // The cooldown is set before the hit test, so misses also cost a second, the same
            // length as the cursor freeze below.
            _cooldown = 1f;
            Vector3 digpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // z is zeroed on the mouse point so the distance is measured in 2D. A hit must fall
            // within 1 world unit of the item.
            if (Vector3.Distance(new Vector3(digpos.x, digpos.y, 0), _itemObj.transform.position) < 1f)
            {
                _shovel2.PlayOneShot(_shovel2.clip);
                _digProg += 1;

                if (_digProg == 1)
                {
                    // All five renderers are updated even though only the current item is active.
                    _sword.GetComponent<SpriteRenderer>().sprite = _sw1;
                    _skull.GetComponent<SpriteRenderer>().sprite = _sk1;
                    _rope.GetComponent<SpriteRenderer>().sprite = _r1;
                    _flashlight.GetComponent<SpriteRenderer>().sprite = _f1;
                    _box.GetComponent<SpriteRenderer>().sprite = _b1;
                }
                // Sprites change on hits 1, 3 and 5. Hits 2 and 4 only play the sound.
                if (_digProg == 3)
                {
                    _sword.GetComponent<SpriteRenderer>().sprite = _sw2;
                    _skull.GetComponent<SpriteRenderer>().sprite = _sk2;
                    _rope.GetComponent<SpriteRenderer>().sprite = _r2;
                    _flashlight.GetComponent<SpriteRenderer>().sprite = _f2;
                    _box.GetComponent<SpriteRenderer>().sprite = _b2;
                }
                if (_digProg == 5)
                {
                    _discovery.PlayOneShot(_discovery.clip, 2f);

                    _sword.GetComponent<SpriteRenderer>().sprite = _sw3;
                    _skull.GetComponent<SpriteRenderer>().sprite = _sk3;
                    _rope.GetComponent<SpriteRenderer>().sprite = _r3;
                    _flashlight.GetComponent<SpriteRenderer>().sprite = _f3;
                    _box.GetComponent<SpriteRenderer>().sprite = _b3;

                    switch (_currentItem)
                    {
                        case "sword":
                            // 3/100f is 0.03, the same as Typewriter_Script's default speed.
                            // FinishedDigging runs once the message is dismissed.
                            _typer.NewMessage(new[] {"#norm","Seems very similar to a machete. The people here may have used it to clear flora when needed." }, _eventor.FinishedDigging, 3/100f);
                            break;

                        case "skull":
                            _typer.NewMessage(new[] { "#norm", "A decaying skull with some blue dust on it. Maybe the remains of their ancestors?", "No... their heads are not shaped like this skull. Have they undergone evolutionary change? How old is this?" }, _eventor.FinishedDigging, 3 / 100f);
                            break;

                        case "rope":
                            _typer.NewMessage(new[] { "#norm", "Some old yet sturdy rope. A must have for all civilisations." }, _eventor.FinishedDigging, 3 / 100f);
                            break;

                        case "flashlight":
                            _typer.NewMessage(new[] { "#norm", "A flashlight? This tribe has no access to technology like this... Why is this here?" }, _eventor.FinishedDigging, 3 / 100f);
                            break;

                        case "box":
                            // The box hands off to FirstExamineBox rather than FinishedDigging.
                            _typer.NewMessage(new[] { "#norm", "Some sort of locked box..." }, _eventor.FirstExamineBox, 3 / 100f);
                            break;
                    }

                }
            }
            else
            {
                _shovel.PlayOneShot(_shovel.clip);
            }
            

            // No shake once progress reaches 5, so the cursor keeps tracking while the discovery
            // message appears.
            if (_digProg != 5)
            {
                _followMouse.FreezeMouseDig(1f);
            }
        }
    }
}
