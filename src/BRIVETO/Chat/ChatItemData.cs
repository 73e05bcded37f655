/*
 * Stores one chat item's id and its header fields read from JSON: type, date and sender. Load
 * fills these fields, and ChatItemDataCreator attaches the content afterwards according to Type.
 */
using BRIVETO.Json;
using System;

namespace BRIVETO.Chat
{
    public class    ChatItemData
    {
        protected string            _id;
        protected ChatItemType      _type;
        protected double            _timestamp;
        public    ChatContent       _content;
        protected string            _sender = string.Empty;

        /// <summary>
        /// Only the id is set here, and Type keeps the enum's default until Load runs.
        /// </summary>
        public         ChatItemData(string     id)
        {
            _id     = id;
        }

        public      void    Load(JsonReader     reader)
        {
            // The "Type" string must name a ChatItemType member exactly, or Enum.Parse throws.
            _type           = (ChatItemType)Enum.Parse(typeof(ChatItemType), reader.GetString("Type"));
            // The JSON "Date" value becomes Timestamp, which the message row passes on to its
            // elapsed-time display.
            _timestamp      = reader.GetDouble("Date");
            _sender         = reader.GetString("Sender");
        }

        public  ChatItemType    Type
        {
            get
            {
                return      _type;
            }
        }

        public  double          Timestamp
        {
            get
            {
                return      _timestamp;
            }
            set
            {
                _timestamp  = value;
            }
        }

        public  string          Sender
        {
            set
            {
                _sender     = value;
            }
            get
            {
                return      _sender;
            }
        }

        public  ChatContent     Content
        {
            set
            {
                _content    = value;
            }
            get
            {
                return  _content;
            }
        }

        public  string          Id
        {
            get
            {
                return _id;
            }
        }
        
    }
}
