/*
 * Chat list rows that render a ChatItemData. The message row shows the sender name, translated
 * clan role, text and elapsed time. The event row fills a translated phrase with the event's
 * parameters and tints its background by event type.
 */
using BRIVETO.Chat;
using BRIVETO.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace BRIVETO.Chat
{
    public class ChatItemUI : MonoBehaviour
    {
        public    ChatItemUI()
        {

        }
    }

    public class ChatItemUI_Msg : ChatItemUI
    {
        [SerializeField]
        private Text                _txtPlayerName;

        [SerializeField]
        private Text                _txtPlayerRole;

        [SerializeField]
        private Text                _txtContent;

        [SerializeField]
        private ElapsedTime         _txtTime;

        private ChatItemData        _data;

        public ChatItemUI_Msg()
        {
        }

        public  void            SetData(ChatItemData    data)
        {
            _data               = data;
            // A null item only clears the stored data, and the texts keep what they showed before.
            if (_data != null)
            {
                // The cast throws InvalidCastException unless the content is a ChatContentMessage,
                // so this row suits MsgDefault items only.
                ChatContentMessage      cMsg    = (ChatContentMessage)data.Content;
                _txtPlayerName.text             = cMsg.PlayerName;
                _txtPlayerRole.text             = ClanManager.GetRoleTranslation(cMsg.PlayerRole);
                _txtContent.text                = cMsg.Text;
                _txtTime.Timestamp              = _data.Timestamp;
            }
        }
    }

    public class ChatItemUI_Event : ChatItemUI
    {
        /// <summary>
        /// Light red and light green, used as background tints for negative and positive events.
        /// </summary>
        private static Color    NEGATIVE_COLOR  = new Color(1f, 0.43f, 0.43f);
        private static Color    POSITIVE_COLOR  = new Color(0.43f, 1f, 0.43f);

        [SerializeField]
        private Text                _text;

        [SerializeField]
        private Image               _imgBackground;

        private ChatItemData        _data;

        public ChatItemUI_Event()
        {
        }

        public  void            SetData(ChatItemData    data)
        {
            _data               = data;
            if (_data != null)
            {
                ChatContentEvent    cEvent  = (ChatContentEvent)data.Content;
                string phrase           = cEvent.Phrase;
                // The translation serves as a format string: {0} takes Params[0] and {1} takes
                // Params[1], and a placeholder past the last parameter makes string.Format throw.
                _text.text                  = string.Format(Translator.Default.GetTranslation(phrase), (object[])cEvent.Params);
                // Any other type leaves the background color unchanged.
                switch (_data.Type)
                {
                    case ChatItemType.EvtPositive:
                        {
                            _imgBackground.color    = POSITIVE_COLOR;
                        }
                        break;
                    case ChatItemType.EvtNegative:
                        {
                            _imgBackground.color    = NEGATIVE_COLOR;
                        }
                        break;
                }
            }
        }
    }
}
