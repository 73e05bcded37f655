/*
 * Fills the clan boss result screen with the boss damage score, spaced by thousands, and the
 * reward items.
 */
using BRIVETO.UI;
using BRIVETO.Utility;
using BRIVETO.Toast;
using TMPro;
using UnityEngine;

public class ClanBossResultLayer : BattleResultLayer
{
    [SerializeField]
    private TextMeshProUGUI _txtDamDeal;

    public override void SetBattleResult(BattleResultData data)
    {
        _resultData = data;

        _txtDamDeal.text = Formatter.NumberToString(data._bossScore, " ");
        AddRewardItem(_itemContent, data._rewardItems);
    }
}
