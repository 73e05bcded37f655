/*
 * The prefabs an ObjectLoader creates, each after its own delay in seconds from the loader's Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectAsset : ScriptableObject
{
    public List<ObjectData> Objects = new List<ObjectData>();

    [Serializable]
    public class ObjectData
    {
        public float _delayLoad;
        public GameObject _prefab;
    }
}
