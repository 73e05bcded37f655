/*
 * Turns battle and account data into readable multi-line text. This covers army slot ids, a battle
 * result summary, a dead unit's hit history, unit positions, projectile targets and account
 * fields. Each public method checks or walks its inputs and adds lines to a local string. The
 * private helpers build the indented per-item blocks, which the result summary appends in a fixed
 * order. Nothing is stored between calls, so the methods can run in any order.
 */
using System.Collections.Generic;
using DG.Tweening;
using BRIVETO;
using UnityEngine;
using UnityEngine.Networking;

public class LogUtils
{
    /// <summary>
    /// Returns at once on a null armyData. Each of the five slots (Inf, Skr, Cav, Gen, Adv) keeps
    /// an empty id unless that slot exists and has a non-empty CharId, so a missing slot never
    /// throws.
    /// </summary>
    public static void Log_ArmyData(ArmyData_Server armyData)
    {
        if (armyData == null)
            return;

        string strAdvisor = string.Empty;
        string strInf = string.Empty;
        string strSkr = string.Empty;
        string strCav = string.Empty;
        string strGeneral = string.Empty;

        if (armyData.Inf != null && !string.IsNullOrEmpty(armyData.Inf.CharId))
            strInf = armyData.Inf.CharId;

        if (armyData.Skr != null && !string.IsNullOrEmpty(armyData.Skr.CharId))
            strSkr = armyData.Skr.CharId;

        if (armyData.Cav != null && !string.IsNullOrEmpty(armyData.Cav.CharId))
            strCav = armyData.Cav.CharId;

        if (armyData.Gen != null && !string.IsNullOrEmpty(armyData.Gen.CharId))
            strGeneral = armyData.Gen.CharId;

        if (armyData.Adv != null && !string.IsNullOrEmpty(armyData.Adv.CharId))
            strAdvisor = armyData.Adv.CharId;
    }

    /// <summary>
    /// resultData and both lists must be non-null. Sections come in a fixed order: summary fields,
    /// attacker dead, defender dead, rewards with no heading of their own, then attacker and
    /// defender survivors.
    /// </summary>
    public static void Log_BattleResult(BattleResultData resultData, List<Character> playerCharsAlive, List<Character> enemyCharsAlive)
    {
        string str = "BattleResult:\n";
        str += "BattleId: " + resultData._battleId + "\n";
        str += "BattleType: " + resultData._battleType + "\n";
        str += "Result: " + resultData._result + "\n";
        str += "Crown: " + resultData._score + "\n";
        str += "AtkCasualties: " + resultData._casualtiesRateAtk + "\n";
        str += "DefCasualties: " + resultData._casualtiesRateDef + "\n";
        str += "BattleTime: " + resultData._battleTime + "\n";
        str += "BattleTurn: " + resultData._battleTurn + "\n";
        str += "Atk dead:\n";
        str += Casaulties_To_String(resultData._atkCasualtyModels);
        str += "Def dead:\n";
        str += Casaulties_To_String(resultData._defCasualtyModels);
        str += Reward_To_String(resultData._rewardItems);
        str += "Atk alive:\n";
        str += CharacterHealth_To_String(playerCharsAlive);
        str += "Def alive:\n";
        str += CharacterHealth_To_String(enemyCharsAlive);
    }

    /// <summary>
    /// Starts with the dead unit's id and uid. It then adds one tab-indented line per hit, showing
    /// who took the hit, who dealt it, the damage, and hp and shield before and after.
    /// </summary>
    public static void Log_HpChange(string charId, int charUid,List<HpChangeModel> hpChangeModels)
    {
        string str = charId + "(" + charUid + ") is Dead \n";
        // Count is read once into length. An empty list leaves only the heading line.
        for (int i = 0, length = hpChangeModels.Count; i < length; i++)
        {
            HpChangeModel model = hpChangeModels[i];
            str += "\tOwner: " + model._owner + " (" + model._ownerId + "), Actor: " + model._actor + " (" + model._actorId + "), Damage: " + model._damageRecv + ", Hp: " + model._oldHp + " -> " + model._hp + ", Shield: " + model._oldShield + " -> " + model._shield + "\n";
        }
    }

