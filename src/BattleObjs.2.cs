/// <summary>
/// Indexes the characters of a battle three ways: by id, by team in insertion order (both as
/// characters and as ids), and by team and group number. AddChar and RemoveChar keep all of these
/// indexes in step. The getters hand out the internal lists themselves, so callers see later
/// changes, and any edit a caller makes alters the index.
/// </summary>
public class BattleObjs {
    /// <summary>
    /// Keyed by Character.Id. A second AddChar with the same id replaces this entry but still
    /// appends to the team and group lists.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, Character> _charById = new System.Collections.Generic.Dictionary<int, Character>();
    private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<Character>> _playerCharsByGroup = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<Character>>();
    private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<Character>> _enemyCharsByGroup = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<Character>>();
    private System.Collections.Generic.List<int> _playerCharIds = new System.Collections.Generic.List<int>();
    private System.Collections.Generic.List<int> _enemyCharIds = new System.Collections.Generic.List<int>();
    private System.Collections.Generic.List<Character> _playerChars = new System.Collections.Generic.List<Character>();
    private System.Collections.Generic.List<Character> _enemyChars = new System.Collections.Generic.List<Character>();

    public System.Collections.Generic.List<int> PlayerCharIds { get { return _playerCharIds; } }
    public System.Collections.Generic.List<int> EnemyCharIds { get { return _enemyCharIds; } }
    public System.Collections.Generic.List<Character> PlayerChars { get { return _playerChars; } }
    public System.Collections.Generic.List<Character> EnemyChars { get { return _enemyChars; } }

    public BattleObjs() { }

    public void AddChar(Character character) {
        int charId = character.Id;
        int groupId = character.GroupId;
        Team team = character.Team;
        _charById[charId] = character;
        // Any Team other than Player is filed with the enemies. Team and GroupId are read once, at
        // the moment of adding.
        if (team == Team.Player) {
            _playerChars.Add(character);
            _playerCharIds.Add(charId);
        } else {
            _enemyChars.Add(character);
            _enemyCharIds.Add(charId);
        }
        AddCharToGroup(team, character, groupId);
    }

    /// <summary>
    /// Removes the character from both teams' lists without checking its Team. Group removal,
    /// however, needs Team and GroupId to still match the values they had when the character was
    /// added.
    /// </summary>
    public void RemoveChar(Character character) {
        int charId = character.Id;
        _charById.Remove(charId);
        _enemyCharIds.Remove(charId);
        _playerCharIds.Remove(charId);
        _enemyChars.Remove(character);
        _playerChars.Remove(character);
        RemoveCharFromGroup(character);
    }

    public bool HasChar(int charId) {
        return _charById.ContainsKey(charId);
    }

    public Character GetChar(int charId) {
        Character character = null;
        _charById.TryGetValue(charId, out character);
        return character;
    }

    public System.Collections.Generic.List<int> GetCharIds(Team team) {
        // Any team other than Enemy yields the player list.
        if (team == Team.Enemy) {
            return _enemyCharIds;
        }
        return _playerCharIds;
    }

    public System.Collections.Generic.List<Character> GetChars(Team team) {
        if (team == Team.Enemy) {
            return _enemyChars;
        }
        return _playerChars;
    }

    public System.Collections.Generic.List<Character> GetCharsFromGroup(Team team, int groupIndex) {
        System.Collections.Generic.List<Character> chars = null;
        var groups = team == Team.Player ? _playerCharsByGroup : _enemyCharsByGroup;
        groups.TryGetValue(groupIndex, out chars);
        // An unknown group yields a fresh empty list that is not stored, so adding to it registers
        // nothing.
        if (chars == null) {
            chars = new System.Collections.Generic.List<Character>();
        }
        return chars;
    }

    private void AddCharToGroup(Team team, Character character, int groupIndex) {
        System.Collections.Generic.List<Character> chars = null;
        var groups = team == Team.Player ? _playerCharsByGroup : _enemyCharsByGroup;
        groups.TryGetValue(groupIndex, out chars);
        // Group lists are created on first use and stay in the dictionary after they become empty.
        if (chars == null) {
            chars = new System.Collections.Generic.List<Character>();
            groups[groupIndex] = chars;
        }
        chars.Add(character);
    }

    /// <summary>
    /// Returns how many characters remain in the group, or 0 when the group was never created;
    /// RemoveChar ignores this value.
    /// </summary>
    private int RemoveCharFromGroup(Character character) {
        System.Collections.Generic.List<Character> chars = null;
        Team team = character.Team;
        int groupId = character.GroupId;
        var groups = team == Team.Player ? _playerCharsByGroup : _enemyCharsByGroup;
        groups.TryGetValue(groupId, out chars);
        if (chars != null) {
            chars.Remove(character);
            return chars.Count;
        }
        return 0;
    }
}
