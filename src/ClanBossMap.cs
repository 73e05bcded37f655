/*
 * Drives the clan-boss map: Start caches the managers and the clan-boss event, wires each
 * serialized node's selection to OnStageSelected and fills each node with boss name, level and
 * remaining health. Selecting a stage checks the event status and the boss-attack resource;
 * FightBoss then builds a one-character enemy army from the stage's boss, configures the battle
 * data manager and loads the stage-info scene.
 */
using BRIVETO;
using BRIVETO.Data;
using BRIVETO.Toast;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ClanBossMap : MonoBehaviour
{
    private ClanBossClient      _clanBossClient;
    private DataManagement      _dataMan;
    private BattleDataManager   _battleDataManager;
    private RenewResource       _bossAttackRes;
    private GameEventData       _eventData;

    [SerializeField]
    private List<ClanBossNode>  _nodes = new List<ClanBossNode>();

    void Start()
    {
        _dataMan            = DataManagement.Instance;
        _battleDataManager  = _dataMan.BattleDataManager;
        _clanBossClient     = _dataMan.ClanManager.ClanBossClient;
        _eventData          = GameEventManager.Instance.GetEventData(GameEventType.ClanBossBattle);

        for (int count = 0; count < _nodes.Count; count++)
        {
            ClanBossNode node = _nodes[count];
            string stageId = node.StageId;

            ClanBossData clanBossData = _dataMan.GetClanBossData(stageId);
            node.SetSelectedListener(new UnityAction<string>(OnStageSelected));
            RefreshNode(clanBossData, node);
        }
    }

    private void OnStageSelected(string stageId)
    {
        // A missing event counts as not started yet, so it also gets the coming-soon toast.
        if (_eventData == null || _eventData.Status == GameEventStatus.Waiting)
        {
            Toast.Message("common.coming_soon");
            return;
        }

        if (_eventData != null && _eventData.Status == GameEventStatus.Ended)
        {
            Toast.Message("common.event_ended");
            return;
        }

        // The attack resource is read afresh on each selection, and only a positive value allows a
        // fight.
        _bossAttackRes = Player.GetData<RenewResource>("RenewResource.BossAttack");
        if (_bossAttackRes._value > 0)
            FightBoss(stageId);
        else
            Toast.Warning("common.no_more_boss_attack");
    }

    public void FightBoss(string stageId)
    {
        ClanBossData clanBossData = _dataMan.GetClanBossData(stageId);
        CharData_Server charData = clanBossData.BossData.CharData;
        // The enemy side is only the boss character with an empty tech list, and DefenderId
        // carries the stage id into the battle.
        ArmyData_Battle defenderArmy = new ArmyData_Battle();
        CharData_Battle charBattle = new CharData_Battle(charData);
        defenderArmy.charDatas.Add(charBattle);

        _battleDataManager.BattleType = BattleType.ClanBoss;
        _battleDataManager.DefenderId = stageId;
        _battleDataManager.SetArmyData(defenderArmy, Team.Enemy);
        _battleDataManager.SetTechData(new List<TechData>(), Team.Enemy);
        BaseController.Controller.LoadScene(SceneType.StageInfo);
    }

    private void RefreshNode(ClanBossData clanBossData, ClanBossNode node)
    {
        if (clanBossData != null)
        {
            if (node != null)
            {
                string stageId = clanBossData.StageId;
                BossBaseData bossBaseData = _clanBossClient.GetBossData(stageId);
                // Damage over the boss's health is the fraction already dealt; 1500 of 5000 gives
                // remainHp 0.7, and a boss with no client data shows full health.
                double percent = bossBaseData == null ? 0.0 : bossBaseData.Damage / clanBossData.BossData.Hp;
                double remainHp = 1.0 - percent;
                string charId = clanBossData.CharId;
                int level = clanBossData.Level;
                // The display name comes from the card asset that the boss's character asset
                // refers to.
                CharacterAsset character = CharacterAsset.LoadCharacter(charId);
                CardAsset card = CardAsset.Load(character._cardId);
                node.SetData(card.displayName, level, remainHp);
            }
        }
        else if (node != null)
        {
        }
    }

    private ClanBossNode GetNode(string stageId)
    {
        for (int count = 0; count < _nodes.Count; count++)
        {
            if (_nodes[count].StageId == stageId)
                return _nodes[count];
        }

        return null;
    }
}
