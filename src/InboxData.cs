/*
 * The body of one inbox entry: its title, its text and the raw JSON of its action (a URL, an app
 * link or a reward), which InboxModel parses by the entry's type.
 */
using System;
using BRIVETO.Json;

[Serializable]
public class InboxData
{
    [JsonHeader("Title")]
    public string _title;

    [JsonHeader("Content")]
    public string _content;

    [JsonHeader("Action")]
    private object _action;

    /// <summary>
    /// The action object, or null when the entry has none.
    /// </summary>
    public JsonReader _actionData
    {
        get { return _action == null ? null : new JsonReader(_action); }
    }
}
