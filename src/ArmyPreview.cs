/*
 * Lays out preview units for one team in formation rows. AddChar asks NodeManager for a free row
 * in a group, takes a node there, stores a CharacterPreviewData under the full charId and spawns a
 * CharacterPreview with team-specific graphics. It then reformats every known group with
 * OnNodeCoordUpdated as the callback, which turns each node's column and row into world positions
 * and a sprite sort order. RemoveChar and RemoveAllChar undo these steps, and `_charById` links
 * each unit to its node.
 */
using Formation;
using System.Collections.Generic;
using UnityEngine;

public class ArmyPreview : MonoBehaviour
{
    [SerializeField]
    protected Transform _pivot = null;
    [SerializeField]
    private float _unitX = 0f;
    [SerializeField]
    private float _unitY = 0f;
    [SerializeField]
    protected GameObject _charRef = null;
    [SerializeField]
    public Transform _charObjs = null;
    /// <summary>
    /// Sampled by column fraction to pull a node's last position back along x.
    /// </summary>
    [SerializeField]
    private AnimationCurve _curve = AnimationCurve.Linear(0f, 0f, 1f, 0f);

    public float UnitX
    {
        set { _unitX = value; }
    }

    public float UnitY
    {
        set { _unitY = value; }
    }

    /// <summary>
    /// Sets the x direction of rows; at the default 0 every row lands at the pivot's x.
    /// </summary>
    public float _sign = 0f;
    public BattleSide _side;
    public Team _team;
    public bool _running = false;

    private NodeManager _nodeManager = null;
    private List<int> _groupIds = new List<int>();
    private Dictionary<string, List<CharacterPreviewData>> _charById = new Dictionary<string, List<CharacterPreviewData>>();

    /// <summary>
    /// Counter for unit ids. Ids start at 1, and RemoveAllChar does not reset them.
    /// </summary>
    private int _sCharId = 0;

    void Awake()
    {
        _nodeManager = NodeManager.Instance;
    }

    public List<CharacterPreviewData> GetAllCharData()
    {
        List<CharacterPreviewData> result = new List<CharacterPreviewData>();

        foreach (List<CharacterPreviewData> charData in _charById.Values)
        {
            result.AddRange(charData);
        }

        return result;
    }

    public void AddChar(int groupId, int amount, int formUnit, string charId, CharacterAsset charAsset)
    {
        string[] splChar = charId.Split('.');
        string charTypeId = splChar[splChar.Length - 1];

        for (int i = 0; i < amount; ++i)
        {
            // A uid is used up even when no row is free and the unit is skipped.
            int charUid = ++_sCharId;

            // A negative result means the group has no row for a unit of this size, so that unit
            // is not created.
            int freeRow = _nodeManager.GetRowAvailable(_team, groupId, formUnit);

            if (freeRow >= 0)
            {
                // Create node
                Node node = _nodeManager.Obtain(_team, groupId);
                node.Row = freeRow;
                node.Col = 0;
                node.Space = formUnit;
                node.CharId = charUid;

                // Create character data
                CharacterPreviewData charPrevData = new CharacterPreviewData();
                charPrevData.CharId = charId;
                charPrevData.CharUid = charUid;
                charPrevData.Team = _team;
                charPrevData.Side = _side;
                charPrevData.Node = node;

                // The data is stored before its preview exists; the preview is attached two lines
                // below.
                AddCharData(charPrevData);

                // Create character game-object
                CharacterPreview charPreview = CreateCharObj(_team, _side, charUid, node, charAsset);
                charPrevData.Preview = charPreview;

                _nodeManager.FormatGroupLine(_team, groupId);

                if (!_groupIds.Contains(groupId))
                {
                    _groupIds.Add(groupId);
                }
            }
        }

        _nodeManager.CalcGroupOffset(_team);

        // Groups are reformatted in ascending id order after the team offsets are recomputed.
        _groupIds.Sort();

        for (int i = 0, count = _groupIds.Count; i < count; ++i)
        {
            int groupIndex = _groupIds[i];
            _nodeManager.Reformat(_team, groupIndex, OnNodeCoordUpdated);
        }
    }

