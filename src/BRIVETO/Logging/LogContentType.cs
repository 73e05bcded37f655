/*
 * Bit flags for GetString that are OR-ed to pick columns; for example Id | Tag = 65 shows the id
 * and the tag.
 */
namespace BRIVETO.Logging
{
    public static class LogContentType
    {
        public static readonly int Id = 1;
        public static readonly int FrameTime = 2;
        public static readonly int FrameBattle = 4;
        public static readonly int Timestamp = 8;
        public static readonly int Type = 16;
        public static readonly int StackFrame = 32;
        public static readonly int Tag = 64;
    }
}
