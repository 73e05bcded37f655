/*
 * The city's screen: the main HUD and one button for each screen the city opens (campaign,
 * conquer, clan boss, arena, training camp, battle event, decks, shop, research, caravan, clan,
 * chat, inbox, leaderboard, battle logs, settings); each screen's job wires its own button in the
 * view. It plays the city music, opens the daily bonus popup, and sends the player to set up the
 * defence army.
 * The shop's selections are bought here: cash packs from the store, chests shown with their odds
 * and then opened, everything else from the server for gold or diamonds. The chat sidebar's unread
 * count shows on the chat button.
 */
using BRIVETO.Sound;
using BRIVETO.Toast;
using System.Collections.Generic;
using UnityEngine;

public class CityLayer : Layer
{
    [SerializeField] private AudioAsset _musicBG;
    [SerializeField] private GameObject _popupDailyRef;
    [SerializeField] private GameObject _popupShopRef;
    [SerializeField] private GameObject _popupResearchRef;
    [SerializeField] private GameObject _popupManageCardRef;
    [SerializeField] private GameObject _popupClanRef;
    [SerializeField] private GameObject _popupLeaderboardRef;
    [SerializeField] private GameObject _popupTrainingCampRef;
    [SerializeField] private GameObject _popupBattleEventRef;
    [SerializeField] private Sidebar_Chat _sidebarChat;
    [SerializeField] private HudItem_Chat _hudItemChat;

    protected override void OnPostAwake()
    {
        base.OnPostAwake();
        _sidebarChat.SetNewMessageListener(_hudItemChat.SetUnread);
    }

    protected override void OnStart()
    {
        SoundManager.BGM_Play(_musicBG);
    }

    public void ShowDailyPopup()
    {
        Instantiate(_popupDailyRef).GetComponent<Popup>().Show();
    }

    public void ShowResearchPopup()
    {
        Instantiate(_popupResearchRef).GetComponent<Popup>().Show();
    }

    public void ShowClanPopup()
    {
        Instantiate(_popupClanRef).GetComponent<Popup>().Show();
    }

    public void OnCampaignClick()
    {
        _baseController.LoadScene(SceneType.Campaign);
    }

    /// <summary>
    /// Settings is made by name through ResourceCache, so the runtime prefabs are registered first.
    /// </summary>
    public void ShowSettingsPopup()
    {
        ResourceCache.LoadAllObjects("Runtime");
        SettingsPopup.ShowPopup();
    }

    public void ShowLeaderboardPopup()
    {
        Instantiate(_popupLeaderboardRef).GetComponent<Popup>().Show();
    }

    public void ShowBattleEventPopup()
    {
        Instantiate(_popupBattleEventRef).GetComponent<Popup>().Show();
    }

    public void ShowTrainingCampPopup()
    {
        var popup = Instantiate(_popupTrainingCampRef).GetComponent<Popup_TrainingCamp>();
        popup.SetTrainingSelected(OnTrainingSelected);
        popup.Show();
    }

    /// <summary>
    /// The mission's enemy army, environment and hint go to the battle data, and StageInfo opens
    /// in its training layout with the mission's own army for the player, up to its max size.
    /// </summary>
    private void OnTrainingSelected(string trainingId)
    {
        TrainingData_Editor data = DataManagement.Instance.TrainingManager.GetTrainingData(trainingId);
        BattleDataManager battleDataMan = DataManagement.Instance.BattleDataManager;
        battleDataMan.SetArmyData(new ArmyData_Battle(data.EnemyArmy), Team.Enemy);
        battleDataMan.SetTechData(new List<BRIVETO.Data.TechData>(), Team.Enemy);
        battleDataMan.SetEnviroment(data.Environment);
        battleDataMan.SetHintRef(data.HintRef);
        battleDataMan.BattleType = BattleType.Training;
        battleDataMan.DefenderId = trainingId;

        var bundle = new Bundle_StageInfo_Training();
        bundle._type = StageInfoType.Training;
        bundle._playerArmy = new ArmyData_Server(data.PlayerArmy);
        bundle._maxCharSize = data.MaxPlayerArmySize;
        _baseController.LoadScene(SceneType.StageInfo, true, new BundleData(bundle));
    }

    public void OnConquerClick()
    {
        _baseController.LoadScene(SceneType.Conquer);
    }

    /// <summary>
    /// The clan boss screen is for clan members; a player without a clan gets a toast.
    /// </summary>
    public void OnClanBossClick()
    {
        if (DataManagement.Instance.ClanManager.HasClan)
        {
            _baseController.LoadScene(SceneType.ClanBoss);
        }
        else
        {
            Toast.Message("clan.boss.need_clan");
        }
    }

    /// <summary>
    /// The decks, opened on attack deck 1. Given a callback, the popup stores the deck on its
    /// close; the city has nothing more to do with it.
    /// </summary>
    public void ShowDecksPopup()
    {
        Instantiate(_popupManageCardRef).GetComponent<Popup_ManageCard>().Show(true, (deckId, army) => { });
    }

    /// <summary>
    /// The StageInfo screen in its defensive layout, where the player sets the army that defends
    /// the caravan.
    /// </summary>
    public void OnSetupDefendArmy()
    {
        var bundle = new Bundle_StageInfo();
        bundle._type = StageInfoType.Defensive;
        _baseController.LoadScene(SceneType.StageInfo, true, new BundleData(bundle));
    }

    public void OnShopClick()
    {
        Instantiate(_popupShopRef).GetComponent<Popup_Shop>().Show(OnShopItemSelected);
    }

    public void OnCaravanClick()
    {
        Popup_Caravan.Create(OnSetupDefendArmy);
    }

    /// <summary>
    /// A bought item leaves its shelf, on which the shop popup rebuilds from the new shop data.
    /// The free chest already claimed (priced -1) is offered again for diamonds.
    /// </summary>
    private void OnShopItemSelected(ShopItemUI itemUI, ShopItemModel item)
    {
        ShopManager shopManager = ShopManager.Instance;
        if (item._priceType == KEYS.PRICE_TYPE.CASH)
        {
            IAPManager.Instance.BuyProduct(item._packId, message => Toast.Message(message));
            return;
        }
        if (item._price < 0)
        {
            Popup_Confirm.Show("shop.free_chest.reset_title", "shop.free_chest.reset", "sync.button.yes", Color.white, result =>
            {
                if (result == PopupResult.CONFIRM)
                {
                    shopManager.ResetFreeChest(success => RemoveShopItem(itemUI, success));
                }
            });
            return;
        }
        string message;
        if (!Player.Default.CanBuy(item, out message))
        {
            Toast.Message(message);
            return;
        }
        if (item._itemFlag != ShopItemFlag.Chest)
        {
            shopManager.Buy(item, items => RemoveShopItem(itemUI, items != null));
            return;
        }
        Popup_ChestInfo.Create(item, result =>
        {
            if (result != PopupResult.CONFIRM)
            {
                return;
            }
            Popup_OpenChest popup = Instantiate(Popup_OpenChest.LoadPrefab()).GetComponent<Popup_OpenChest>();
            popup.Show(item._itemId);
            shopManager.Buy(item, rewards =>
            {
                if (rewards == null)
                {
                    popup.Close();
                    return;
                }
                popup.OpenChest(rewards, null);
                RemoveShopItem(itemUI, true);
            });
        });
    }

    private static void RemoveShopItem(ShopItemUI itemUI, bool bought)
    {
        if (bought && itemUI != null)
        {
            itemUI.Remove();
        }
    }
}
