using UnityEngine;

/// <summary>
/// Helpers shared across screens.
/// </summary>
public static class GameUtils
{
    /// <summary>
    /// Marks a card the player has just got as new, kept on this device under "NewCard." + its id.
    /// </summary>
    public static void FlagNewCard_Add(string cardId)
    {
        PlayerPrefs.SetInt("NewCard." + cardId, 1);
    }
}
