/*
 * Starts all its children together and is done when every one of them is done; it succeeds when
 * all of them succeeded.
 */
using System.Collections.Generic;

namespace BRIVETO.Action
{
    public class ParallelAction : GroupAction
    {

        protected override void OnStart()
        {
            foreach (ActionTask child in _children)
            {
                child.Start();
            }
        }

        protected override void OnUpdate()
        {
            bool allDone = true;
            bool allSucceeded = true;
            foreach (ActionTask child in _children)
            {
                child.Update();
                allDone &= child.IsDone;
                allSucceeded &= child.Succeeded;
            }
            if (allDone)
            {
                End(allSucceeded);
            }
        }
    }
}
