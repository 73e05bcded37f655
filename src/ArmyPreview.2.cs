/*
 * Lays out preview characters for one team on a formation grid and keeps their scene objects in
 * step with it. AddChar and RemoveChar change the team's nodes through the shared NodeManager,
 * then recompute the group offsets and reformat every recorded group in ascending id order.
 * Reformatting calls OnNodeCoordUpdated for each node, which turns grid coordinates into world
 * positions and moves the matching character. Awake must run before any other call, because it
 * caches the NodeManager.
 */
using System.Collections.Generic;
using Formation;
using UnityEngine;

public class ArmyPreview : MonoBehaviour
{
    [SerializeField]
    protected Transform _pivot;
    /// <summary>
    /// World spacing per grid row, applied along x as row * _unitX * _sign.
    /// </summary>
    [SerializeField]
    private float _unitX;
    /// <summary>
    /// World spacing per grid column, applied along y.
    /// </summary>
    [SerializeField]
    private float _unitY;
    [SerializeField]
    protected GameObject _charRef;
    [SerializeField]
    public Transform _charObjs;
    [SerializeField]
    private AnimationCurve _curve = AnimationCurve.Linear(0, 0, 1, 0);
    /// <summary>
    /// Groups that have received a character, sorted before each reformat so layout always runs in
    /// ascending group order.
    /// </summary>
    private List<int> _groupIds = new List<int>();
    /// <summary>
    /// Preview records keyed by the charId string passed to AddChar, each list in insertion order.
    /// </summary>
    private Dictionary<string, List<CharacterPreviewData>> _charById = new Dictionary<string, List<CharacterPreviewData>>();
    /// <summary>
    /// Mirrors x offsets so the two sides can face each other.
    /// </summary>
    public float _sign;
    public BattleSide _side;
    public Team _team;
    public bool _running;
    /// <summary>
    /// Running counter for character uids; pre-increment makes the first uid 1.
    /// </summary>
    private int _sCharId;
    private NodeManager _nodeManager;

    private void Awake()
    {
        _nodeManager = NodeManager.Instance;
    }

    /// <summary>
    /// UnitX and UnitY are write-only, so callers can rescale the grid before placing characters.
    /// </summary>
    public float UnitX
    {
        set { _unitX = value; }
    }

    public float UnitY
    {
        set { _unitY = value; }
    }

    public List<CharacterPreviewData> GetAllCharData()
    {
        List<CharacterPreviewData> chars = new List<CharacterPreviewData>();
        foreach (List<CharacterPreviewData> charDatas in _charById.Values)
        {
            chars.AddRange(charDatas);
        }
        return chars;
    }

    /// <summary>
    /// Each unit that finds a free row gets a node, a data record and a scene object; when
    /// GetRowAvailable returns a negative row, that unit is skipped without an error.
    /// </summary>
    public void AddChar(int groupId, int amount, int formUnit, string charId, CharacterAsset charAsset)
    {
        string[] splits = charId.Split('.');
        string typeId = splits[splits.Length - 1];
        for (int i = 0; i < amount; i++)
        {
            int charUid = ++_sCharId;

            int row = _nodeManager.GetRowAvailable(_team, groupId, formUnit);
            if (row >= 0)
            {
                Node node = _nodeManager.Obtain(_team, groupId);
                node.Row = row;
                node.Col = 0;
                node.Space = formUnit;
                node.CharId = charUid;

                CharacterPreviewData charData = new CharacterPreviewData();
                charData.CharId = charId;
                charData.CharUid = charUid;
                charData.Team = _team;
                charData.Side = _side;
                charData.Node = node;
                AddCharData(charData);

                CharacterPreview charObj = CreateCharObj(_team, _side, charUid, node, charAsset);
                charData.Preview = charObj;

                _nodeManager.FormatGroupLine(_team, groupId);
                if (!_groupIds.Contains(groupId))
                {
                    _groupIds.Add(groupId);
                }
            }
        }
        // Offsets and reformatting run once after the loop, so adding several units triggers only
        // a single layout pass.
        _nodeManager.CalcGroupOffset(_team);

        _groupIds.Sort();
        for (int i = 0, len = _groupIds.Count; i < len; i++)
        {
            int gid = _groupIds[i];
            _nodeManager.Reformat(_team, gid, OnNodeCoordUpdated);
        }
    }

