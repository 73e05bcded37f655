/*
 * Runs the added tasks on the frame loop: a task starts when it is added and is updated every
 * frame until it is done. Made on first use and kept across scenes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BRIVETO.Action
{
    public class ActionManager : MonoBehaviour
    {
        private static ActionManager _instance;

        private readonly List<ActionTask> _tasks = new List<ActionTask>();

        public static ActionManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    var go = new GameObject("ActionManager");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<ActionManager>();
                }
                return _instance;
            }
        }

        public void AddAction(ActionTask task)
        {
            _tasks.Add(task);
            task.Start();
        }

        private void Awake()
        {
            if (_instance == null)
            {
                _instance = this;
            }
        }

        private void Update()
        {
            // A copy, so tasks added by a running task start being updated on the next frame.
            foreach (ActionTask task in _tasks.ToArray())
            {
                task.Update();
            }
            _tasks.RemoveAll(task => task.IsDone);
        }
    }
}
