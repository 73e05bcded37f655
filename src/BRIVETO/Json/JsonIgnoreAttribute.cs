/*
 * Keeps a member out of what JsonWriter writes. An empty tag leaves it out always; any other tag
 * only when the serializer strategy lists that tag in its IgnoreTags.
 */
using System;

namespace BRIVETO.Json
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class JsonIgnoreAttribute : Attribute
    {
        public JsonIgnoreAttribute(string tag = "")
        {
            Tag = tag;
        }

        public string Tag { get; private set; }

        public bool Ignores(BRIVETOJsonSerializerStrategy strategy)
        {
            if (string.IsNullOrEmpty(Tag))
            {
                return true;
            }
            return strategy != null && strategy.IgnoreTags.Contains(Tag);
        }
    }
}
