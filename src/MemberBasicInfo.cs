/*
 * Serializable clan member summary; neither constructor sets Donated or GloryPoint, so they keep
 * their default of zero.
 */
using System;

[Serializable]
public class MemberBasicInfo
{
    public readonly string Name;
    public readonly ClanRole Role;
    public readonly int Donated;
    public readonly int GloryPoint;
    public string ClanId;
    public string Id;

    public MemberBasicInfo()
    {

    }

    public MemberBasicInfo(string name, ClanRole role, string id)
    {
        Name = name;
        Role = role;
        Id = id;
    }
}
