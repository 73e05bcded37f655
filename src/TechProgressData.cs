using System;

/// <summary>
/// The player's research level of one tech, stored under the tech id. A tech never researched has
/// no record and counts as level 0.
/// </summary>
[Serializable]
public class TechProgressData : BaseServerData
{
    public int Level;
}