    /// <summary>
    /// The groupId argument is overwritten by the group of each removed node, so the reformat check
    /// at the end tests the last removed group.
    /// </summary>
    public void RemoveChar(int groupId, int amount, string typeId)
    {
        bool update = false;
        for (int i = 0; i < amount; i++)
        {
            List<CharacterPreviewData> chars = GetCharObj(_team, typeId);
            if (chars == null || chars.Count == 0)
                continue;

            // Takes the most recently added character of that key, so removal runs in last-in,
            // first-out order.
            int index = chars.Count - 1;
            CharacterPreviewData charData = chars[index];
            int charId = charData.CharUid;
            Node node = charData.Node;
            int nodeId = node.Id;
            groupId = node.GroupId;

            chars.RemoveAt(index);
            if (charData.Preview != null)
            {
                Destroy(charData.Preview.gameObject);
            }
            _nodeManager.DeleteNode(_team, groupId, nodeId);
            _nodeManager.FormatGroupLine(_team, groupId);

            update = true;
        }
        _nodeManager.CalcGroupOffset(_team);

        _groupIds.Sort();
        // Reformats only when at least one character was actually removed.
        if (update && groupId != -1)
        {
            for (int i = 0, len = _groupIds.Count; i < len; i++)
            {
                int gid = _groupIds[i];
                _nodeManager.Reformat(_team, gid, OnNodeCoordUpdated);
            }
        }
    }

    /// <summary>
    /// With destroyObject false, the preview GameObjects stay in the scene while their nodes and
    /// records are dropped.
    /// </summary>
    public void RemoveAllChar(bool destroyObject = true)
    {
        foreach (KeyValuePair<string, List<CharacterPreviewData>> pair in _charById)
        {
            List<CharacterPreviewData> chars = pair.Value;
            for (int i = 0, len = chars.Count; i < len; i++)
            {
                CharacterPreviewData charData = chars[i];
                Node node = charData.Node;
                int groupId = node.GroupId;
                int nodeId = node.Id;
                if (charData.Preview != null && destroyObject)
                {
                    Destroy(charData.Preview.gameObject);
                }
                _nodeManager.DeleteNode(_team, groupId, nodeId);
            }
        }
        // After each node has been deleted, the manager is cleared as well, which also drops state
        // belonging to groups with no characters.
        _nodeManager.Clear();
        _charById.Clear();
    }

    private CharacterPreview CreateCharObj(Team team, BattleSide side, int charId, Node node, CharacterAsset charAsset)
    {
        GameObject cobj = Instantiate<GameObject>(_charRef);
        CharacterPreview preview = cobj.GetComponent<CharacterPreview>();

        // The cached random value is scaled down by 1000 and passed to the graphic generator as a
        // variation amount.
        float randomizeValue = RandomValueAsset.GetCacheValue(node.RandomIndex, 1) / 1000f;
        GameObject view;
        // Player units get the blue graphic and every other team gets the red one.
        if (_team == Team.Player)
        {
            view = charAsset.GenerateGraphicBlue(randomizeValue);
        }
        else
        {
            view = charAsset.GenerateGraphicRed(randomizeValue);
        }
        GameObject vc = (GameObject)Instantiate(view);
        // The animator is read from the root of the generated view, not from the preview prefab.
        vc.transform.SetParent(preview.transform);

        Animator anim = vc.GetComponent<Animator>();
        preview._animator = anim;

        // Passing false keeps the prefab's local transform under _charObjs.
        cobj.transform.SetParent(_charObjs, false);
        cobj.SetActive(true);

        preview.CharId = charId;
        preview.Node = node;
        preview.Team = team;
        preview.Side = side;
        preview.name = charAsset.name + (team == Team.Player ? " (P)" : " (E)");

        // Characters added while the army is running start in the Run animation at half speed.
        if (_running)
        {
            anim.speed = 0.5f;
            anim.SetTrigger("Run");
        }
        return preview;
    }

