/// <summary>
/// Fills the event and Conquer result popup. On top of the base result handling, it shows a score
/// breakdown, or hides the breakdown when the score is not positive. It overrides the end effect to
/// follow the win flag rather than the score.
/// </summary>
public class BattleEventResultLayer : BattleResultLayer
{
    public TMPro.TextMeshProUGUI _txtWinScore;
    public TMPro.TextMeshProUGUI _txtTimeScore;
    public TMPro.TextMeshProUGUI _txtCasualtiesScore;
    public TMPro.TextMeshProUGUI _txtTotalScore;
    public TMPro.TextMeshProUGUI _txtTurnCount;
    public UnityEngine.Transform _scoreNode;
    public override void SetBattleResult(BattleResultData data)
    {
        base.SetBattleResult(data);
        if (data._score > 0)
        {
            _txtTotalScore.text = data._score.ToString();
            _txtTurnCount.text = data._battleTurn.ToString();
            BRIVETO.Json.JsonReader v0 = data._jResultData;
            // The three parts come from the result JSON, and their sum replaces the total written
            // just above: 500, 200 and 100 show 800 whatever _score holds.
            int v1 = v0.GetInt("WinScore");
            int v2 = v0.GetInt("TimeScore");
            int v3 = v0.GetInt("CasualtiesScore");
            _txtWinScore.text = v1.ToString();
            _txtTimeScore.text = v2.ToString();
            _txtCasualtiesScore.text = v3.ToString();
            _txtTotalScore.text = (v1 + v2 + v3).ToString();
        }
        else
        {
            _scoreNode.gameObject.SetActive(false);
        }
        return;
    }

    protected override System.Collections.IEnumerator ShowEffect(bool isWin, int crown)
    {
        // A win plays the victory timeline, then the firework after 0.4 s, then waits 1 s; a
        // defeat only turns on its timeline. Both then show the info group 0.5 s later, with no
        // cup star here.
        _victoryTimeline.gameObject.SetActive(isWin);
        _defeatTimeline.gameObject.SetActive(!isWin);
        if (isWin)
        {
            _victoryTimeline.gameObject.SetActive(true);
            _fireWork.gameObject.SetActive(true);
            yield return new UnityEngine.WaitForSeconds(0.4f);
            _fireWork.Play();
            yield return new UnityEngine.WaitForSeconds(1f);
        }
        else
        {
            _defeatTimeline.gameObject.SetActive(true);
        }
        yield return new UnityEngine.WaitForSeconds(0.5f);
        _infogroupAnimator.SetTrigger("Show");
    }

}
