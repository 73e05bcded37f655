/*
 * Loads every training level from the TrainingData_Container resource and indexes it by id and by
 * group. It then works out crowns and unlocks from the player's saved progress. LoadData must run
 * before the lookups. UpdateCrown sorts the shared model list and rewrites each model's crown and
 * unlock flags in place.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

[Serializable]
public class TrainingManager : IManager
{
    /// <summary>
    /// Shown read-only in the inspector, and equal to the number of levels after LoadData.
    /// </summary>
    [SerializeField, ReadOnly]
    private int                                         _count;
    private Dictionary<String, TrainingData_Editor>     _trainingDatas      = new Dictionary<String, TrainingData_Editor>();
    private List<TrainingModel>                         _trainingModels     = new List<TrainingModel>();
    private Dictionary<int, List<TrainingModel>>        _trainingModelByGroup= new Dictionary<int, List<TrainingModel>>();
    
    public void LoadData()
    {
        // Clearing first lets LoadData run again without keeping earlier entries or hitting
        // duplicate keys.
        _trainingDatas.Clear();
        _trainingModels.Clear();
        _trainingModelByGroup.Clear();
        TrainingData_Container  container   = Resources.Load<TrainingData_Container>("TrainingData_Container");
        List<TrainingSectionAsset>      sections    = container.SectionData;
        for (int i = 0; i < sections.Count; i++)
        {
            LoadTrainingSection(sections[i]);
        }
        _count      = _trainingDatas.Count;
    }

    public void LoadTrainingSection(TrainingSectionAsset section)
    {
        String  header          = section.Id;
        List<TrainingData_Editor>   data        = section.TrainingData;

        for (int i = 0; i < data.Count; i++)
        {
            // An id is the section Id, a dot and the index in the section. TrainingModel reads the
            // group and sub from the second and third dot-separated parts, so a section Id "T.3"
            // yields "T.3.0" and "T.3.1" in group 3.
            String  id = header + "." + i;
            TrainingData_Editor train_data = data[i];
            TrainingModel   model= new TrainingModel(train_data, id);
            int     groupId     = model._groupId;
            List<TrainingModel> models      = null;

            // Dictionary.Add throws on a duplicate id, such as when two sections share an Id.
            _trainingDatas.Add(id, train_data);
            _trainingModels.Add(model);
            _trainingModelByGroup.TryGetValue(groupId, out models);
            if (models == null)
            {
                models      = new List<TrainingModel>();
                _trainingModelByGroup.Add(groupId, models);
            }
            models.Add(model);
        }
    }

    public List<int>    TrainingGroups
    {
        get
        {
            // Returns a sorted copy of the keys.
            List<int>   groups  = new List<int>(_trainingModelByGroup.Keys);
            groups.Sort();
            return groups;
        }
    }

    public void UpdateCrown()
    {
        _trainingModels.Sort((TrainingModel a, TrainingModel b)=>
        {
            if (a._groupId != b._groupId)
            {
                return a._groupId.CompareTo(b._groupId);
            }
            return a._subId.CompareTo(b._subId);
        });
        bool    unlockNext  = true;
        for (int i = 0; i < _trainingModels.Count; i++)
        {
            TrainingModel       model   = _trainingModels[i];
            // Missing saved progress counts as zero crowns.
            TrainingProgressData    prog= Player.GetData<TrainingProgressData>(model._id);
            int     crown   = 0;
            if (prog != null)
            {
                crown       = prog.Score;
            }
            model._crown    = crown;
            // A level is unlocked if it has crowns or the one before it, in group and sub order,
            // has crowns, and the first level is always unlocked. Crowns of 2, 0, 0 give unlocked,
            // unlocked, locked, and the chain runs across group borders.
            model._unlock   = crown > 0 || unlockNext;
            unlockNext      = crown > 0;
        }

    }

    public List<TrainingModel>  GetTrainingModel(int groupId)
    {
        List<TrainingModel> model   = null;
        // An unknown group gives null, and a known group returns the stored list itself.
        _trainingModelByGroup.TryGetValue(groupId, out model);
        return model;
    }

    public TrainingData_Editor  GetTrainingData(string trainingId)
    {
        TrainingData_Editor    train   = null;
        _trainingDatas.TryGetValue(trainingId, out train);
        return train;
    }

}

public class  TrainingModel
{
    public  string  _id         = String.Empty;
    public int      _groupId;
    public int      _subId;
    public bool     _unlock;
    public int      _crown;
    
    private TrainingData_Editor _data;

    public TrainingModel(TrainingData_Editor data, string id)
    {
        _data   = data;
        _id     = id;
        string[]    subIds     = _id.Split('.');
        // A part that does not parse as an int leaves the value at 0.
        int.TryParse(subIds[1], out _groupId);
        int.TryParse(subIds[2], out _subId);
    }

    public TrainingData_Editor Data
    {
        get
        {
            return _data;
        }
    }
}
