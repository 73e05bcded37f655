/*
 * The formation of both sides, one CellMatrix per class group (groups in id order: infantry in
 * front, then skirmishers, then cavalry). Obtain gives a new node in a group; FormatGroupLine packs
 * a group; CalcGroupOffset puts each group behind the rows of the groups before it; Reformat hands
 * each node of a group with its group's row offset to a callback that turns rows and columns into
 * positions. The battle also asks which node stands in front of another.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace Formation
{
    public class NodeManager
    {
        private static NodeManager _instance;

        private Dictionary<Team, SortedDictionary<int, CellMatrix>> _groups = new Dictionary<Team, SortedDictionary<int, CellMatrix>>();
        private Dictionary<Team, Dictionary<int, int>> _groupOffsets = new Dictionary<Team, Dictionary<int, int>>();
        private int _sNodeId = 0;

        public static NodeManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new NodeManager();
                }
                return _instance;
            }
        }

        public void Clear()
        {
            _groups.Clear();
            _groupOffsets.Clear();
        }

        public int GetRowAvailable(Team team, int groupId, int space)
        {
            return GetMatrix(team, groupId).GetRowAvailable(space);
        }

        public Node Obtain(Team team, int groupId)
        {
            Node node = new Node(++_sNodeId, team, groupId);
            GetMatrix(team, groupId).Add(node);
            return node;
        }

        public void DeleteNode(Team team, int groupId, int nodeId)
        {
            CellMatrix matrix = FindMatrix(team, groupId);
            if (matrix != null)
            {
                matrix.Remove(nodeId);
            }
        }

        public void FormatGroupLine(Team team, int groupId)
        {
            CellMatrix matrix = FindMatrix(team, groupId);
            if (matrix != null)
            {
                matrix.Format();
            }
        }

        /// <summary>
        /// A group's offset is the number of rows the groups with lower ids use.
        /// </summary>
        public void CalcGroupOffset(Team team)
        {
            Dictionary<int, int> offsets;
            if (!_groupOffsets.TryGetValue(team, out offsets))
            {
                offsets = new Dictionary<int, int>();
                _groupOffsets[team] = offsets;
            }
            offsets.Clear();

            int rows = 0;
            foreach (KeyValuePair<int, CellMatrix> pair in GetGroups(team))
            {
                offsets[pair.Key] = rows;
                rows += pair.Value.RowCount;
            }
        }

        public int GetGroupOffset(Team team, int groupId)
        {
            Dictionary<int, int> offsets;
            int offset;
            if (_groupOffsets.TryGetValue(team, out offsets) && offsets.TryGetValue(groupId, out offset))
            {
                return offset;
            }
            return 0;
        }

        public void Reformat(Team team, int groupId, UnityAction<float, Node> onNodeCoordUpdated)
        {
            CellMatrix matrix = FindMatrix(team, groupId);
            if (matrix == null)
            {
                return;
            }

            float offsetRow = GetGroupOffset(team, groupId);
            Node[] nodes = matrix.Nodes.ToArray();
            for (int i = 0; i < nodes.Length; i++)
            {
                onNodeCoordUpdated(offsetRow, nodes[i]);
            }
        }

        /// <summary>
        /// The node one row ahead in the same group whose columns take in this node's first
        /// column, or null for a node in its group's front row.
        /// </summary>
        public Node GetNode_InFrontOf_InGroup(Node node)
        {
            CellMatrix matrix = FindMatrix(node.Team, node.GroupId);
            if (matrix == null || node.Row == 0)
            {
                return null;
            }
            return FindAt(matrix, node.Row - 1, node.Col);
        }

        /// <summary>
        /// Looks through the side's groups front to back, up to the group of lastClass, and returns
        /// the front-row node of the first group that has any unit, at the column col; null when
        /// that row has nobody at the column.
        /// </summary>
        public Node GetNode_At_FirstGroupFirstRow(Team team, int col, CharClass lastClass)
        {
            int lastGroupId = GameUtils.GetGroupId(lastClass);
            foreach (KeyValuePair<int, CellMatrix> pair in GetGroups(team))
            {
                if (pair.Key > lastGroupId)
                {
                    break;
                }
                if (pair.Value.Nodes.Count > 0)
                {
                    return FindAt(pair.Value, 0, col);
                }
            }
            return null;
        }

        private static Node FindAt(CellMatrix matrix, int row, int col)
        {
            List<Node> nodes = matrix.Nodes;
            for (int i = 0; i < nodes.Count; i++)
            {
                Node other = nodes[i];
                int space = other.Space < 1 ? 1 : other.Space;
                if (other.Row == row && col >= other.Col && col < other.Col + space)
                {
                    return other;
                }
            }
            return null;
        }

        private SortedDictionary<int, CellMatrix> GetGroups(Team team)
        {
            SortedDictionary<int, CellMatrix> groups;
            if (!_groups.TryGetValue(team, out groups))
            {
                groups = new SortedDictionary<int, CellMatrix>();
                _groups[team] = groups;
            }
            return groups;
        }

        private CellMatrix GetMatrix(Team team, int groupId)
        {
            SortedDictionary<int, CellMatrix> groups = GetGroups(team);
            CellMatrix matrix;
            if (!groups.TryGetValue(groupId, out matrix))
            {
                matrix = new CellMatrix();
                groups[groupId] = matrix;
            }
            return matrix;
        }

        private CellMatrix FindMatrix(Team team, int groupId)
        {
            SortedDictionary<int, CellMatrix> groups;
            CellMatrix matrix;
            if (_groups.TryGetValue(team, out groups) && groups.TryGetValue(groupId, out matrix))
            {
                return matrix;
            }
            return null;
        }
    }
}
