/*
 * Server data carrying only a gold amount.
 */
using System;

[Serializable]
public class ResourceServerData : BaseServerData
{
    public int Gold;
}
