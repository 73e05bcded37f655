/*
 * The texts of one battle log row: the opponent's name, the result, the glory change and the date
 * of the attack. BattleLogItem_Attack and BattleLogItem_Defend fill it from their side.
 */
using System;
using TMPro;
using UnityEngine;

public abstract class BattleLogItem : MonoBehaviour
{
    [SerializeField] protected TextMeshProUGUI _txtOpponent;
    [SerializeField] protected TextMeshProUGUI _txtResult;
    [SerializeField] protected TextMeshProUGUI _txtGlory;
    [SerializeField] protected TextMeshProUGUI _txtDate;

    public abstract void FillDataBattleLogItem(BattleLogData data);

    protected void Fill(BattleLogModel model)
    {
        ProfileData opponent = model.Opponent;
        _txtOpponent.text = opponent == null ? string.Empty : opponent.DisplayName;
        _txtResult.text = model.IsWin ? "Victory" : "Defeat";
        _txtGlory.text = model.DeltaGp > 0 ? "+" + model.DeltaGp : model.DeltaGp.ToString();
        _txtDate.text = FormatDate(model.Data.AttackDate);
    }

    /// <summary>
    /// Milliseconds since the Unix epoch shown as a local date, e.g. "2024-05-01 12:00".
    /// </summary>
    public static string FormatDate(double date)
    {
        return DateTimeOffset.FromUnixTimeMilliseconds((long)date).LocalDateTime.ToString("yyyy-MM-dd HH:mm");
    }
}
