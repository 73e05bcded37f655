/*
 * Base class for scene controllers built on Unity's MonoBehaviour. It turns Unity's Awake, Start,
 * Update and OnDestroy callbacks into the virtual OnAwake, OnStart, OnUpdate and OnDestroying
 * hooks, and hands OnAwake the bundle data taken from the shared scene stack manager. Subclasses
 * name a preferred layer type, usually in OnAwake, and get OnPreferredLayerLoaded when a matching
 * layer reports in through NotifyLayerLoaded. Scene changes go through the scene stack, optionally
 * behind a loading fade. A delayed coroutine then decides which input modules stay, based on the
 * _useTouchSctipt flag that subclasses set before it is read.
 */
using BRIVETO.Sound;
using BRIVETO.UI;
using BRIVETO.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BaseController : MonoBehaviour
{
    /// <summary>
    /// Read only by DelayCheckTouch three frames after Start, so a value set in OnAwake or OnStart
    /// takes effect.
    /// </summary>
    protected bool _useTouchSctipt = false;
    protected SceneStackManager _sceneStackManager;

    /// <summary>
    /// Reassigned in every Awake, so Controller returns whichever controller awakened last.
    /// </summary>
    private static BaseController _current = null;

    private Type _preferredLayerType;

    private void Awake()
    {
        _current = this;

        _sceneStackManager = SceneStackManager.Instance;
        BundleData bundleData = _sceneStackManager.Bundle;
        // The stack manager is fetched before OnAwake runs, so subclasses can use it and the
        // bundle inside their hook.
        OnAwake(bundleData);
    }
    private void Start()
    {
        // The coroutine begins with a yield, so OnStart always runs before any input module is
        // removed.
        StartCoroutine(DelayCheckTouch());
        OnStart();
    }
    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
            OnBackPressed();

        OnUpdate();
    }
    private void OnDestroy()
    {
        OnDestroying();
    }

    /// <summary>
    /// Awake
    /// </summary>
    protected virtual void OnAwake(BundleData bundleData)
    {

    }
    /// <summary>
    /// Start
    /// </summary>
    protected virtual void OnStart()
    {

    }
    /// <summary>
    /// Update
    /// </summary>
    protected virtual void OnUpdate()
    {

    }
    /// <summary>
    /// OnDestroy
    /// </summary>
    protected virtual void OnDestroying()
    {

    }
    /// <summary>
    /// Layer is invoked when finished its construction
    /// </summary>
    /// <param name="layer"></param>
    protected virtual void OnPreferredLayerLoaded(Layer layer)
    {

    }

    #region Main
    /// <summary>
    /// Controller Current
    /// </summary>
    public static BaseController Controller
    {
        get { return _current; }
    }

    /// <summary>
    /// Set type of preferred Layer.
    /// If that layer is loaded successfully.
    /// OnPreferredLayerLoaded() function will be called.
    /// </summary>
    /// <param name="type">type of Layer.</param>
    public void SetPreferredLayerType(Type type)
    {
        _preferredLayerType = type;
    }
    public void NotifyLayerLoaded(Layer layer)
    {
        Type type = layer.GetType();
        // Walks from the layer's runtime type up its base classes, checking at most ten types and
        // comparing exact types only. For example, with BattleLayer preferred, a layer whose class
        // derives from BattleLayer misses on the first pass and matches on the second. A null
        // preferred type never matches, because the loop stops on a null base type before
        // comparing it.
        for (int i = 0; i < 10; ++i)
        {
            if (_preferredLayerType == type)
            {
                OnPreferredLayerLoaded(layer);
                break;
            }
            else
            {
                type = type.BaseType;
                if (type == null)
                    break;
            }
        }
    }
    #endregion

    protected virtual void OnBackPressed()
    {

    }

    public void LoadScene(SceneType sceneType, bool animated = true, BundleData bundleData = null)
    {
        if (!animated)
        {
            _sceneStackManager.PushScene(sceneType, bundleData);
        }
        else
        {
            // The push waits for the fade-in callback, whose result argument is ignored; with
            // animated false the scene is pushed at once.
            LoadingEffect.Default.FadeIn((result) =>
            {
                _sceneStackManager.PushScene(sceneType, bundleData);
            });
        }
    }
    public void PopScene()
    {
        // Unlike LoadScene, popping always fades first.
        LoadingEffect.Default.FadeIn((result) =>
        {
            _sceneStackManager.PopScene();
        });
    }
    public bool HasBackScene()
    {
        return _sceneStackManager.HasBackScene();
    }
    public void BackScene()
    {
        OnBackScene();
    }
    protected virtual void OnBackScene()
    {
        // Default back handling pops only when the stack has a scene to return to; subclasses may
        // override it.
        if (HasBackScene())
            PopScene();
    }

    private IEnumerator DelayCheckTouch()
    {
        yield return null;
        yield return null;
        yield return null;

        /* Make sure propert input module */
        Scene scene = SceneManager.GetActiveScene();
        // Only root objects of the active scene are searched, and the first one carrying an
        // EventSystem supplies both input modules.
        GameObject[] goes = scene.GetRootGameObjects();
        var standardLayer = Camera.main.GetComponent<TouchScript.Layers.StandardLayer>();
        TouchScript.Layers.UI.TouchScriptInputModule touchScriptInput = null;
        UnityEngine.EventSystems.StandaloneInputModule standaloneInput = null;
        for (int i = 0; i < goes.Length; ++i)
        {
            GameObject go = goes[i];
            UnityEngine.EventSystems.EventSystem ev = go.GetComponent<UnityEngine.EventSystems.EventSystem>();
            if (ev != null)
            {
                standaloneInput = go.GetComponent<UnityEngine.EventSystems.StandaloneInputModule>();
                touchScriptInput = go.GetComponent<TouchScript.Layers.UI.TouchScriptInputModule>();
                break;
            }
        }

        // Without TouchScript, its camera layer and its UI input module are removed and the
        // standalone module stays. With TouchScript, the standalone module is removed only when
        // both modules were found.
        if (!_useTouchSctipt)
        {
            if (standardLayer != null)
                Destroy(standardLayer);
            if (touchScriptInput != null)
                Destroy(touchScriptInput);
        }
        else if (touchScriptInput != null && standaloneInput != null)
        {
            Destroy(standaloneInput);
        }

        yield return null;
    }
}
