/*
 * The scenes opened through PushScene, each with the bundle it was opened with, the newest last.
 * A scene is loaded by the name of its SceneType. The stack changes before the load, so the
 * controller of the scene being loaded reads its own bundle from Bundle in Awake. It lives on a
 * DontDestroyOnLoad object made on first use, so it outlasts the scenes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneStackManager : MonoBehaviour
{
    private static SceneStackManager _instance;

    private readonly List<KeyValuePair<SceneType, BundleData>> _scenes = new List<KeyValuePair<SceneType, BundleData>>();

    public static SceneStackManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("SceneStackManager").AddComponent<SceneStackManager>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    /// <summary>
    /// The bundle of the scene on top, null when it was pushed without one or nothing was pushed.
    /// </summary>
    public BundleData Bundle
    {
        get { return _scenes.Count > 0 ? _scenes[_scenes.Count - 1].Value : null; }
    }

    public void PushScene(SceneType sceneType, BundleData bundleData)
    {
        _scenes.Add(new KeyValuePair<SceneType, BundleData>(sceneType, bundleData));
        SceneManager.LoadScene(sceneType.ToString());
    }

    /// <summary>
    /// Goes back to the scene below the top one, with the bundle it had; does nothing without one.
    /// </summary>
    public void PopScene()
    {
        if (!HasBackScene())
        {
            return;
        }
        _scenes.RemoveAt(_scenes.Count - 1);
        SceneManager.LoadScene(_scenes[_scenes.Count - 1].Key.ToString());
    }

    public bool HasBackScene()
    {
        return _scenes.Count > 1;
    }
}
