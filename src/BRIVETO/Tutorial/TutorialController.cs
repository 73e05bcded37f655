/*
 * The player's place in the tutorial, as the server keeps it ("Cmd.Tutorial.Get" during loading).
 * The flow has ended once the step is "Tutorial.End". Until then the game plays it: Play starts it
 * in the city, and the campaign shows its tutorial chapter while the flow has not ended.
 */
using UnityEngine;

namespace BRIVETO.Tutorial
{
    public class TutorialController
    {
        public const string END_ID = "Tutorial.End";

        private static TutorialController _default;

        public static TutorialController Default
        {
            get
            {
                if (_default == null)
                {
                    _default = new TutorialController();
                }
                return _default;
            }
        }

        /// <summary>
        /// The server's tutorial step; null until it is loaded.
        /// </summary>
        public string TutorialId { get; set; }

        public bool FlowEnded
        {
            get { return TutorialId == END_ID; }
        }

        public void Play()
        {
            Debug.Log("Tutorial starts at " + TutorialId);
            AnalyticsUtils.Tutorial_Start(TutorialId);
            BaseController.Controller.LoadScene(SceneType.City);
        }
    }
}
