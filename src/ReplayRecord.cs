/*
 * Holds one replay entry: a frame, a type and raw data bytes.
 */
using Google.Protobuf;

public class ReplayRecord
{
    public int frame;
    public ReplayType _type;
    public byte[] _data;
}
