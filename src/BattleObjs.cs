/*
 * Registry of the characters in a battle. AddChar files each character under its id, in its team's
 * character and id lists, and in its team's group map; RemoveChar undoes all of these, and the
 * getters read them back. Battle models are kept separately, by uid and team, through
 * AddCharBattle. Team and GroupId are read from the character both when it is added and when it is
 * removed, so they must not change while it is registered.
 */
using Newtonsoft.Json;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

public class BattleObjs
{
    private System.Collections.Generic.Dictionary<int, Character> _charById = new Dictionary<int, Character>();
    private System.Collections.Generic.Dictionary<int, CharBattleModel> _charBattleById = new Dictionary<int, CharBattleModel>();
    private Dictionary<int, List<Character>> _playerCharsByGroup = new Dictionary<int, List<Character>>();
    private Dictionary<int, List<Character>> _enemyCharsByGroup = new Dictionary<int, List<Character>>();
    private List<int> _playerCharIds = new List<int>();
    private List<int> _enemyCharIds = new List<int>();
    private List<Character> _playerChars = new List<Character>();
    private List<Character> _enemyChars = new List<Character>();
    private List<CharBattleModel> _playerBattleChars = new List<CharBattleModel>();
    private List<CharBattleModel> _enemyBattleChars = new List<CharBattleModel>();
    private ConstList<Character> _constPlayerChars = new ConstList<Character>();
    private ConstList<Character> _constEnemyChars = new ConstList<Character>();

    /// <summary>
    /// These return the live lists, so callers that change them change the registry.
    /// </summary>
    public List<int> PlayerCharIds { get { return _playerCharIds; } }
    public List<int> EnemyCharIds { get { return _enemyCharIds; } }
    public List<Character> PlayerChars { get { return _playerChars; } }
    public List<Character> EnemyChars { get { return _enemyChars; } }

    public BattleObjs()
    {
    }

    public void AddChar(Character character)
    {
        int charId = character.Id;
        int groupId = character.GroupId;
        Team team = character.Team;

        // The indexer replaces an entry with the same id, but the list adds below still append, so
        // adding a character twice leaves it twice in its team lists and its group.
        _charById[charId] = character;

        // Any team other than Player is filed on the enemy side.
        if (team == Team.Player)
        {
            _playerChars.Add(character);
            _playerCharIds.Add(charId);
        }
        else
        {
            _enemyChars.Add(character);
            _enemyCharIds.Add(charId);
        }
        AddCharToGroup(team, character, groupId);
    }

    public void AddCharBattle(CharBattleModel charBattleModel)
    {
        // Keyed by _charUid; a model with an existing uid replaces the map entry yet is appended
        // to its team list again.
        _charBattleById[charBattleModel._charUid] = charBattleModel;
        if (charBattleModel._team == Team.Player)
        {
            _playerBattleChars.Add(charBattleModel);
        }
        else
        {
            _enemyBattleChars.Add(charBattleModel);
        }
    }

    /// <summary>
    /// Removes from both teams' lists without checking the team; List.Remove does nothing where the
    /// character is absent.
    /// </summary>
    public void RemoveChar(Character character)
    {
        int charId = character.Id;
        _charById.Remove(charId);
        _enemyCharIds.Remove(charId);
        _playerCharIds.Remove(charId);
        _enemyChars.Remove(character);
        _playerChars.Remove(character);
        RemoveCharFromGroup(character);
    }

    public bool HasChar(int charId)
    {
        return _charById.ContainsKey(charId);
    }

    public Character GetChar(int charId)
    {
        Character character = null;
        _charById.TryGetValue(charId, out character);
        return character;
    }

    public CharBattleModel GetCharBattle(int charId)
    {
        CharBattleModel charBattleModel = null;
        _charBattleById.TryGetValue(charId, out charBattleModel);
        return charBattleModel;
    }

    public List<int> GetCharIds(Team team)
    {
        return team == Team.Player ? _playerCharIds : _enemyCharIds;
    }

    /// <summary>
    /// Unlocks the team's one reusable ConstList, copies the current members in and locks it again,
    /// so each call overwrites the instance returned earlier for that team.
    /// </summary>
    public ConstList<Character> GetChars(Team team)
    {
        if (team != Team.Player)
        {
            _constEnemyChars.Unlock();
            _constEnemyChars.CopyFrom(_enemyChars);
            _constEnemyChars.Lock();
            return _constEnemyChars;
        }

        _constPlayerChars.Unlock();
        _constPlayerChars.CopyFrom(_playerChars);
        _constPlayerChars.Lock();
        return _constPlayerChars;
    }

    /// <summary>
    /// Returns the stored group list itself, or, when the group has none, a new empty list that is
    /// not stored, so adding to that list registers nothing.
    /// </summary>
    public List<Character> GetCharsFromGroup(Team team, int groupIndex)
    {
        List<Character> charsGroup = null;
        Dictionary<int, List<Character>> charsByGroup = null;
        if (team == Team.Player)
            charsByGroup = _playerCharsByGroup;
        else
            charsByGroup = _enemyCharsByGroup;

        charsByGroup.TryGetValue(groupIndex, out charsGroup);
        if (charsGroup == null)
            charsGroup = new List<Character>();

        return charsGroup;
    }

    /// <summary>
    /// Creates the group's list on first use.
    /// </summary>
    private void AddCharToGroup(Team team, Character character, int groupIndex)
    {
        List<Character> charsGroup = null;
        Dictionary<int, List<Character>> charsByGroup = null;
        if (team == Team.Player)
            charsByGroup = _playerCharsByGroup;
        else
            charsByGroup = _enemyCharsByGroup;

        charsByGroup.TryGetValue(groupIndex, out charsGroup);
        if (charsGroup == null)
        {
            charsGroup = new List<Character>();
            charsByGroup[groupIndex] = charsGroup;
        }
        charsGroup.Add(character);
    }

    /// <summary>
    /// Looks the group up by the character's current GroupId; if that differs from the one it was
    /// added under, the character stays in its old group list. Returns the group's remaining count,
    /// or 0 when no list exists.
    /// </summary>
    private int RemoveCharFromGroup(Character character)
    {
        List<Character> charsGroup = null;
        Dictionary<int, List<Character>> charsByGroup = null;
        Team team = character.Team;
        int groupIndex = character.GroupId;

        if (team == Team.Player)
            charsByGroup = _playerCharsByGroup;
        else
            charsByGroup = _enemyCharsByGroup;

        charsByGroup.TryGetValue(groupIndex, out charsGroup);
        if (charsGroup != null)
        {
            charsGroup.Remove(character);
            return charsGroup.Count;
        }

        return 0;
    }
}
