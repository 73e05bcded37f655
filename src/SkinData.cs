using System;

/// <summary>
/// The skin the server set on the player's profile; its Id names the skin.
/// </summary>
[Serializable]
public class SkinData : BaseServerData
{
}
