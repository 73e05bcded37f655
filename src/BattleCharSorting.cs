/*
 * Keeps ordered views of each team's characters, one per registered CharSortingValue. Register
 * reserves a slot keyed by the value's Id, DoSorting later fills each slot with the team's
 * characters from BattleObjs and bubble-sorts them by the value's keys, and GetCharacters hands
 * the result out. SetBattleObjs must be called before DoSorting, which otherwise fails on a null
 * BattleObjs.
 */
using Sirenix.Serialization;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class BattleCharSorting
{
    BattleObjs _battleObjs;
    Dictionary<int, ConstList<Character>> _charBySortingType = new Dictionary<int, ConstList<Character>>();
    Dictionary<int, CharSortingValue> _sortingValueById = new Dictionary<int, CharSortingValue>();
    /// <summary>
    /// Registered ids in first-registration order, which is the order DoSorting handles them in.
    /// </summary>
    List<int> _values = new List<int>();

    public BattleCharSorting()
    {
    }

    public void SetBattleObjs(BattleObjs battleObjs)
    {
        _battleObjs = battleObjs;
    }

    /// <summary>
    /// A second registration with the same Id keeps the first value and its slot, adding nothing.
    /// </summary>
    public void Register(CharSortingValue sortingValue)
    {
        int id = sortingValue.Id;

        ConstList<Character> values = null;
        _charBySortingType.TryGetValue(id, out values);

        if (values == null)
        {
            values = new ConstList<Character>();
            _values.Add(id);
            _charBySortingType.Add(id, values);
        }

        if (!_sortingValueById.ContainsKey(id))
        {
            _sortingValueById.Add(id, sortingValue);
        }
    }

    /// <summary>
    /// Returns null for a value never registered, and an empty list for one registered but not yet
    /// sorted.
    /// </summary>
    public ConstList<Character> GetCharacters(CharSortingValue sortingValue)
    {
        ConstList<Character> values = null;
        _charBySortingType.TryGetValue(sortingValue.Id, out values);
        return values;
    }

    public void DoSorting()
    {
        for (int i = 0, imax = _values.Count; i < imax; ++i)
        {
            int sortingValueId = _values[i];
            CharSortingValue sortingValue = _sortingValueById[sortingValueId];
            Team team = sortingValue.Team;
            CharClass charClass = sortingValue._charClass;
            List<CharSortingType> sortingTypes = sortingValue._sortingTypes;

            // GetChars refills and returns one shared list per team, so its characters are copied
            // into this sorting value's own list before sorting.
            ConstList<Character> chars = _battleObjs.GetChars(team);

            ConstList<Character> sorted = _charBySortingType[sortingValueId];
            sorted.Unlock();
            sorted.Clear();

            if (chars != null)
            {
                for (int j = 0; j < chars.Count; ++j)
                {
                    if (charClass == CharClass.None || chars[j].CharClass == charClass)
                        sorted.Add(chars[j]);
                }
                Sort(sorted, sortingTypes);
            }
            sorted.Lock();
        }
    }

    void Filter_By_Class(CharClass charClass, ref List<Character> chars)
    {
        if (charClass == CharClass.None)
            return;

        int i = 0;
        while (i < chars.Count)
        {
            Character character = chars[i];
            if (character.CharClass == charClass)
            {
                ++i;
            }
            else
            {
                chars.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Repeats adjacent-swap passes until a pass makes no swap; swapping only on a strictly
    /// positive result keeps equal characters in their original relative order.
    /// </summary>
    void Sort(ConstList<Character> chars, List<CharSortingType> sortingTypes)
    {
        bool hasChanged = false;
        do
        {
            hasChanged = false;
            for (int i = 0; i < chars.Count - 1; ++i)
            {
                Character a_char = chars[i];
                Character b_char = chars[i + 1];
                int compareResult = Compare(a_char, b_char, sortingTypes);
                if (compareResult > 0)
                {
                    chars[i + 1] = a_char;
                    chars[i] = b_char;
                    hasChanged = true;
                }
            }
        } while (hasChanged);
    }

    /// <summary>
    /// Sorting types are tried in list order, and the first key on which the two differ decides; a
    /// positive result puts a after b. Example with Group_Asc then HP_Desc: both in group 2, a at
    /// 50 HP and b at 80, the groups tie, HP_Desc returns 80 - 50 = 30, so the pair swaps and b
    /// comes first.
    /// </summary>
    int Compare(Character a, Character b, List<CharSortingType> sortingTypes)
    {
        for (int i = 0, imax = sortingTypes.Count; i < imax; ++i)
        {
            CharSortingType sortingType = sortingTypes[i];

            switch (sortingType)
            {
                case CharSortingType.Group_Asc:
                case CharSortingType.Group_Desc:
                    if (a.GroupId != b.GroupId)
                    {
                        return sortingType == CharSortingType.Group_Asc ? a.GroupId - b.GroupId : b.GroupId - a.GroupId;
                    }
                    break;

                case CharSortingType.HP_Asc:
                case CharSortingType.HP_Desc:
                    if (a.Health.Hp != b.Health.Hp)
                    {
                        return sortingType == CharSortingType.HP_Asc ? a.Health.Hp - b.Health.Hp : b.Health.Hp - a.Health.Hp;
                    }
                    break;
                
                case CharSortingType.MaxHP_Asc:
                case CharSortingType.MaxHP_Desc:
                    if (a.Health.MaxHp != b.Health.MaxHp)
                    {
                        return sortingType == CharSortingType.MaxHP_Asc ? a.Health.MaxHp - b.Health.MaxHp : b.Health.MaxHp - a.Health.MaxHp;
                    }
                    break;
            }
        }

        // Zero when every key ties or the key list is empty, which leaves the pair as it was.
        return 0;
    }
}
