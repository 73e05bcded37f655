/*
 * The shop's data, kept for the whole game on DataManagement. Send_Get_Shop fetches every shop
 * with Cmd.Shop.Info; its reply's Data holds one ShopModel under each KEYS.SHOP id, which GetShop
 * gives back. A failed fetch keeps the shops already held. OnIAPPurchased, the store's listener,
 * takes a paid product to the server and fetches the shops again. Buy pays for an item in gold or
 * diamonds with the command of its shop, and ResetFreeChest makes the claimed free chest claimable
 * again for diamonds; both fetch the shops again before they answer.
 */
using System;
using System.Collections.Generic;
using BRIVETO.Json;
using BRIVETO.PlayFab;
using BRIVETO.Toast;
using UnityEngine.Purchasing;

[Serializable]
public class ShopManager : IManager
{
    private Dictionary<string, ShopModel> _shops = new Dictionary<string, ShopModel>();

    public static ShopManager Instance => DataManagement.Instance.ShopManager;

    /// <summary>
    /// The callback runs once the reply is in, whether or not the fetch succeeded.
    /// </summary>
    public void Send_Get_Shop(Action callback = null)
    {
        CloudScriptCommand cmd = new CloudScriptCommand()
        {
            CommandKey = CMD.SHOP.INFO,
            CallBack = (result) =>
            {
                var json = new JsonReader(result);
                var data = json.Get("Data");
                if (json.GetBool("Success") && data != null)
                {
                    _shops.Clear();
                    data.ExtractToDict(_shops);
                }
                if (callback != null)
                {
                    callback();
                }
            }
        };
        PlayFabClient.PushCommand(cmd);
    }

    /// <summary>
    /// Null until a fetch has brought the shop.
    /// </summary>
    public ShopModel GetShop(string shopId)
    {
        ShopModel shop;
        _shops.TryGetValue(shopId, out shop);
        return shop;
    }

    public void OnIAPPurchased(Product product)
    {
        CloudScriptCommand cmd = new CloudScriptCommand()
        {
            CommandKey = CMD.SHOP.BUY_DIAMOND,
            Parameters = new Dictionary<string, string>()
            {
                { "PackId", product.definition.id },
                { "Receipt", product.receipt }
            },
            CallBack = (result) =>
            {
                Send_Get_Shop();
            }
        };
        PlayFabClient.PushCommand(cmd);
    }

    /// <summary>
    /// Answers at once whether the player has the gold; the command that spends it takes it. Short
    /// of gold: the toast, and false.
    /// </summary>
    public void TryToSpendGold(int gold, Action<bool> callback)
    {
        bool enough = Player.Default.Gold >= gold;
        if (!enough)
        {
            Toast.Message("common.not_enough_gold");
        }
        if (callback != null)
        {
            callback(enough);
        }
    }

    /// <summary>
    /// Gold packs go through Cmd.Shop.BuyGold, cards through BuyCard, chests through BuyChest, the
    /// free chest through ClaimFreeGift. The callback gets what the purchase gave (the reply's
    /// Data.Items, e.g. a chest's rewards), or null when it failed (the toast tells why); the
    /// server's actions have changed the player by then.
    /// </summary>
    public void Buy(ShopItemModel item, Action<List<RewardItemData>> callback)
    {
        string command;
        if (item._shopType == ShopItemModel.ShopType.Free)
        {
            command = CMD.SHOP.CLAIM_FREE_GIFT;
        }
        else if (item._shopType == ShopItemModel.ShopType.Gold)
        {
            command = CMD.SHOP.BUY_GOLD;
        }
        else if (item._itemFlag == ShopItemFlag.Card)
        {
            command = CMD.SHOP.BUY_CARD;
        }
        else
        {
            command = CMD.SHOP.BUY_CHEST;
        }

        List<RewardItemData> items = null;
        CloudScriptCommand cmd = new CloudScriptCommand()
        {
            CommandKey = command,
            Parameters = new Dictionary<string, string>() { { "PackId", item._packId } },
            CallBack = (result) =>
            {
                items = ReadItems(new JsonReader(result));
            }
        };
        PlayFabClient.PushCommand(cmd);
        Send_Get_Shop(() =>
        {
            if (callback != null)
            {
                callback(items);
            }
        });
    }

    /// <summary>
    /// Cmd.Shop.ResetChest; the callback tells whether the free chest can be claimed again.
    /// </summary>
    public void ResetFreeChest(Action<bool> callback)
    {
        bool success = false;
        CloudScriptCommand cmd = new CloudScriptCommand()
        {
            CommandKey = CMD.SHOP.RESET_CHEST,
            CallBack = (result) =>
            {
                success = ReadItems(new JsonReader(result)) != null;
            }
        };
        PlayFabClient.PushCommand(cmd);
        Send_Get_Shop(() =>
        {
            if (callback != null)
            {
                callback(success);
            }
        });
    }

    /// <summary>
    /// Null for a failed reply, after the toast of its error.
    /// </summary>
    private static List<RewardItemData> ReadItems(JsonReader json)
    {
        JsonReader data = json.Get("Data");
        if (!json.GetBool("Success"))
        {
            Toast.Message(data != null && data.ContainsKey("Error") ? data.GetString("Error") : "common.error");
            return null;
        }
        var items = new List<RewardItemData>();
        JsonReader list = data != null ? data.Get("Items") : null;
        for (int i = 0, count = list != null ? list.Count : 0; i < count; i++)
        {
            items.Add(list.Deserialize<RewardItemData>(i));
        }
        return items;
    }
}
