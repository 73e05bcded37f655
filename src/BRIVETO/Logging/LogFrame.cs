/*
 * One captured call-stack frame: type names, source file, method name and line, filled by
 * GetFrameInfo.
 */
namespace BRIVETO.Logging
{
    public class LogFrame
    {
        public int _line;
        public string _reflectedTypeFullname = string.Empty;
        public string _reflectedTypeName = string.Empty;
        public string _file = string.Empty;
        public string _function = string.Empty;
    }
}
