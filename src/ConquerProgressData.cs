using System;

/// <summary>
/// The player's progress on one conquer stage, stored whole as the server sends it.
/// </summary>
[Serializable]
public class ConquerProgressData : BaseServerData
{
}
