/*
 * Runs its children one after another, each starting once the one before is done. It succeeds
 * when every child succeeded. With stopOnFailure the first failed child ends the series at once
 * and the children after it never run; without it the rest still run (so a last step can report
 * the failure) and the series ends as failed.
 */
using System.Collections.Generic;

namespace BRIVETO.Action
{
    public class SeriesAction : GroupAction
    {
        private readonly bool _stopOnFailure;
        private int _current;
        private bool _failed;

        public SeriesAction(bool stopOnFailure = false)
        {
            _stopOnFailure = stopOnFailure;
        }

        protected override void OnStart()
        {
            _current = 0;
            if (_children.Count == 0)
            {
                End(true);
                return;
            }
            _children[0].Start();
        }

        protected override void OnUpdate()
        {
            // Children that finish at once are passed in the same frame.
            while (true)
            {
                ActionTask child = _children[_current];
                child.Update();
                if (!child.IsDone)
                {
                    return;
                }
                if (!child.Succeeded)
                {
                    _failed = true;
                    if (_stopOnFailure)
                    {
                        End(false);
                        return;
                    }
                }
                _current++;
                if (_current >= _children.Count)
                {
                    End(!_failed);
                    return;
                }
                _children[_current].Start();
            }
        }
    }
}
