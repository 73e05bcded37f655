/*
 * Shows the rewards of a scouted opponent: the raid gold, the WinGp and LoseGp values, and the
 * defender's name and level. SetBattleType chooses which nodes are visible, and UpdateUI fills the
 * texts from a ScoutData.
 */
using BRIVETO;
using BRIVETO.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RaidRewardHud : MonoBehaviour
{
    [SerializeField]
    protected TMProRichText         txtRaidGold;

    [SerializeField]
    protected TMProRichText         txtWinGp;

    [SerializeField]
    protected TMProRichText         txtLoseGp;

    [SerializeField]
    protected    TextMeshProUGUI     txtEnemyName;

    [SerializeField]
    protected    TextMeshProUGUI     txtEnemyLevel;

    [SerializeField]
    protected      Transform         enemyInfoNode;
    [SerializeField]
    protected      Transform         lootNode;
    [SerializeField]
    protected      Transform         trophyNode;
    [SerializeField]
    protected      Button            btnNext;

    public      void    SetBattleType(BattleType type)
    {
        // Arena shows the trophy node and the Next button, Campaign hides both, and any other type
        // leaves them as they were.
        switch (type)
        {
            case BattleType.Arena:
            {
                trophyNode.gameObject.SetActive(true);
                btnNext.gameObject.SetActive(true);
            }
            break;
            case BattleType.Campaign:
            {
                trophyNode.gameObject.SetActive(false);
                btnNext.gameObject.SetActive(false);
            }
            break;
        }
    }

    public      void      UpdateUI(ScoutData sData)
    {
        // The rich-text fields take their strings through SetTexts rather than a text property.
        txtRaidGold.SetTexts(sData.Resource.Gold.ToString());
        txtWinGp.SetTexts(sData.WinGp.ToString());
        txtLoseGp.SetTexts(sData.LoseGp.ToString());
        txtEnemyName.text           = sData.DefenderProfile.DisplayName;
        // Adding an empty string turns the level into text.
        txtEnemyLevel.text          = sData.DefenderProfile.Level + string.Empty;
    }
}
