/*
 * The details of one battle log: the opponent, the result, the glory change, both sides'
 * casualties and the date. Its replay button plays the recorded battle back from this log's side
 * (the replay tag brings the player back to the City afterwards); the file is read from the device
 * when kept there, else from the server.
 */
using System;
using BRIVETO.Toast;
using Firebase.Extensions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattleLogPopupUI : Popup
{
    [SerializeField] private TextMeshProUGUI _txtOpponent;
    [SerializeField] private TextMeshProUGUI _txtResult;
    [SerializeField] private TextMeshProUGUI _txtGlory;
    [SerializeField] private TextMeshProUGUI _txtAtkCasualties;
    [SerializeField] private TextMeshProUGUI _txtDefCasualties;
    [SerializeField] private TextMeshProUGUI _txtDate;
    [SerializeField] private Button _btnReplay;

    private BattleLogModel _model;

    protected override void Awake()
    {
        base.Awake();
        _btnReplay.onClick.AddListener(OnReplayClick);
    }

    public void SetLogModel(BattleLogModel model)
    {
        _model = model;
        Show();

        ProfileData opponent = model.Opponent;
        BattleResultServerData result = model.Data.Result;
        txtTitle.text = model.Type == BattleLogType.AttackLog ? "Attack" : "Defence";
        _txtOpponent.text = opponent == null ? string.Empty : opponent.DisplayName;
        _txtResult.text = model.IsWin ? "Victory" : "Defeat";
        _txtGlory.text = model.DeltaGp > 0 ? "+" + model.DeltaGp : model.DeltaGp.ToString();
        _txtAtkCasualties.text = Math.Round(result.AtkCasualties * 100) + "%";
        _txtDefCasualties.text = Math.Round(result.DefCasualties * 100) + "%";
        _txtDate.text = BattleLogItem.FormatDate(model.Data.AttackDate);
        _btnReplay.gameObject.SetActive(!string.IsNullOrEmpty(result.ReplayId));
    }

    private void OnReplayClick()
    {
        string replayId = _model.Data.Result.ReplayId;
        _btnReplay.interactable = false;

        byte[] data = FileUtils.Load(replayId);
        if (data != null)
        {
            Play(data);
            return;
        }

        FirebaseFileManager.DownloadFileAsync(replayId).ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted || task.Result == null)
            {
                Toast.Warning("battle_log.no_replay");
                if (this != null)
                {
                    _btnReplay.interactable = true;
                }
                return;
            }
            Play(task.Result);
        });
    }

    private void Play(byte[] data)
    {
        DataManagement.Instance.ReplayManager.StartPlayback(data, DataManagement.Instance.BattleDataManager, _model.ReplayTag);
        BaseController.Controller.LoadScene(SceneType.BattleArena);
    }
}
