/*
 * Overlay controller for the log console. It shows a smoothed frame rate every 0.4 s, plus warning
 * and error counts and ping values pushed by LogManager events, and a text view of stored entries.
 * ShowLog rebuilds the log view from LogManager's list whenever the panel opens or a filter or
 * column toggle changes. The view does not refresh on its own when new entries arrive. The FPS and
 * ping charts are mutually exclusive panels toggled by buttons.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace BRIVETO.Logging
{
    public class LogLayer : MonoBehaviour
    {
        public GameObject _logUI;
        public Text _txtLog;
        public Text _txtWarning;
        public Text _txtError;
        public Text _txtFPS;
        public Text _txtPing;

        public FPSChart _fpsChart;
        public PingChart _pingChart;

        public Dropdown _ddTag;
        public Dropdown _ddNumber;

        /// <summary>
        /// Column toggles read by ShowLog; only the id column is on at start.
        /// </summary>
        bool _showId = true;
        bool _showTime;
        bool _showFrame;
        bool _showStack;

        bool _showFPSChart;
        bool _showPingChart;

        string _tag = string.Empty;
        LogType _logType;
        /// <summary>
        /// Row limit used by ShowLog, set from _allNumbers by the row-count dropdown.
        /// </summary>
        int _numOfROw = 50; //Display number of rows

        float _tick;
        /// <summary>
        /// _deltaTime is a moving average of frame time, and _tick counts seconds since the last
        /// display update.
        /// </summary>
        float _deltaTime = 0.0f;
        float _msec;
        float _fps;

        List<string> _allTags = new List<string>();
        /// <summary>
        /// Row-count choices. Start copies them into the dropdown in the same order, so a dropdown
        /// index maps directly onto this list.
        /// </summary>
        List<int> _allNumbers = new List<int>() { 50, 100, 150, 200, 250, 350 };

        /// <summary>
        /// _sb collects the whole view and _sbLine one row; both are reused across ShowLog calls.
        /// </summary>
        StringBuilder _sb = new StringBuilder(1024);
        StringBuilder _sbLine = new StringBuilder(4096);

        void Start()
        {
            // Counts and ping arrive by event rather than by polling, so those labels change only
            // when LogManager raises them.
            LogManager mgr = LogManager.Instance;
            if (mgr != null)
            {
                mgr.AddWaringCountListener(OnWarningCount);
                mgr.AddErrorCountListener(OnErrorCount);
                mgr.AddNetworkPingListener(OnNetworkPing);
            }

            // Both charts start hidden because both flags default to false.
            _fpsChart.gameObject.SetActive(_showFPSChart);
            _pingChart.gameObject.SetActive(_showPingChart);

            //Init number dropdown
            var ddList = new List<string>();
            for(int i = 0; i < _allNumbers.Count; ++i)
            {
                ddList.Add(string.Empty + _allNumbers[i]);
            }
            _ddNumber.ClearOptions();
            _ddNumber.AddOptions(ddList);
        }

        /// <summary>
        /// Keeps an exponential moving average of unscaled frame time that moves 10% toward each
        /// new frame, so it ignores the time scale and damps single spikes.
        /// </summary>
        void Update()
        {
            //FPS
            _deltaTime += (Time.unscaledDeltaTime - _deltaTime) * 0.1f;
            _tick += Time.unscaledDeltaTime;
            // Every 0.4 s the average is turned into a rate: steady 20 ms frames give _deltaTime
            // 0.02 and _fps 50. The "{0:0.}" format rounds to a whole number, so 49.6 shows as 50.
            if (_tick >= 0.4f)
            {
                _msec = _deltaTime * 1000.0f;
                _fps = 1.0f / _deltaTime;
                _tick = 0;

                string format = string.Format("{0:0.}", _fps);
                _txtFPS.text = format;

                _fpsChart.Add(_fps);
            }
        }

        /// <summary>
        /// Opening the FPS chart closes the ping chart, and pressing again while it is open hides
        /// it.
        /// </summary>
        public void OnFPSClick()
        {
            if (_showPingChart)
            {
                _showPingChart = false;
            }
            _showFPSChart = !_showFPSChart;
            _fpsChart.gameObject.SetActive(_showFPSChart);
            _pingChart.gameObject.SetActive(_showPingChart);
        }

        public void OnPingClick()
        {
            if (_showFPSChart)
            {
                _showFPSChart = false;
            }
            _showPingChart = !_showPingChart;
            _fpsChart.gameObject.SetActive(_showFPSChart);
            _pingChart.gameObject.SetActive(_showPingChart);
        }

        /// <summary>
        /// The dropdown index is cast straight to LogType, so option order must match the enum
        /// values. Info acts as show-all in ShowLog.
        /// </summary>
        public void OnLogTypeChanged(int index)
        {
            _logType = (LogType) index;
            ShowLog();
        }

        /// <summary>
        /// Index 0 is the empty tag that UpdateTags puts first, meaning no tag filter; an
        /// out-of-range index also clears the filter.
        /// </summary>
        public void OnTagChanged(int index)
        {
            if (index >= 0 && index < _allTags.Count)
            {
                _tag = _allTags[index];
            }
            else
            {
                _tag = string.Empty;
            }

            ShowLog();
        }

        /// <summary>
        /// An out-of-range index keeps the previous row count.
        /// </summary>
        public void OnNumberChanged(int index)
        {
            if (index >= 0 && index < _allNumbers.Count)
            {
                _numOfROw = _allNumbers[index];
            }

            ShowLog();
        }

        public void OnToggleId(bool isOn)
        {
            _showId = isOn;
            ShowLog();
        }

        public void OnToggleTime(bool isOn)
        {
            _showTime = isOn;
            ShowLog();
        }

        public void OnToggleFrame(bool isOn)
        {
            _showFrame = isOn;
            ShowLog();
        }

        public void OnToggleStack(bool isOn)
        {
            _showStack = isOn;
            ShowLog();
        }

        /// <summary>
        /// Refreshes the tag list before building the view, so tags first used since the last
        /// opening can be chosen.
        /// </summary>
        public void OnLogClick()
        {
            UpdateTags();
            ShowLog();
            _logUI.SetActive(true);
        }

        public void OnCloseLogClick()
        {
            _logUI.SetActive(false);
        }

        void OnWarningCount(int count)
        {
            _txtWarning.text = string.Empty + count;
        }

        void OnErrorCount(int count)
        {
            _txtError.text = string.Empty + count;
        }
        
        /// <summary>
        /// The ping label uses FormatValue_k, so values above 1000 ms show in thousands.
        /// </summary>
        void OnNetworkPing(int milisec)
        {
            _txtPing.text = FormatValue_k(milisec);
            _pingChart.Add(milisec);
        }

        /// <summary>
        /// Rebuilds the tag choices from LogManager's live tag list, preceded by the empty all-tags
        /// entry, so the indexes line up with OnTagChanged.
        /// </summary>
        void UpdateTags()
        {
            var logs = LogManager.Instance.Tags;
            _allTags.Clear();
            _allTags.Add(string.Empty);
            _allTags.AddRange(logs);

            _ddTag.ClearOptions();
            _ddTag.AddOptions(_allTags);
        }

        /// <summary>
        /// Walks entries newest first and skips those that fail the type and tag filters. Each row
        /// is prepended, so the final text reads oldest to newest with the newest at the bottom.
        /// </summary>
        void ShowLog()
        {
            int c = 0;
            var logs = LogManager.Instance.GetAllLogs();
            
            _sb.Length = 0;
            for (int i = logs.Count - 1; i >= 0; --i)
            {
                if (c >= _numOfROw)
                    break;

                LogModel logModel = logs[i];

                // Info means no type filter; any other type must match exactly.
                if (_logType != LogType.Info)
                {
                    if (_logType != logModel._type)
                        continue;
                }

                if (!string.IsNullOrEmpty(_tag))
                {
                    if (_tag != logModel._tag)
                        continue;
                }

                c++;

                string sColor = string.Empty;
                string sColorEnd = string.Empty;
                string sColorLog = string.Empty;
                string sColorLogEnd = string.Empty;
                string sId = string.Empty + logModel._id;
                string sTime = string.Empty;
                string sFrameTime = string.Empty;
                string sStack = string.Empty;
                string sLog = string.Empty;

                sId = sId.PadRight(6);

                // Errors and warnings tint the whole row red or dark orange. An entry's own color
                // wraps only its message text, inside the row tag.
                switch (logModel._type)
                {
                    case LogType.Error:
                        sColor = Log._Color2String(LogColor.Red);
                        sColorEnd = "</color>";
                        break;
                    case LogType.Warning:
                        sColor = Log._Color2String(LogColor.DarkOrange);
                        sColorEnd = "</color>";
                        break;
                    default:
                        sColor = string.Empty;
                        sColorEnd = string.Empty;
                        break;
                }

                if (logModel._color != LogColor.Default)
                {
                    sColorLog = Log._Color2String(logModel._color);
                    sColorLogEnd = "</color>";
                }

                sTime = FormatTime_hh_mm_ss_mi(logModel._timestamp);
                sFrameTime = string.Empty + logModel._frameTime;
                // Uses the first captured frame, the code that called Log, formatted as
                // Type::Method(line).
                sStack = logModel._stackFrames[0]._reflectedTypeName + "::" + logModel._stackFrames[0]._function + "(" + logModel._stackFrames[0]._line + ")";
                // Messages longer than 250 characters are cut to their first 250.
                sLog = logModel._log.Length <= 250 ? logModel._log : logModel._log.Substring(0, 250);

                // Hidden columns become empty strings and shown ones get a trailing space as a
                // separator. Example with id and time on: " 42     12:03:07 125 message " followed
                // by a newline.
                sId = !_showId ? string.Empty : sId + " ";
                sTime = !_showTime ? string.Empty : sTime + " ";
                sFrameTime = !_showFrame ? string.Empty : sFrameTime + " ";
                sStack = !_showStack ? string.Empty : sStack + " ";
                
                _sbLine.Length = 0;
                _sbLine.Append(" ").Append(sColor).Append(sId).Append(sTime).Append(sFrameTime).Append(sStack).Append(sColorLog).Append(sLog).Append(sColorLogEnd).Append(sColorEnd).Append("\n");
                // Inserting at index 0 turns the newest-first loop order back into chronological
                // order.
                _sb.Insert(0, _sbLine);
            }

            _txtLog.text = _sb.ToString();
        }

        public static string FormatTime_yymmdd_hh_mm_ss_mi(long timestamp)
        {
            var ts = System.TimeSpan.FromMilliseconds(timestamp);
            var t = System.DateTime.MinValue + ts;
            string str = string.Format("{0:000}:{1:00}:{2:00} {3:00}:{4:00}:{5:00} {6:000}", t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second, t.Millisecond);
            return str;
        }

        /// <summary>
        /// Timestamps are milliseconds since DateTime.MinValue, as LogManager.Timestamp stores
        /// them, so adding them back to MinValue rebuilds the local clock time. Only the time of
        /// day and the milliseconds are shown.
        /// </summary>
        public static string FormatTime_hh_mm_ss_mi(long timestamp)
        {
            var ts = System.TimeSpan.FromMilliseconds(timestamp);
            var t = System.DateTime.MinValue + ts;
            string str = string.Format("{0:00}:{1:00}:{2:00} {3:000}", t.Hour, t.Minute, t.Second, t.Millisecond);
            return str;
        }

        /// <summary>
        /// Formats milliseconds compactly. Above 10000 it gives whole thousands, so 12345 gives
        /// "12k". Above 1000 it gives one optional decimal, so 2500 gives "2.5k" and 3000 gives
        /// "3k". Otherwise it gives the plain number, so 850 gives "850".
        /// </summary>
        public static string FormatValue_k(int milisec)
        {
            if(milisec > 10000)
            {
                int sec = milisec / 1000;
                return sec + "k";
            }
            else if(milisec > 1000)
            {
                float sec = (float)milisec / 1000.0f;
                return string.Format("{0:#.#k}", sec);
            }

            return string.Empty + milisec;
        }
    }
}
