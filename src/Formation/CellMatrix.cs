/*
 * The cells of one formation group: rows of CellsInRow columns, at most MaxRows rows. A unit takes
 * Space cells of one row. Format packs the units into rows from the front in their order and
 * centres each row, so a unit that died leaves no hole once the group is formatted again.
 */
using System.Collections.Generic;

namespace Formation
{
    public class CellMatrix
    {
        private List<Node> _nodes = new List<Node>();

        public static int CellsInRow
        {
            get { return BattleConfigs.MAX_COLS_SIZE; }
        }

        public static int MaxRows
        {
            get { return BattleConfigs.MAX_ROWS_SIZE; }
        }

        public List<Node> Nodes
        {
            get { return _nodes; }
        }

        /// <summary>
        /// Rows in use: the last used row plus one, 0 when empty.
        /// </summary>
        public int RowCount
        {
            get
            {
                int rows = 0;
                for (int i = 0; i < _nodes.Count; i++)
                {
                    if (_nodes[i].Row + 1 > rows)
                    {
                        rows = _nodes[i].Row + 1;
                    }
                }
                return rows;
            }
        }

        /// <summary>
        /// The first row with room for space cells, or -1 when the group is full.
        /// </summary>
        public int GetRowAvailable(int space)
        {
            if (space > CellsInRow)
            {
                return -1;
            }
            for (int row = 0; row < MaxRows; row++)
            {
                if (GetUsedCells(row) + space <= CellsInRow)
                {
                    return row;
                }
            }
            return -1;
        }

        public void Add(Node node)
        {
            _nodes.Add(node);
        }

        public bool Remove(int nodeId)
        {
            return _nodes.RemoveAll(node => node.Id == nodeId) > 0;
        }

        public Node Get(int nodeId)
        {
            return _nodes.Find(node => node.Id == nodeId);
        }

        /// <summary>
        /// Packs the units, in row then id order, into rows from the front, and gives
        /// each row's units their columns centred in the row.
        /// </summary>
        public void Format()
        {
            List<Node> ordered = new List<Node>(_nodes);
            ordered.Sort((a, b) => a.Row != b.Row ? a.Row.CompareTo(b.Row) : a.Id.CompareTo(b.Id));

            int row = 0;
            List<Node> line = new List<Node>();
            int used = 0;
            for (int i = 0; i < ordered.Count; i++)
            {
                Node node = ordered[i];
                int space = node.Space < 1 ? 1 : node.Space;
                if (used + space > CellsInRow && line.Count > 0)
                {
                    PlaceLine(line, row, used);
                    line.Clear();
                    used = 0;
                    row++;
                }
                line.Add(node);
                used += space;
            }
            if (line.Count > 0)
            {
                PlaceLine(line, row, used);
            }
        }

        private void PlaceLine(List<Node> line, int row, int used)
        {
            int col = (CellsInRow - used) / 2;
            for (int i = 0; i < line.Count; i++)
            {
                Node node = line[i];
                node.Row = row;
                node.Col = col;
                col += node.Space < 1 ? 1 : node.Space;
            }
        }

        private int GetUsedCells(int row)
        {
            int used = 0;
            for (int i = 0; i < _nodes.Count; i++)
            {
                if (_nodes[i].Row == row)
                {
                    used += _nodes[i].Space < 1 ? 1 : _nodes[i].Space;
                }
            }
            return used;
        }
    }
}
