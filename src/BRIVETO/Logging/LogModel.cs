/*
 * One stored log entry built by AddLog: sequential id, Unity frame, battle frame, millisecond
 * timestamp, type, color, tag, text and caller frames.
 */
using System.Collections.Generic;

namespace BRIVETO.Logging
{
    public class LogModel
    {
        public long _id;
        public int  _frameTime;
        public int _frameBattle;
        public long _timestamp;
        public LogType _type = LogType.Info;
        public LogColor _color;
        public string _tag;
        public string _log;

        public List<LogFrame> _stackFrames = new List<LogFrame>();
    }
}
