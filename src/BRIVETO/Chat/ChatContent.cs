/*
 * Holds the payload of a chat item, parsed from its JSON "Content" object. An event carries a
 * phrase key with string parameters, and a message carries the sender name, clan role and text.
 * ChatItemDataCreator picks the subclass by item type, and the chat rows cast back to it.
 */
using BRIVETO.Json;
using System;

namespace BRIVETO.Chat
{
    /// <summary>
    /// Has no members, so holders keep it as this type and cast it to a subclass.
    /// </summary>
    public abstract class ChatContent
    {
        protected ChatContent()
        {
        }
    }
    
    public class ChatContentEvent : ChatContent
    {
        protected string[]      _params;
        protected string        _phrase;

        public ChatContentEvent(JsonReader reader)
        {
            JsonReader  array   = reader.Get("Params");
            // The array is sized from the "Params" count, so an empty array gives no parameters.
            _params             = new string[array.Count];
            for (int i = 0; i < array.Count; i++)
            {
                _params[i]      = array.GetString(i);
            }
            _phrase             = reader.GetString("Phrase");
        }


        public string[]     Params
        {
            get
            {
                return _params;
            }
        }

        public string       Phrase
        {
            get
            {
                return _phrase;
            }
        }
    }

    public class ChatContentMessage : ChatContent
    {
        /// <summary>
        /// Not read from JSON; stays false until IsMyMessage is set.
        /// </summary>
        protected bool          _owner;
        /// <summary>
        /// The constructor replaces these defaults with whatever the JSON reader returns.
        /// </summary>
        protected string        _name   = string.Empty;
        protected ClanRole      _role   = ClanRole.Member;
        protected string        _text   = string.Empty;

        public ChatContentMessage(JsonReader reader)
        {
            _name           = reader.GetString("Name");
            _text           = reader.GetString("Text");
            // Role must be the exact name of a ClanRole member, since Enum.Parse throws on any
            // other string.
            _role           = (ClanRole)Enum.Parse(typeof(ClanRole), reader.GetString("Role"));
        }

        public string     Text
        {
            set
            {
                _text       = value;
            }
            get
            {
                return _text;
            }
        }

        public string     PlayerName
        {
            set
            {
                _name       = value;
            }
            get
            {
                return _name;
            }
        }

        public ClanRole     PlayerRole
        {
            set
            {
                _role       = value;
            }
            get
            {
                return _role;
            }
        }

        public  bool        IsMyMessage
        {
            set
            {
                _owner      = value;
            }
            get
            {
                return _owner;
            }
        }
    }
}
