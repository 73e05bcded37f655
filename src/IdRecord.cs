/*
 * One replay record filed under a unique string id (a projectile's "proj_<id>"): its type and the
 * message it holds.
 */
using Google.Protobuf;
using PB;

public class IdRecord
{
    public string Id { get; set; }

    public RType Type { get; set; }

    public IMessage Data { get; set; }
}