    /// <summary>
    /// Copies the list to an array so both overloads share one formatting loop.
    /// </summary>
    public static void Log_CharPosition(int battleFrame, List<Character> chars)
    {
        Log_CharPosition(battleFrame, chars.ToArray());
    }

    public static void Log_CharPosition(int battleFrame, Character[] chars)
    {
        string str = "Character position:\n";
        for (int i = 0; i < chars.Length; i++)
        {
            Character character = chars[i];
            // Uses each character's world position from its transform.
            string line = "\t" + character.name + ", Pos: " + character.gameObject.transform.position + "\n";
            str += line;
        }
    }

    /// <summary>
    /// Joins target ids with ", " and ends the last one with a newline. For ids 3 and 7 the text
    /// ends "exploded: 3, 7". An empty list leaves the text ending right after the colon.
    /// </summary>
    public static void Log_DestroyProjectile(int battleFrame, string objName, List<int> explodedTargetIds)
    {
        string str = objName + " all (" + explodedTargetIds.Count + ") target was exploded: ";
        for (int i = 0, length = explodedTargetIds.Count; i < length; i++)
        {
            if (i == (length - 1))
            {
                str += explodedTargetIds[i] + "\n";
            }
            else
            {
                str += explodedTargetIds[i] + ", ";
            }
        }
    }

    /// <summary>
    /// Returns at once on null. Otherwise it writes the tag, then each account field on its own
    /// tab-indented line.
    /// </summary>
    public static void Log_AccountInfo(string tag, AccountInfo accountInfo)
    {
        if (accountInfo == null)
            return;
        string str = "Tag: " + tag + "\n";
        str += "\tEditorAccount: " + accountInfo._editorAccount + "\n";
        str += "\tGoogleAccount: " + accountInfo._googleAccount + "\n";
        str += "\tAppleAccount: " + accountInfo._appleAccount + "\n";
        str += "\tUsername: " + accountInfo._username + "\n";
        str += "\tDisplayName: " + accountInfo._displayName + "\n";
        str += "\tLevel: " + accountInfo._level + "\n";
    }

    /// <summary>
    /// Writes one "CharId: Quantity" line per casualty model. An empty list gives an empty string.
    /// </summary>
    private static string Casaulties_To_String(List<CasualtyModel> casualtyModels)
    {
        string str = string.Empty;
        for(int i  = 0; i < casualtyModels.Count; i++)
        {
            CasualtyModel died = casualtyModels[i];
            str += "\t" + died.CharId + ": " + died.Quantity + "\n";
        }
        return str;
    }

    private static string CharacterHealth_To_String(List<Character> chars)
    {
        string str = string.Empty;
        for(int i = 0; i < chars.Count; i++)
        {
            Character character = chars[i];
            int hp = character.Health.Hp;
            int maxHp = character.Health.MaxHp;
            // Float division keeps the fraction: hp 150 of maxHp 200 gives 0.75, printed by
            // "00.00%" as "75.00%". A maxHp of 0 gives infinity or NaN rather than an exception.
            float hpRatio = ((float)hp / (float)maxHp);
            // PadLeft(4) right-aligns hp in four characters, so 75 becomes "  75" and the columns
            // line up.
            str += "\t" + character.CharId + " " +character.Id + ", remain hp: " + hp.ToString().PadLeft(4) + "(" + hpRatio.ToString("00.00%") + ")\n";
        }
        return str;
    }

    /// <summary>
    /// Writes one tab-indented "Id: Qty" line per reward item.
    /// </summary>
    private static string Reward_To_String(List<RewardItemData> rewardItemDatas)
    {
        string str = string.Empty;
        for(int i = 0; i < rewardItemDatas.Count; i++)
        {
            RewardItemData reward = rewardItemDatas[i];
            str += "\t" + reward.Id + ": " + reward.Qty + "\n";
        }
        return str;
    }
}
