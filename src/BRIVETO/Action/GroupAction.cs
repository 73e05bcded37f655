/*
 * A task made of child tasks: its weight and its done weight are the sums of its children's.
 */
using System.Collections.Generic;

namespace BRIVETO.Action
{
    /// <summary>
    /// Lists three attack roles; Normal comes first, so it is the enum's default value.
    /// </summary>
    public abstract class GroupAction : ActionTask
    {
        protected readonly List<ActionTask> _children = new List<ActionTask>();

        /// <summary>
        /// Returns the group itself so calls can be chained. ParallelAction starts its children
        /// only in OnStart, so a child added after that never starts.
        /// </summary>
        public GroupAction AddChild(ActionTask child)
        {
            _children.Add(child);
            return this;
        }

        public override float Value
        {
            get
            {
                float value = 0f;
                foreach (ActionTask child in _children)
                {
                    value += child.Value;
                }
                return value;
            }
        }

        /// <summary>
        /// For example, children weighing 2 and 3, with only the first done, give 2 of Value 5. A
        /// group with no children reports 0 for both.
        /// </summary>
        public override float ValueDone
        {
            get
            {
                float value = 0f;
                foreach (ActionTask child in _children)
                {
                    value += child.ValueDone;
                }
                return value;
            }
        }
    }
}
