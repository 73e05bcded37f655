/*
 * One step of a loading flow run by ActionManager. A task is started once, updated each frame
 * until it is done, and ends as succeeded or failed. Value is its weight in the flow's progress
 * and ValueDone the part of that weight already done.
 */
namespace BRIVETO.Action
{
    public abstract class ActionTask
    {
        public bool IsStarted { get; private set; }
        public bool IsDone { get; private set; }
        public bool Succeeded { get; private set; }

        public abstract float Value { get; }
        public abstract float ValueDone { get; }

        public void Start()
        {
            if (IsStarted)
            {
                return;
            }
            IsStarted = true;
            OnStart();
        }

        public void Update()
        {
            if (IsStarted && !IsDone)
            {
                OnUpdate();
            }
        }

        protected abstract void OnStart();

        protected virtual void OnUpdate()
        {
        }

        protected void End(bool succeeded)
        {
            if (IsDone)
            {
                return;
            }
            IsDone = true;
            Succeeded = succeeded;
        }
    }
}
