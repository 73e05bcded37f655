/*
 * The card view of the deck screen and the upgrade popup: the card, its name, and a bar of the
 * copies held against the copies the next upgrade needs ("6/4" fills it; at the last level only
 * the copies show). ShowUpgradeEffect shows the card again after an upgrade and plays "Upgrade".
 */
using BRIVETO;
using UnityEngine;

public class CardDisplay_Full : CardDisplay
{
    public LocalizationTextMeshProUGUI txtName;
    public ProgressBarUI progressBar;

    public override void RefreshUI()
    {
        base.RefreshUI();
        if (Data == null)
        {
            txtName.PhraseName = string.Empty;
            txtName.text = string.Empty;
            progressBar.SetProgressWithoutAnim(0f);
            progressBar.Text = string.Empty;
            return;
        }
        txtName.PhraseName = Data.name;

        CardUpgradeData next = Data.GetNextLevelData();
        if (next == null || next.CardReq <= 0)
        {
            progressBar.SetProgressWithoutAnim(1f);
            progressBar.Text = Data.cardCount.ToString();
        }
        else
        {
            progressBar.SetProgressWithoutAnim((float)Data.cardCount / next.CardReq);
            progressBar.Text = Data.cardCount + "/" + next.CardReq;
        }
    }

    public void ShowUpgradeEffect()
    {
        Setup(CardId);
        Animator animator = GetComponent<Animator>();
        if (animator != null)
        {
            animator.SetTrigger("Upgrade");
        }
    }
}
