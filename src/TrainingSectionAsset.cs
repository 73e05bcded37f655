using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 트레이닝 구간 설정
/// </summary>
public class TrainingSectionAsset : SerializedScriptableObject
{
    /// <summary>
    /// Prefix for every exported key of this section's stages.
    /// </summary>
    public string Id;

    public List<TrainingData_Editor> TrainingData;
}