    private void AddCharData(CharacterPreviewData charData)
    {
        Team team = charData.Team;
        string typeId = charData.CharId;
        List<CharacterPreviewData> chars = null;
        _charById.TryGetValue(typeId, out chars);
        if (chars == null)
        {
            chars = new List<CharacterPreviewData>();
            _charById.Add(typeId, chars);
        }
        chars.Add(charData);
    }

    private List<CharacterPreviewData> GetCharObj(Team team, string typeId)
    {
        List<CharacterPreviewData> chars = null;
        _charById.TryGetValue(typeId, out chars);
        if (chars == null)
        {
            return new List<CharacterPreviewData>();
        }
        return chars;
    }

    private void OnNodeCoordUpdated(float offsetRow, Node node)
    {
        Team team = node.Team;
        int nodeId = node.Id;
        int charId = node.CharId;
        int col = node.Col;
        int row = node.Row;
        int space = node.Space;

        //在陣型矩陣中的位置
        int gRow = CellMatrix.CellsInRow;
        // A unit spanning several cells is centred on them, e.g. col 0 with space 3 gives x = 1.
        Vector3 pos1 = new Vector3(col + (space - 1) * 0.5f, row, -1f);

        //軍隊格式矩陣中的位置
        Vector3 pos2 = new Vector3(pos1.y * _unitX * _sign
            , pos1.x * _unitY
            , -(1 - pos1.y / 10f - pos1.x / 500f)//表面高度和排序
                                                 );

        //世界坐標中的位置
        Vector3 pos3 = _pivot.position + pos2;

        //按曲線塑型
        Vector3 pos4 = pos3;
        // Column is normalised against CellsInRow and then scaled by the curve's key span, e.g.
        // col 5 of 10 with keys from 0 to 1 evaluates the curve at 0.5; first.time is not added,
        // so the sample assumes the curve starts at 0.
        float unit = col / (float)gRow;//以0-1刻度計算列
        int max = _curve.length;
        Keyframe[] keyframes = _curve.keys;
        Keyframe first = keyframes[0];
        Keyframe last = keyframes[max - 1];
        float del = last.time - first.time;
        float value = unit * del;
        float posX = _curve.Evaluate(value);

        //雙團隊正向坐標增加偏移量
        pos3.x += offsetRow * _unitX * _sign;
        // pos4 picks up the group offset through pos3.x and then shifts back by the curve value on
        // the mirrored axis.
        pos4.x = pos3.x - posX * _sign;//按曲線偏移

        node.Position1 = pos1;
        node.Position2 = pos2;
        node.Position3 = pos3;
        node.Position4 = pos4;

        // Listeners are notified before the character is moved, so they see the new positions
        // first.
        node.NotifyUpdate();

        UpdateCharPosition(team, charId);
    }

    /// <summary>
    /// Linear search across every key's list, which stops at the first record with a matching uid.
    /// </summary>
    private void UpdateCharPosition(Team team, int charId)
    {
        foreach (KeyValuePair<string, List<CharacterPreviewData>> pair in _charById)
        {
            string display = pair.Key;
            List<CharacterPreviewData> chars = pair.Value;
            for (int i = 0, len = chars.Count; i < len; i++)
            {
                CharacterPreviewData charData = chars[i];
                if (charData.CharUid == charId)
                {
                    charData.UpdatePosition();
                    SpriteRenderer childSprite = charData.Preview._animator.GetComponent<SpriteRenderer>();
                    // Sorting order follows local depth, e.g. local z of -0.8 gives order 80, so
                    // deeper rows draw in front.
                    childSprite.sortingOrder = (int)(-charData.Preview.transform.localPosition.z * 100f);
                    return;
                }
            }
        }
    }
}
