/*
 * Central in-memory log store shared through a lazily created singleton. AddLog numbers and
 * timestamps each entry, appends it to an unbounded list, records its tag and bumps the warning
 * and error counters. It then raises UnityEvents so the overlay and an optional editor listener
 * can react, and warnings and errors are also echoed to the Unity console. Readers get the live
 * lists, while GetString and GetLogByTags provide text export and tag and type filtering over the
 * same entries. Clear empties entries, tags and counters but leaves the id sequence running.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Events;

namespace BRIVETO.Logging
{
    public class LogManager
    {
        /// <summary>
        /// These are concrete subclasses because the generic UnityEvent&lt;T0&gt; is abstract and
        /// cannot be created directly.
        /// </summary>
        public class OnLogAdded : UnityEvent<LogModel>
        {
        }

        public class OnLogCount : UnityEvent<int>
        {
        }

        public class OnLogNetworkPing : UnityEvent<int>
        {
        }

        public OnLogAdded _onLogAdded = new OnLogAdded();
        public OnLogCount _onLogWarningCount = new OnLogCount();
        public OnLogCount _onLogErrorCount = new OnLogCount();
        public OnLogNetworkPing _onLogNetworkPing = new OnLogNetworkPing();
        /// <summary>
        /// Created only by AddEditorListener. Null means there is no editor listener, which
        /// HasEditorListener reports.
        /// </summary>
        public OnLogAdded _onEditorLogAdded;

        public static LogManager _instance;

        /// <summary>
        /// Created on first access, and later accesses return the same object, so all callers share
        /// its lists and counters.
        /// </summary>
        public static LogManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LogManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Lets callers check for the store without creating it, unlike Instance.
        /// </summary>
        public static bool HasInstance
        {
            get
            {
                return _instance != null;
            }
        }

        public bool HasEditorListener
        {
            get
            {
                return _onEditorLogAdded != null;
            }
        }

        /// <summary>
        /// Static, so ids keep increasing across Clear; the first entry gets 1.
        /// </summary>
        static long _sId = 0L;

        int _warningCount;
        int _errorCount;

        /// <summary>
        /// Grows with every entry until Clear is called; nothing here trims it.
        /// </summary>
        List<LogModel> _logModels = new List<LogModel>();
        List<string> _tags = new List<string>();

        public void AddListener(UnityAction<LogModel> action)
        {
            _onLogAdded.AddListener(action);
        }

        public void RemoveListener(UnityAction<LogModel> action)
        {
            _onLogAdded.RemoveListener(action);
        }

        public void AddWaringCountListener(UnityAction<int> listener)
        {
            _onLogWarningCount.AddListener(listener);
        }

        public void RemoveWaringCountListener(UnityAction<int> listener)
        {
            _onLogWarningCount.RemoveListener(listener);
        }

        public void AddErrorCountListener(UnityAction<int> listener)
        {
            _onLogErrorCount.AddListener(listener);
        }

        public void RemoveErrorCountListener(UnityAction<int> listener)
        {
            _onLogErrorCount.RemoveListener(listener);
        }

        public void AddNetworkPingListener(UnityAction<int> listener)
        {
            _onLogNetworkPing.AddListener(listener);
        }

        public void RemoveNetworkPingListener(UnityAction<int> listener)
        {
            _onLogNetworkPing.RemoveListener(listener);
        }

        /// <summary>
        /// Holds at most one editor action, and further calls are ignored while the editor event
        /// exists.
        /// </summary>
        public void AddEditorListener(UnityAction<LogModel> action)
        {
            if (_onEditorLogAdded == null)
            {
                _onEditorLogAdded = new OnLogAdded();
                _onEditorLogAdded.AddListener(action);
            }
        }

        /// <summary>
        /// Drops the whole editor event whatever action is passed, so a later AddEditorListener
        /// call can register again.
        /// </summary>
        public void RemoveEditorListener(UnityAction<LogModel> action)
        {
            if (_onEditorLogAdded != null)
            {
                _onEditorLogAdded = null;
            }
        }
        
        /// <summary>
        /// Ping samples are broadcast but not stored, so listeners added later miss earlier values.
        /// </summary>
        public void AddPing(int milisec)
        {
            _onLogNetworkPing.Invoke(milisec);
        }

        /// <summary>
        /// The entry is stored and its tag recorded before any listener runs, so handlers that read
        /// GetAllLogs or Tags already see it. The count events fire after the general event. A
        /// space is appended to every message. Warnings and errors always reach the Unity console,
        /// and other types only do so when printConsole is true.
        /// </summary>
        public void AddLog(bool printConsole, int frameBattle, List<LogFrame> logFrames, LogType type, LogColor color, string tag, string log)
        {
            LogModel model = new LogModel();
            model._id = ++_sId;
            model._frameTime = Time.frameCount;
            model._frameBattle = frameBattle;
            model._timestamp = Timestamp();
            model._type = type;
            model._color = color;
            model._tag = tag;
            model._log = log + " ";

            // Frames are added to the entry's own list; a null or empty list leaves it empty.
            if (logFrames != null && logFrames.Count > 0)
            {
                model._stackFrames.AddRange(logFrames);
            }

            if (model._type == LogType.Warning)
            {
                _warningCount++;
            }

            if (model._type == LogType.Error)
            {
                _errorCount++;
            }

            _logModels.Add(model);
            AddTag(tag);

            _onLogAdded.Invoke(model);

            if (model._type == LogType.Warning)
            {
                _onLogWarningCount.Invoke(_warningCount);
            }

            if (model._type == LogType.Error)
            {
                _onLogErrorCount.Invoke(_errorCount);
            }

            if (_onEditorLogAdded != null)
            {
                _onEditorLogAdded.Invoke(model);
            }

            if (printConsole || type == LogType.Error || type == LogType.Warning)
            {
                PrintConsole(model);
            }
        }

        /// <summary>
        /// The short overloads use battle frame 0, and this one also uses no forced console echo.
        /// </summary>
        public void AddLog(List<LogFrame> logFrames, LogType type, LogColor color, string tag, string log)
        {
            AddLog(false, 0, logFrames, type, color, tag, log);
        }

        public void AddLog(bool printConsole, List<LogFrame> logFrames, LogType type, LogColor color, string tag, string log)
        {
            AddLog(printConsole, 0, logFrames, type, color, tag, log);
        }

        /// <summary>
        /// Does not raise the count events, so count labels keep showing old values until the next
        /// warning or error.
        /// </summary>
        public void Clear()
        {
            _warningCount = 0;
            _errorCount = 0;
            _logModels.Clear();
            _tags.Clear();
        }

        /// <summary>
        /// Builds a plain-text dump of every entry, oldest first, with columns picked by OR-ed
        /// LogContentType flags. Each present column is padded and followed by a space. Example
        /// with Id | Tag (65): entry 12 tagged Battle with message "hit" gives "12   [Battle]
        /// hit " and a newline.
        /// </summary>
        public string GetString(int logContentType)
        {
            StringBuilder sb = new StringBuilder();

            Debug.Log("Generate string log for " + _logModels.Count + "lines");
            for (int c = _logModels.Count, i = 0; i < c; ++i)
            {
                LogModel logModel = _logModels[i];

                string sId = string.Empty;
                string sTime = string.Empty;
                string sFrameTime = string.Empty;
                string sFrameBattle = string.Empty;
                string sStack = string.Empty;
                string sTag = string.Empty;

                // Padding only sets a minimum width, so longer values push later columns to the
                // right.
                if ((logContentType & LogContentType.Id) > 0)
                {
                    sId = string.Empty + logModel._id;
                    sId = sId.PadRight(4);
                }

                if ((logContentType & LogContentType.FrameTime) > 0)
                {
                    sFrameTime = string.Empty + logModel._frameTime;
                    sFrameTime = sFrameTime.PadRight(4);
                }

                if ((logContentType & LogContentType.FrameBattle) > 0)
                {
                    sFrameBattle = string.Empty + logModel._frameBattle;
                    sFrameBattle = sFrameBattle.PadRight(4);
                }

                if ((logContentType & LogContentType.Tag) > 0)
                {
                    sTag = "[" + logModel._tag + "]";
                    sTag = sTag.PadRight(12);
                }

                // Shows only the first frame's method and line, and stays blank for entries with
                // no frames.
                if ((logContentType & LogContentType.StackFrame) > 0)
                {
                    if (logModel._stackFrames.Count > 0)
                    {
                        LogFrame frame = logModel._stackFrames[0];
                        sStack = frame._function + "(" + frame._line + ")";
                        sStack = sStack.PadRight(24);
                    }
                }

                if ((logContentType & LogContentType.Id) > 0) sb.Append(sId).Append(" ");
                if ((logContentType & LogContentType.FrameTime) > 0) sb.Append(sFrameTime).Append(" ");
                if ((logContentType & LogContentType.FrameBattle) > 0) sb.Append(sFrameBattle).Append(" ");
                if ((logContentType & LogContentType.Tag) > 0) sb.Append(sTag).Append(" ");
                if ((logContentType & LogContentType.StackFrame) > 0) sb.Append(sStack).Append(" ");

                sb.Append(logModel._log).Append("\n");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns the live list rather than a copy, so changes made by callers change the store.
        /// </summary>
        public List<LogModel> GetAllLogs()
        {
            return _logModels;
        }

        public List<string> Tags
        {
            get { return _tags; }
        }

        /// <summary>
        /// An empty pattern becomes "*", which matches every tag. Patterns are tag names separated
        /// by '|', such as "Battle|Skill", and each is matched whole and case-insensitively after
        /// trimming.
        /// </summary>
        public List<LogModel> GetLogByTags(string regex, LogType type)
        {
            regex = regex == string.Empty ? "*" : regex;

            List<LogModel> models = new List<LogModel>();
            foreach (var log in _logModels)
            {
                bool isContain = CheckFilter(log, type, regex);
                if (isContain)
                {
                    models.Add(log);
                }
            }

            return models;
        }

        public static bool CheckFilter(LogModel model, LogType type, string tags)
        {
            bool isContain = true;
            isContain &= CheckType(model, type);
            isContain &= CheckTag(model, tags);
            return isContain;
        }

        /// <summary>
        /// Info is the wildcard type and matches every entry.
        /// </summary>
        static bool CheckType(LogModel model, LogType filterType)
        {
            return filterType == LogType.Info || model._type == filterType;
        }

        /// <summary>
        /// Null, empty or "*" filters pass everything. Otherwise an entry whose tag is blank after
        /// trimming is rejected before any comparison.
        /// </summary>
        static bool CheckTag(LogModel model, string filterTags)
        {
            if (string.IsNullOrEmpty(filterTags))
                return true;

            filterTags = filterTags.Trim();
            if (filterTags == "*")
                return true;

            string tag = model._tag.Trim();
            if (string.IsNullOrEmpty(tag))
                return false;

            string[] filterArray = filterTags.Split('|');
            if (IsContain(tag, filterArray))
                return true;

            return false;
        }

        /// <summary>
        /// This is an exact match, not a substring match: " battle " matches the tag "Battle" but
        /// "Bat" does not.
        /// </summary>
        static bool IsContain(string tag, string[] tags)
        {
            for (int i = 0, s = tags.Length; i < s; ++i)
            {
                string filteredTag = tags[i].Trim();
                if (filteredTag.ToLower() == tag.ToLower())
                {
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Milliseconds of local time since DateTime.MinValue; LogLayer adds the value back to
        /// MinValue to display it.
        /// </summary>
        long Timestamp()
        {
            return (long)(System.DateTime.Now - System.DateTime.MinValue).TotalMilliseconds;
        }

        /// <summary>
        /// A linear search keeps each tag once, in order of first use, and the empty tag is stored
        /// too.
        /// </summary>
        void AddTag(string tag)
        {
            if (!_tags.Contains(tag))
            {
                _tags.Add(tag);
            }
        }

        /// <summary>
        /// Prefixes the first frame's method and line; errors as well as warnings go through
        /// Debug.LogWarning.
        /// </summary>
        void PrintConsole(LogModel logModel)
        {
            string log = string.Empty;
            if (logModel._stackFrames.Count > 0)
            {
                log += logModel._stackFrames[0]._function + "(" + logModel._stackFrames[0]._line + "): ";
            }

            log += logModel._log;

            if (logModel._type == LogType.Error)
            {
                Debug.LogError(log);
            }
            else if (logModel._type == LogType.Warning)
            {
                Debug.LogWarning(log);
            }
            else
            {
                Debug.Log(log);
            }
        }
    }
}
