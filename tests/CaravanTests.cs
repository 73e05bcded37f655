/*
 * Opens the caravan popup from the City and checks that the first slot offers an open button while
 * the second still shows a time. It records gold and a fixed set of card counts, then opens the
 * chest, clicking through each revealed card until the summary appears. Finally it checks that
 * gold and card counts grew by exactly what the revealed lines show, and that a last click closes
 * the popup and empties the slot.
 */
using System.Collections.Generic;
using Engine;
using TMPro;
using UnityEngine;
using Xunit;

// The caravan, reached from the City: an arrived chest opens and gives what it reveals.
[Collection("Server")]
public class CaravanTests : GameTest
{
    /// <summary>
    /// A card the player has never had has no data, so it counts as zero copies.
    /// </summary>
    static int Copies(string cardId)
    {
        CardProgressData card = Player.GetData<CardProgressData>(cardId);
        return card == null ? 0 : card.Qty;
    }

    [Fact]
    public void OpeningAnArrivedCaravanChestAddsExactlyTheRewardsThePopupReveals()
    {
        ReachCity();

        _player.Run("click CityLayer/ButtonCaravan");
        // The seed's first slot holds an arrived chest; the second one's is still on its way.
        Assert.NotNull(Engine.Player.Find("GameCanvas/PopupNode/Popup_Caravan*/Slot0/ButtonOpen"));
        Assert.Null(Engine.Player.Find("GameCanvas/PopupNode/Popup_Caravan*/Slot1/ButtonOpen"));
        Assert.NotEqual(string.Empty, Engine.Player.Find("GameCanvas/PopupNode/Popup_Caravan*/Slot1/Time").GetComponent<TextMeshProUGUI>().text);

        int gold = Player.Default.Gold;
        // Only these cards are checked afterwards; a revealed card outside this list changes no
        // assertion.
        var cardIds = new[] { "Card.Inf.Swordsman", "Card.Skr.Archer", "Card.Cav.Knight", "Card.Inf.Hanzo", "Card.None.Zhuge" };
        var copies = new Dictionary<string, int>();
        foreach (string id in cardIds)
        {
            copies[id] = Copies(id);
        }

        _player.Run("click GameCanvas/PopupNode/Popup_Caravan*/Slot0/ButtonOpen");
        _player.Run("wait 2");
        var popup = Engine.Player.Find("GameCanvas/PopupNode/Popup_OpenChest*").GetComponent<Popup_OpenChest>();

        // Each open reveals the next card, until the summary shows.
        var revealed = new List<string>();
        Card_OpenChest shown = null;
        // The loop allows at most 30 clicks and stops once the summary gives upperNode a child. A
        // card is recorded only when CurrentCard changes, so clicking while the same card is shown
        // does not count it twice.
        for (int i = 0; i < 30 && popup.upperNode.childCount == 0; i++)
        {
            if (popup.CurrentCard != null && popup.CurrentCard != shown)
            {
                shown = popup.CurrentCard;
                revealed.Add(Text(shown, "Name") + " " + Text(shown, "Quantity"));
            }
            _player.Run("click GameCanvas/PopupNode/Popup_OpenChest*/ButtonOpen");
            _player.Run("wait 1");
        }
        Assert.True(popup.upperNode.childCount > 0);
        Assert.NotEmpty(revealed);

        int goldRevealed = 0;
        var cardsRevealed = new Dictionary<string, int>();
        foreach (string line in revealed)
        {
            // Each line is "Name +N"; the split assumes the name has no spaces, and Substring(1)
            // drops the plus sign, so "+50" becomes 50.
            string[] parts = line.Split(' ');
            int quantity = int.Parse(parts[1].Substring(1));
            if (parts[0] == "Resource.Gold")
            {
                goldRevealed += quantity;
            }
            else
            {
                // Adds up repeated reveals of the same card, for example "+2" then "+3" gives 5.
                cardsRevealed[parts[0]] = (cardsRevealed.ContainsKey(parts[0]) ? cardsRevealed[parts[0]] : 0) + quantity;
            }
        }
        Assert.Equal(gold + goldRevealed, Player.Default.Gold);
        foreach (string id in cardIds)
        {
            int expected = cardsRevealed.ContainsKey(id) ? cardsRevealed[id] : 0;
            Assert.Equal(copies[id] + expected, Copies(id));
        }

        // The open after the summary closes the popup, and the slot is empty.
        _player.Run("click GameCanvas/PopupNode/Popup_OpenChest*/ButtonOpen");
        // Two frames give the closed popup time to be removed before it is looked up.
        _player.Run("frames 2");
        Assert.Null(Engine.Player.Find("GameCanvas/PopupNode/Popup_OpenChest*"));
        Assert.Null(Engine.Player.Find("GameCanvas/PopupNode/Popup_Caravan*/Slot0/ButtonOpen"));
    }

    /// <summary>
    /// Reads the text of a named child on the revealed card.
    /// </summary>
    static string Text(Card_OpenChest card, string child)
    {
        return card.transform.Find(child).GetComponent<TextMeshProUGUI>().text;
    }
}
