/*
 * Describes a sorting request (team, class and sort keys) and reduces it to an int Id used to key
 * the sorted lists.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CharSortingValue
{
    int _hashId;
    Team _team;
    public CharClass _charClass;
    public List<CharSortingType> _sortingTypes;

    public Team Team { get { return _team; } set { _team = value; } }
    /// <summary>
    /// Built on first read from the enum numbers joined as text: team 1, class 2 and keys 3 and 0
    /// give "1230", which is hashed and cached. Later edits to Team or the keys do not change it.
    /// </summary>
    public int Id
    {
        get
        {
            if (this._hashId != 0)
                return _hashId;

            string txt = string.Empty;
            txt += (int)_team + string.Empty + (int)_charClass;
            for (int i = 0, imax = _sortingTypes.Count; i < imax; ++i)
            {
                CharSortingType sortingType = _sortingTypes[i];
                int sortingTypeInt = (int)sortingType;
                txt += sortingTypeInt;
            }

            _hashId = txt.GetHashCode();
            return _hashId;
        }
    }
}
