/*
 * The shop's data, kept for the whole game on DataManagement. Send_Get_Shop fetches every shop
 * with Cmd.Shop.Info; its reply's Data holds one ShopModel under each KEYS.SHOP id, which GetShop
 * gives back. A failed fetch keeps the shops already held. OnIAPPurchased, the store's listener,
 * takes a paid product to the server and fetches the shops again.
 */
using System;
using System.Collections.Generic;
using BRIVETO.Json;
using BRIVETO.PlayFab;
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
}