    public void RemoveChar(int groupId, int amount, string typeId)
    {
        bool updated = false;
        for (int i = 0; i < amount; ++i)
        {
            // The key must be the full charId that AddChar used. Removal takes the most recently
            // added unit first.
            var list = GetCharObj(_team, typeId);
            // GetCharObj never returns null, so only the empty case skips. Extra iterations beyond
            // the units that exist do nothing.
            if (list == null || list.Count == 0) continue;
            int index = list.Count - 1;

            var charData = list[index];
            int charUid = charData.CharUid;
            Node node = charData.Node;
            int nodeId = node.Id;
            // The groupId argument is replaced by the node's own group.
            groupId = node.GroupId;

            list.RemoveAt(index);

            if (charData.Preview != null)
            {
                Destroy(charData.Preview.gameObject);
            }

            _nodeManager.DeleteNode(_team, groupId, nodeId);
            _nodeManager.FormatGroupLine(_team, groupId);
            updated = true;
        }

        _nodeManager.CalcGroupOffset(_team);
        _groupIds.Sort();

        // If nothing was removed, updated stays false and no reformat runs.
        if (updated && groupId != -1)
        {
            for (int i = 0, count = _groupIds.Count; i < count; ++i)
            {
                int groupIndex = _groupIds[i];
                _nodeManager.Reformat(_team, groupIndex, OnNodeCoordUpdated);
            }
        }
    }

    /// <summary>
    /// Passing false keeps the preview objects for the caller, while nodes and records are still
    /// removed.
    /// </summary>
    public void RemoveAllChar(bool destroyObject = true)
    {
        foreach (KeyValuePair<string, List<CharacterPreviewData>> pair in _charById)
        {
            List<CharacterPreviewData> charDataList = pair.Value;

            for (int i = 0, count = charDataList.Count; i < count; ++i)
            {
                CharacterPreviewData charData = charDataList[i];
                Node node = charData.Node;
                int groupId = node.GroupId;
                int nodeId = node.Id;

                if (charData.Preview != null)
                {
                    if(destroyObject)
                    {
                        Destroy(charData.Preview.gameObject);
                    }
                }

                _nodeManager.DeleteNode(_team, groupId, nodeId);
            }
        }

        // Every node is deleted one by one before NodeManager is cleared, then the records are
        // dropped.
        _nodeManager.Clear();
        _charById.Clear();
    }

    private CharacterPreview CreateCharObj(Team team, BattleSide side, int charId, Node node, CharacterAsset charAsset)
    {
        GameObject charObj = GameObject.Instantiate(_charRef);
        CharacterPreview charView = charObj.GetComponent<CharacterPreview>();
        GameObject charGraphicRef;
        // The node's random index picks a cached value, which is divided by 1000 before it is used
        // to choose the graphic variant.
        float randValue = RandomValueAsset.GetCacheValue(node.RandomIndex, 1) / 1000f;

        // The player gets blue graphics; the enemy gets red.
        if (_team == Team.Player)
        {
            charGraphicRef = charAsset.GenerateGraphicBlue(randValue);
        }
        else
        {
            charGraphicRef = charAsset.GenerateGraphicRed(randValue);
        }

        GameObject charGraphicObj = GameObject.Instantiate(charGraphicRef);
        // The graphic becomes a child of the preview, so it moves with it.
        charGraphicObj.transform.SetParent(charView.transform);

        Animator charGraphic = charGraphicObj.GetComponent<Animator>();
        charView._animator = charGraphic;

        // Passing false keeps the prefab's local transform under `_charObjs`.
        charObj.transform.SetParent(_charObjs, false);
        charObj.SetActive(true);

        charView.CharId = charId;
        charView.Node = node;
        charView.Team = team;
        charView.Side = side;

        // The name ends in " (P)" for the player and " (E)" for the enemy.
        charView.gameObject.name = charAsset.name + (team == Team.Player ? " (P)" : " (E)");

        // Units added while the army is running start the Run animation at half speed.
        if (_running)
        {
            charGraphic.speed = 0.5f;
            charGraphic.SetTrigger("Run");
        }

        return charView;
    }

