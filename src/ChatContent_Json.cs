/*
 * Serializable content of a chat message as it is written to the database: the sender's name and
 * clan role, and the text.
 */
using System;

[Serializable]
public class ChatContent_Json
{
    public string Name;
    public string Role;
    public string Text;
}
