/*
 * The listing of one inbox entry, as stored under Inbox/<player id>/<key> or sent with a news item:
 * its type and status strings, the key of its body under MailData or MailServer, its time and
 * title, and the text of a plain message, which has no body to load. _key is the entry's own key,
 * set by InboxManager after parsing.
 */
using System;
using BRIVETO.Json;

[Serializable]
public class InboxMeta
{
    public string _key = string.Empty;

    [JsonHeader("Type")]
    public string _type;

    [JsonHeader("Status")]
    public string _status;

    [JsonHeader("DataKey")]
    public string _dataKey;

    /// <summary>
    /// Milliseconds since the Unix epoch; the lists sort newest first by it.
    /// </summary>
    [JsonHeader("Timestamp")]
    public double _timestamp;

    [JsonHeader("Title")]
    public string _title;

    [JsonHeader("Content")]
    public string _content;
}
