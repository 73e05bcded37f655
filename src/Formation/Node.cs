/*
 * One unit's place in its side's formation: its group (the class's block), the row counted from
 * the group's front and the first column it takes, how many columns it spans, the uid of the unit
 * standing there, and the positions the layout computed for it (Position3 is its place in the
 * world). Listeners are told when the positions change.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Formation
{
    public class Node
    {
        private int _id;
        private UnityAction<Node> _onUpdated;

        public Node(int id, Team team, int groupId)
        {
            _id = id;
            Team = team;
            GroupId = groupId;
            RandomIndex = id;
            Space = 1;
        }

        public int Id
        {
            get { return _id; }
        }

        public Team Team { get; private set; }

        public int GroupId { get; private set; }

        public int Row { get; set; }

        public int Col { get; set; }

        /// <summary>
        /// Columns the unit takes, at least 1.
        /// </summary>
        public int Space { get; set; }

        public int CharId { get; set; }

        /// <summary>
        /// Index of the cached random value that picks the unit's graphic variant.
        /// </summary>
        public int RandomIndex { get; set; }

        /// <summary>
        /// Grid point: x the centre of the columns taken, y the row.
        /// </summary>
        public Vector3 Position1 { get; set; }

        /// <summary>
        /// Offset from the side's pivot.
        /// </summary>
        public Vector3 Position2 { get; set; }

        /// <summary>
        /// World position, with the group's row offset.
        /// </summary>
        public Vector3 Position3 { get; set; }

        public Vector3 Position4 { get; set; }

        public void SetUpdatedListener(UnityAction<Node> listener)
        {
            _onUpdated += listener;
        }

        public void NotifyUpdate()
        {
            if (_onUpdated != null)
            {
                _onUpdated(this);
            }
        }
    }
}
