/*
 * Names the JSON key of a field or property. A dotted name such as "Resource.Gold" means the key
 * "Gold" inside the object under "Resource". Private and readonly fields are read through it too.
 */
using System;

namespace BRIVETO.Json
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class JsonHeaderAttribute : Attribute
    {
        public JsonHeaderAttribute(string name, JsType jsType = JsType.AutoDetect)
        {
            Name = name;
            JsType = jsType;
        }

        public string Name { get; private set; }

        public JsType JsType { get; private set; }
    }
}
