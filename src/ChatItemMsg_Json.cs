/*
 * Serializable shape of one chat message with its sender, date, type and content.
 */
using System;
using UnityEngine;

[Serializable]
public class ChatItemMsg_Json
{
    public string Sender;
    public double Date;
    public string Type;
    public ChatContent_Json Content;
}