    private void AddCharData(CharacterPreviewData charData)
    {
        Team team = charData.Team;
        string charId = charData.CharId;

        List<CharacterPreviewData> charDataList = null;
        // Units are grouped by their full charId, so one list holds every unit of that id.
        _charById.TryGetValue(charId, out charDataList);

        if (charDataList == null)
        {
            charDataList = new List<CharacterPreviewData>();
            _charById.Add(charId, charDataList);
        }

        charDataList.Add(charData);
    }

    private List<CharacterPreviewData> GetCharObj(Team team, string typeId)
    {
        List<CharacterPreviewData> result = null;
        _charById.TryGetValue(typeId, out result);

        if (result == null)
        {
            return new List<CharacterPreviewData>();
        }

        return result;
    }

    private void OnNodeCoordUpdated(float offsetRow, Node node)
    {
        Team team = node.Team;
        int nodeId = node.Id;
        int charId = node.CharId;
        int col = node.Col;
        int row = node.Row;
        int space = node.Space;
        int cellsPerRow = CellMatrix.CellsInRow;

        // Grid coordinates: x is the centre of the cells the unit spans and y is the row. Example:
        // col 0 with space 3 gives x 1.0.
        Vector3 position1 = new Vector3((float)col + (space - 1) * 0.5f, row, -1f);
        // Rows map to world x and columns to world y. Depth shrinks toward zero for later rows and
        // columns. Example: row 2, x 1.0 gives z -(1 - 0.2 - 0.002) = -0.798.
        Vector3 position2 = new Vector3(position1.y * _unitX * _sign, position1.x * _unitY, -(1 - position1.y / 10f - position1.x / 500f) );

        Vector3 position3 = _pivot.position + position2;
        Vector3 position4 = position3;

        // Example: column 3 with 6 cells per row gives t 0.5. With keys at 0 and 1, the curve is
        // read at 0.5.
        float t = (float)col / (float)cellsPerRow;

        int keyCount = _curve.length;
        Keyframe[] keys = _curve.keys;
        Keyframe begin = keys[0];
        Keyframe end = keys[keyCount - 1];

        float interval = end.time - begin.time;
        float relTime = begin.time + t * interval;

        float w = _curve.Evaluate(relTime);

        // The group's row offset shifts only the third position, in row units.
        position3.x += offsetRow * _unitX * _sign;
        // The fourth position moves the curve's weight back against the row direction.
        position4.x = position3.x - w * _sign;

        node.Position1 = position1;
        node.Position2 = position2;
        node.Position3 = position3;
        node.Position4 = position4;

        node.NotifyUpdate();

        // Runs after the node's positions are stored and NotifyUpdate has been called.
        UpdateCharPosition(team, charId);
    }

    /// <summary>
    /// Searches every list and stops at the first unit with this uid.
    /// </summary>
    private void UpdateCharPosition(Team team, int charId)
    {
        foreach (KeyValuePair<string, List<CharacterPreviewData>> pair in _charById)
        {
            string typeId = pair.Key;
            List<CharacterPreviewData> charDataList = pair.Value;

            for (int i = 0, count = charDataList.Count; i < count; ++i)
            {
                CharacterPreviewData charData = charDataList[i];

                if (charData.CharUid == charId)
                {
                    charData.UpdatePosition();

                    SpriteRenderer spriteRenderer = charData.Preview._animator.GetComponent<SpriteRenderer>();
                    // Deeper units draw behind nearer ones. Example: z -0.798 gives order 79,
                    // because the cast truncates.
                    spriteRenderer.sortingOrder = (int)(-charData.Preview.transform.localPosition.z * 100);
                    return;
                }
            }
        }
    }
}
