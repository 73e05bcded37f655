/*
 * A tech id and its level, as a battle takes them: BattleDataManager keeps a list per team, and
 * ResearchManager one per player tech.
 */
using System;
using UnityEngine;

namespace BRIVETO.Data
{
    [Serializable]
    public class TechData
    {
        [SerializeField] private string _id;
        [SerializeField] private int _level;

        public TechData(string id, int level)
        {
            _id = id;
            _level = level;
        }

        public string Id
        {
            get { return _id; }
        }

        public int Level
        {
            get { return _level; }
        }

        public void SetLevel(int level)
        {
            _level = level;
        }
    }
}
