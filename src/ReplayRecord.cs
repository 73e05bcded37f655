/*
 * Holds one replay entry: a frame, a type and raw data bytes.
 */
using Google.Protobuf;

public class ReplayRecord
{
    public int frame;
    public PB.RType _type;
    public byte[] _data;
}
