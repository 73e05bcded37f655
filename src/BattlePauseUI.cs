/*
 * The pause panel of the battle: resume hides it and lets the battle run on; exit leaves the
 * battle.
 */
using UnityEngine;

public class BattlePauseUI : MonoBehaviour
{
    private Battle _battle;

    public void SetBattle(Battle battle)
    {
        _battle = battle;
    }

    public void OnResumeClick()
    {
        gameObject.SetActive(false);
        _battle.BattleResume();
    }

    public void OnExitClick()
    {
        gameObject.SetActive(false);
        _battle.ExitBattle();
    }
}
