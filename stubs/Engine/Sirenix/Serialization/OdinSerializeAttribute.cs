// Stand-in for Odin's Sirenix.Serialization.OdinSerializeAttribute: marks a member that Odin
// serializes; the engine stand-in's asset loader reads such members too.
using System;

namespace Sirenix.Serialization
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class OdinSerializeAttribute : Attribute
    {
    }
}
