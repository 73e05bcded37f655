/// <summary>
/// Sorting key for characters of one team and class. Id builds a string from the team, class and
/// sorting-type numbers, hashes it and caches the hash.
/// </summary>
[System.Serializable]
public class CharSortingValue {
    public Team Team { get { return _team; } set { _team = value; } }

    public int Id {
        get {
            // The cached hash is returned even if Team or the sorting types change after the first
            // read; a value of zero counts as not yet computed.
            if (_hashId != 0) {
                return _hashId;
            }
            string key = string.Empty;
            // Example: team 1, class 2 and sorting types 3 and 0 give the key "1230".
            key = string.Concat(new object[] { key, (int)_team, string.Empty, (int)_charClass });
            for (int i = 0, count = _sortingTypes.Count; i < count; i++) {
                key += (int)_sortingTypes[i];
            }
            _hashId = key.GetHashCode();
            return _hashId;
        }
    }

    public CharSortingValue() { }

    private int _hashId;
    private Team _team;
    public CharClass _charClass;
    public System.Collections.Generic.List<CharSortingType> _sortingTypes;
}
