/*
 * Flattens every training section's entries into one dictionary for master-data export.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

/// <summary>
/// 트레이닝 데이터 컨테이너
/// </summary>
public class TrainingData_Container : SerializedScriptableObject, ISyncMasterdata
{
    public List<TrainingSectionAsset> SectionData;

    public SyncMasterdataController SyncController;

    public object GetDataObject()
    {
        Dictionary<string, TrainingData_Editor> trainingDataNodes = new Dictionary<string, TrainingData_Editor>();

        for (int n = 0; n < SectionData.Count; n++)
        {
            var section = SectionData[n];

            for (int i = 0; i < section.TrainingData.Count; i++)
            {
                // Section "s1" with three entries gives the keys "s1.0", "s1.1" and "s1.2". A
                // repeated key keeps the later entry.
                var key = section.Id + "." + i;
                trainingDataNodes[key] = section.TrainingData[i];
            }
        }

        return trainingDataNodes;
    }
}
