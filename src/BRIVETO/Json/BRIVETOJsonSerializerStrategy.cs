/*
 * Options for JsonWriter.Serialize. Members marked JsonIgnore with one of the IgnoreTags are left
 * out, e.g. the "Server" tag keeps editor-only fields out of what is sent to the server.
 */
using System.Collections.Generic;

namespace BRIVETO.Json
{
    public class BRIVETOJsonSerializerStrategy
    {
        public BRIVETOJsonSerializerStrategy()
        {
            IgnoreTags = new List<string>();
        }

        public List<string> IgnoreTags { get; private set; }
    }
}
