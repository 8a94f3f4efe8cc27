/*
 * Switches which background scene object is visible and toggles overlay objects on top of it.
 * Start registers location and overlay GameObjects under string names, so any call made before
 * Start runs hits null dictionaries. MoveTo and NoBackground play a fade trigger and stop the
 * typewriter, then swap backgrounds half a second later. MoveToInstant swaps backgrounds
 * immediately. ChangeSprite picks variant sprites for a few named objects before they are shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackgroundManager : MonoBehaviour
{
    [SerializeField] private GameObject _title;
    [SerializeField] private GameObject _landing;
    [SerializeField] private GameObject _clearing;
    [SerializeField] private GameObject _tribeCentre;
    [SerializeField] private GameObject _river;
    [SerializeField] private GameObject _tentOuter;
    [SerializeField] private GameObject _tentInner;
    [SerializeField] private Sprite _tent1;
    [SerializeField] private Sprite _tent2;
    [SerializeField] private GameObject _floorDig;
    
    [SerializeField] private GameObject _tribeFace;
    [SerializeField] private Sprite _face1;
    [SerializeField] private Sprite _face2;
    [SerializeField] private Sprite _face3;
    [SerializeField] private Sprite _stayAway;
    [SerializeField] private Sprite _irate;
    [SerializeField] private Sprite _newArthurFace;
    [SerializeField] private GameObject _path;
    
    [SerializeField] private GameObject _ropebridge;
    [SerializeField] private GameObject _waterfall;
    [SerializeField] private GameObject _bookSlide;
    [SerializeField] private GameObject _slope;
    [SerializeField] private Sprite _slopeNormal;
    [SerializeField] private Sprite _slopeRope1;
    [SerializeField] private Sprite _slopeRope2;
    
    [SerializeField] private GameObject _caveEntrance;
    [SerializeField] private GameObject _cave1;
    [SerializeField] private GameObject _cave2;
    [SerializeField] private GameObject _fire;
    [SerializeField] private GameObject _glade;
    
    [SerializeField] private GameObject _boxOverlay;
    [SerializeField] private GameObject _gasMaskOverlay;
    [SerializeField] private Sprite _boxOuter;
    [SerializeField] private Sprite _boxInner;
    [SerializeField] private GameObject _stoppedOverlay;
    [SerializeField] private GameObject _crazyOverlay;

    [SerializeField] private GameObject _death;
    
    [SerializeField] private GameObject _spike;
    
    [SerializeField] private GameObject _map;
    [SerializeField] private GameObject _note;
    
    /// <summary>
    /// Exactly one entry, or none, is active after a move. Every location whose key differs from
    /// the requested name is deactivated.
    /// </summary>
    private Dictionary<string, GameObject> _locations;
    /// <summary>
    /// Overlays are toggled independently of the active location and of each other.
    /// </summary>
    private Dictionary<string, GameObject> _overlays;
    
    [SerializeField] private Animator _transition;

    [SerializeField] private Typewriter_Script _typer;

    public void Start()
    {
        _locations = new Dictionary<string, GameObject>
        {
            { "title", _title },
            { "landing", _landing },
            { "clearing", _clearing },
            { "tribeCentre", _tribeCentre },
            { "river", _river },
            { "tentOuter", _tentOuter },
            { "tentInner", _tentInner },
            { "path", _path },
            { "ropebridge", _ropebridge },
            { "waterfall", _waterfall },
            { "slope", _slope },
            { "caveEntrance", _caveEntrance },
            { "cave1", _cave1 },
            { "cave2", _cave2 },
            { "fire", _fire },
            { "glade", _glade },
            { "death", _death },
            { "spike", _spike },
            { "map", _map },
            { "note", _note }
        };
        
        // The "tent1" and "tent2" keys point at the tentInner and path objects, so toggling them
        // shows or hides those objects directly.
        _overlays = new Dictionary<string, GameObject>
        {
            { "floorDig", _floorDig },
            { "tribeFace", _tribeFace },
            { "tent1", _tentInner },
            { "tent2", _path },
            { "bookSlide", _bookSlide },
            { "box", _boxOverlay },
            { "gasMask", _gasMaskOverlay },
            { "stopped", _stoppedOverlay },
            { "crazy", _crazyOverlay }
        };

        // These two overlays start hidden regardless of their state in the scene.
        _bookSlide.SetActive(false);
        _floorDig.SetActive(false);
    }
    
    /// <summary>
    /// The sprite swap happens immediately, before the fade begins, so the new variant is already
    /// set when the object becomes active.
    /// </summary>
    public void MoveTo(string location, int? version = null)
    {
        if(version != null) ChangeSprite(location, version);
        
        StartCoroutine(TransitionRoutine(location));
    }

    /// <summary>
    /// Skips the fade and the delay, but still stops the typewriter so text does not keep typing
    /// over the new scene.
    /// </summary>
    public void MoveToInstant(string location, int? version = null)
    {
        if(version != null) ChangeSprite(location, version);
        
        _typer.StopAllNow();
        
        foreach (var (key, value) in _locations)
        {
            // A name that matches no key leaves every location inactive.
            value.SetActive(key == location);   
        }
    }

    public void NoBackground()
    {
        // The empty string matches no key, so after the fade every location is hidden.
        StartCoroutine(TransitionRoutine(""));
    }

    /// <summary>
    /// ChangeSprite always runs, with version 0 by default. For "box", SetOverlay("box", true)
    /// therefore shows the outer sprite unless 1 is passed. Overlays that ChangeSprite does not
    /// handle keep their sprite. An unknown overlay name throws at the dictionary lookup.
    /// </summary>
    public void SetOverlay(string overlay, bool active, int version = 0)
    {
        ChangeSprite(overlay, version);
        _overlays[overlay].SetActive(active);
    }

    private IEnumerator TransitionRoutine(string location)
    {
        // The trigger fires first, so the location swap happens half a second into the transition
        // animation.
        _transition.SetTrigger("StartTransition");

        _typer.StopAllNow();
        
        // Locations stay as they are during this wait. A second move started within it triggers
        // another fade, and its swap lands about half a second after the first.
        yield return new WaitForSeconds(.5f);
        
        foreach (var (key, value) in _locations)
        {
            value.SetActive(key == location);
        }
        
        yield return null;
    }
    
    /// <summary>
    /// Only tentInner, tribeFace, slope and box are handled. For any other name, or a null or
    /// unlisted version, the sprite is left unchanged.
    /// </summary>
    public void ChangeSprite(string location, int? version)
    {
        if(location == "tentInner")
        {
            switch(version)
            {
                case 0:
                    _tentInner.GetComponent<SpriteRenderer>().sprite = _tent1;
                    break;
                case 1:
                    _tentInner.GetComponent<SpriteRenderer>().sprite = _tent2;
                    break;
            }
        }

        if (location == "tribeFace")
        {
            switch (version)
            {
                // For example, ChangeSprite("tribeFace", 4) sets the irate face, and 5 selects the
                // newArthurFace sprite.
                case 0:
                    _tribeFace.GetComponent<SpriteRenderer>().sprite = _face1;
                    break;
                case 1:
                    _tribeFace.GetComponent<SpriteRenderer>().sprite = _face2;
                    break;
                case 2:
                    _tribeFace.GetComponent<SpriteRenderer>().sprite = _face3;
                    break;
                case 3:
                    _tribeFace.GetComponent<SpriteRenderer>().sprite = _stayAway;
                    break;
                case 4:
                    _tribeFace.GetComponent<SpriteRenderer>().sprite = _irate;
                    break;
                case 5:
                    _tribeFace.GetComponent<SpriteRenderer>().sprite = _newArthurFace;
                    break;
            }
        }

        if (location == "slope")
        {
            switch (version)
            {
                case 0:
                    _slope.GetComponent<SpriteRenderer>().sprite = _slopeNormal;
                    break;
                case 1:
                    _slope.GetComponent<SpriteRenderer>().sprite = _slopeRope1;
                    break;
                case 2:
                    _slope.GetComponent<SpriteRenderer>().sprite = _slopeRope2;
                    break;
            }
        }

        if (location == "box")
        {
            switch (version)
            {
                case 0:
                    _boxOverlay.GetComponent<SpriteRenderer>().sprite = _boxOuter;
                    break;
                case 1:
                    _boxOverlay.GetComponent<SpriteRenderer>().sprite = _boxInner;
                    break;
            }
        }
    }

    /// <summary>
    /// activeInHierarchy is false if the object or any parent is inactive, so this reports whether
    /// the rope bridge is currently shown.
    /// </summary>
    public bool IsRopeBridgeActive()
    {
        return _ropebridge.activeInHierarchy;
    }

    public bool IsSlopeActive()
    {
        return _slope.activeInHierarchy;
    }
}
