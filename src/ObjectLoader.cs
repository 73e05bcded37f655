/*
 * Spawns each prefab listed in an ObjectAsset once its delay, in real seconds since Awake, has
 * passed, checking in Awake and every frame. It destroys its own GameObject when none are left.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System;

public class ObjectLoader : MonoBehaviour
{
    [InlineEditor(InlineEditorModes.GUIOnly)]
    [SerializeField] private ObjectAsset _objAsset;

    private List<ObjectAsset.ObjectData> _objs = new List<ObjectAsset.ObjectData>();
    private float _startTime;

    private void Awake()
    {
        Debug.Log("Awake time: " + Time.realtimeSinceStartup);
        SceneManager.sceneLoaded += SceneManagerOnSceneLoaded;
        _startTime = Time.realtimeSinceStartup;

        if (_objAsset != null)
        {
            // Copied into its own list, so removing entries leaves the asset untouched. With no
            // asset, Check destroys the object at once.
            _objs.AddRange(_objAsset.Objects);
        }
        Check();
    }

    private void SceneManagerOnSceneLoaded(Scene arg0, LoadSceneMode loadSceneMode)
    {
        Debug.Log("Scene load: " + Time.realtimeSinceStartup);
    }

    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= SceneManagerOnSceneLoaded;
    }

    void Start()
    {

    }

    void Update()
    {
        Check();
    }

    private void Check()
    {
        // realtimeSinceStartup ignores Time.timeScale, so delays still elapse when timeScale is 0.
        float curTime = Time.realtimeSinceStartup - _startTime;

        int i = 0;
        while (i < _objs.Count)
        {
            if (_objs[i]._delayLoad <= curTime)
            {
                if (_objs[i]._prefab != null)
                {
                    Instantiate(_objs[i]._prefab);
                }
                // Due entries are removed even with no prefab. i stays put so the shifted next
                // entry is checked.
                _objs.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }

        if (_objs.Count == 0)
        {
            Destroy(this.gameObject);
        }
    }
}
