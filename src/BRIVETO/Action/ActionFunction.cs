/*
 * Wraps a task function of the form void Task(ActionFunction action). The function is called when
 * the task starts and calls action.Finish(succeeded) once its work is over, at once or from a later
 * callback. A function that throws fails the task. The weight counts towards the flow's progress
 * once the task is done; without one the task weighs nothing.
 */
using UnityEngine;

namespace BRIVETO.Action
{
    public class ActionFunction : ActionTask
    {
        private readonly int _weight;
        private readonly System.Action<ActionFunction> _function;

        public ActionFunction(System.Action<ActionFunction> function) : this(0, function)
        {
        }

        public ActionFunction(int weight, System.Action<ActionFunction> function)
        {
            _weight = weight;
            _function = function;
        }

        public override float Value
        {
            get { return _weight; }
        }

        public override float ValueDone
        {
            get { return IsDone ? _weight : 0f; }
        }

        public void Finish(bool succeeded = true)
        {
            End(succeeded);
        }

        protected override void OnStart()
        {
            try
            {
                _function(this);
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
                End(false);
            }
        }
    }
}
