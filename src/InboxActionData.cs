/*
 * The typed action of an inbox entry, parsed from InboxData's action JSON by InboxModel; each kind
 * of entry with an action has its own subclass.
 */
using System;

[Serializable]
public class InboxActionData
{
}
