/*
 * One replay record filed under a battle frame: its type and the message it holds. Several may
 * share a frame.
 */
using Google.Protobuf;
using PB;

public class FrameRecord
{
    public int Frame { get; set; }

    public RType Type { get; set; }

    public IMessage Data { get; set; }
}
