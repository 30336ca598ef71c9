/*
 * Shows the 3D model of the wolf picked in the wolf select menu and fades it in and out. It does
 * this by tweening the public alpha field and copying that value into the material's "Alpha" float
 * on every tween update. Menu and popup events, subscribed in OnEnable, drive all changes. A wolf
 * change first fades out the shown model, and the fade-out's completion callback then fades in the
 * new one. Popups, tutorials and back fade the model out and disable it. _currentWolf and
 * _currentWolfMaterial are set together in ShowWolf and cleared together in DisableWolf, and the
 * first wolf change after each enable adds _initialDelay to the fade-in.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using zenrara.menus;
using wellevio.evledex.gel;

namespace zenrara.menus
{
public class WolfSelect3DWolves : MonoBehaviour
{
    #region public/private vars
    [SerializeField]
    WolfSelectMenu _wolfMenu;
    [SerializeField]
    PageScrollManager _pageScrollManager;
    [SerializeField]
    GelManager _gelManager;
    [SerializeField]
    float _initialDelay = 0.8f;
    [SerializeField]
    float _tweenInDuration = 1.0f;
    [SerializeField]
    float _tweenOutDuration = 1.0f;
    [SerializeField]
    float _tweenInDelay;
    [SerializeField]
    float _tweenOutDelay;
    [SerializeField]
    GameObject[] _wolves;
    [SerializeField]
    wellevio.utils.GestureDetector _guesturDetector;
    public wellevio.utils.GestureDetector GuesturDetector { get { return _guesturDetector; } private set { _guesturDetector = value; } }
    /// <summary>
    /// HOTween finds this field by the name "alpha", so renaming it silently breaks every tween
    /// here. UpdateAlpha pushes its value to the material.
    /// </summary>
    [HideInInspector]
    public float alpha;
    GameObject _currentWolf;
    Material _currentWolfMaterial;
    int _currentWolfID;
    WolfPackManager _wolfpackManager;
    /// <summary>
    /// Set on each enable and cleared by the first change to an unlocked wolf, so only that first
    /// fade-in waits the extra _initialDelay.
    /// </summary>
    bool _first;
    #endregion

    #region Awake
    /// <summary>
    /// ResetShader leaves every wolf inactive, and the loop below makes sure of it. Nothing is
    /// visible until a wolf change calls ShowWolf.
    /// </summary>
    void Awake()
    {
         ResetShader();
        foreach (GameObject wolf in _wolves)
        {
            wolf.SetActive(false);
        }
        _wolfpackManager = ZenraRaManager.Instance.WolfPackManager;
    }
    #endregion

    #region Use this for initialization
    void Start()
    {
        alpha = 0;
    }
    #endregion

    #region OnEnable
    /// <summary>
    /// These subscriptions must stay paired with the removals in OnDisable. Adding the same handler
    /// again on a later enable would make it run twice per event.
    /// </summary>
    void OnEnable()
    {
        ResetShader();
        _gelManager.BackEvent += OnClose;
        _gelManager.InstructionsEvent += OnPopupOpen;
        _gelManager.SettingsEvent += OnPopupOpen;
        _gelManager.PopupClosedEvent += OnPopupClose;
        _wolfMenu.TutoralShowEvent += OnPopupOpen;
        _wolfMenu.TutoralClosedEvent += OnPopupClose;
        _wolfMenu.WolfChangedEvent += OnWolfChanged;
        _first = true;
    }
    #endregion

    #region OnDisable
    void OnDisable()
    {
        _gelManager.BackEvent -= OnClose;
        _gelManager.InstructionsEvent -= OnPopupOpen;
        _gelManager.SettingsEvent -= OnPopupOpen;
        _gelManager.PopupClosedEvent -= OnPopupClose;
        _wolfMenu.TutoralShowEvent -= OnPopupOpen;
        _wolfMenu.TutoralClosedEvent -= OnPopupClose;
        _wolfMenu.WolfChangedEvent -= OnWolfChanged;
    }
    #endregion

    #region Show/Hide
    public void Show()
    {
        ShowWolf(0.0f);     
    }

    /// <summary>
    /// Needs a wolf to be shown, because the first statement dereferences _currentWolfMaterial. The
    /// write syncs the material before the tween's first update.
    /// </summary>
    public void Hide()
    {
        _currentWolfMaterial.SetFloat("Alpha", alpha);
        HOTween.To(this, _tweenOutDuration, new TweenParms().Prop("alpha", 0f).Ease(EaseType.EaseOutSine).Delay(_tweenOutDelay).
                                                                OnUpdate(UpdateAlpha).
                                                                OnComplete(DisableWolf));
    }
    #endregion

    #region ResetShader()
    /// <summary>
    /// Wenn Wolf in "HideInHierarchy" ist, oder in HierarchyView deaktiviert wurde
    /// dann wird der Shader im Mesh nicht gesetzt.
    /// Nachdem ein Level geladen wird, wird dan der Wolf aktiviert aber leider bleibt
    /// der Fehler in der Hierarchy bestehen.
    /// Deshalb muss man zum Beginn des Spiels den Shader auf die Wolves setzen. = ResetShader()
    /// </summary>
    void ResetShader()
    {
        // Each wolf is switched on just long enough to find its SkinnedMeshRenderer and then
        // switched off again. The shader is set on sharedMaterial, so every renderer using that
        // material asset gets it too.
        foreach (GameObject wolf in _wolves)
        {
            Shader shader = Shader.Find("Mobile/AlphaMask");
            wolf.SetActive(true);
            SkinnedMeshRenderer skm = wolf.GetComponentInChildren<SkinnedMeshRenderer>();
            skm.renderer.sharedMaterial.shader = shader;
            wolf.SetActive(false);
        }
    }
    #endregion

    #region ShowWolf(float additionalDelay = 0.0f)
    /// <summary>
    /// While a model is shown, this only starts its fade-out, and OnWolfFadedOut calls back here
    /// once _currentWolf is null. On that path additionalDelay is dropped, because the callback
    /// passes 0.
    /// </summary>
    void ShowWolf(float additionalDelay = 0.0f)
    {
        WolfPackData data = _wolfpackManager.GetWolfAttributes(_currentWolfID);
        if (_currentWolf != null)
        {
            HidePreviousWolf();
        }
        else
        {
            // For example, the first selection after enabling gives _tweenInDelay + 0.8 with the
            // default _initialDelay.
            float delay = _tweenInDelay + additionalDelay;
            alpha = 0;
            // GetCurrentWolf returns null when no name matches, so the next statement needs a wolf
            // named after the data's prfabName plus "_ui".
            _currentWolf = GetCurrentWolf(data.prfabName);
            _currentWolf.SetActive(true);
            // The model must have a direct child named "Mesh" with a renderer. Its shared material
            // is the one whose "Alpha" is driven.
            GameObject mesh = _currentWolf.transform.Find("Mesh").gameObject;
            _currentWolfMaterial = mesh.renderer.sharedMaterial;
            _currentWolfMaterial.SetFloat("Alpha", alpha);
            HOTween.To(this, _tweenInDuration, new TweenParms().Prop("alpha", 1f).Ease(EaseType.EaseOutSine).Delay(delay).
                                                                    OnUpdate(UpdateAlpha));
        }
    }
    #endregion

    #region HidePreviousWolf()
    void HidePreviousWolf()
    {
        // Captures the ID in force when the fade-out starts and hands it to OnWolfFadedOut. That
        // callback writes it back before showing the wolf.
        int wolfID = _currentWolfID;
        _currentWolfMaterial.SetFloat("Alpha", alpha);
        HOTween.To(this, _tweenOutDuration, new TweenParms().Prop("alpha", 0f).Ease(EaseType.EaseOutSine).Delay(_tweenOutDelay).
                                                                OnUpdate(UpdateAlpha).
                                                                OnComplete(OnWolfFadedOut, wolfID));
    }
    #endregion

    #region OnWolfFadedOut(TweenEvent tweenEvent)
    void OnWolfFadedOut(TweenEvent tweenEvent)
    {
        DisableWolf(); //disable current wolf

        // parms holds the extra arguments given to OnComplete, so index 0 is the wolfID boxed in
        // HidePreviousWolf.
        int prevWolfID = (int)(tweenEvent.parms as object[])[0];
        _currentWolfID = prevWolfID;
        ShowWolf(0);
    }
    #endregion

    #region DisableWolf()
    void DisableWolf()
    {
        if (_currentWolf != null)
        {
            _currentWolf.SetActive(false);
            _currentWolf = null;
            _currentWolfMaterial = null;
        }
    }
    #endregion

    #region UpdateAlpha()
    void UpdateAlpha()
    {
        // Tweens started elsewhere can still update after DisableWolf has cleared the material,
        // and this check skips those updates.
        if (_currentWolfMaterial)
        {
            _currentWolfMaterial.SetFloat("Alpha", alpha);
        }
    }
    #endregion

    #region GetCurrentWolf(string prefabName)
    GameObject GetCurrentWolf(string prefabName)
    {
        // For example, a prfabName "X" is looked up as "X_ui". The first wolf whose name matches
        // is returned.
        prefabName += "_ui";
        foreach (GameObject wolf in _wolves)
        {
            if (wolf.name == prefabName)
            {
                return wolf;
            }
        }
        Debug.LogWarning("♦ (WolfSelect3DWolves) Show not be here. Cound not find a prefab to match the name in the JSON file: " + prefabName);
        return null;
    }
    #endregion

    #region OnWolfChanged(int pageID)
    void OnWolfChanged(int pageID)
    {
        // WolfSelectMenu sends -1 for a locked page. That branch fades the model out but does not
        // disable it, so _currentWolf stays set. The next unlocked pick then goes through
        // HidePreviousWolf from an alpha near zero.
        if (pageID >= 0)
        {
            _currentWolfID = pageID;
            if (_first)
            {
                ShowWolf(_initialDelay);
                _first = false;
            }
            else
            {
                ShowWolf(0);
            }
        }
        else
        {
            if (_currentWolfMaterial)
            {
                _currentWolfMaterial.SetFloat("Alpha", alpha);
                HOTween.To(this, _tweenOutDuration, new TweenParms().Delay(_tweenOutDelay).Prop("alpha", 0f).Ease(EaseType.EaseOutSine).
                                                                            OnUpdate(UpdateAlpha));
            }
        }
    }
    #endregion
    
    #region OnClose()
    void OnClose()
    {
        // Unlike Hide, this fade-out starts at once with no _tweenOutDelay and does not sync the
        // material first.
        HOTween.To(this, _tweenOutDuration, new TweenParms().Prop("alpha", 0f).Ease(EaseType.EaseOutSine).
                                                                    OnUpdate(UpdateAlpha).
                                                                    OnComplete(DisableWolf));
    }
    #endregion

    #region Show/HidePopup
    void OnPopupOpen()
    {
        // Gestures stay off until OnPopupClose turns them on again.
        _guesturDetector.isEnabled = false;
        OnClose();
    }

    void OnPopupClose()
    {
        _guesturDetector.isEnabled = true;
        // Show fades in the wolf for _currentWolfID, or cross-fades if a model is still active.
        Show();
    }
    #endregion
}
}
