/*
 * The battle event's stages: one item for each stage of the battle event data (copies of the item
 * template, with Name, Score and Date texts), showing the best score the player made on it and,
 * while it is locked, the date it opens. Tapping an open stage readies its battle (BattleType.Event
 * against the stage's enemy army in its environment) and opens StageInfo.
 */
using System;
using System.Collections.Generic;
using BRIVETO.Data;
using BRIVETO.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Popup_BattleEvent : Popup
{
    [SerializeField] private Transform _content;
    [SerializeField] private GameObject _itemTemplate;

    protected override void Start()
    {
        base.Start();
        _itemTemplate.SetActive(false);

        var battleEventMan = DataManagement.Instance.BattleEventDataManager;
        battleEventMan.UpdateScore();
        foreach (var model in battleEventMan.Models)
        {
            var item = Instantiate(_itemTemplate, _content, false);
            item.name = model._id;
            item.SetActive(true);
            item.transform.Find("Name").GetComponent<TextMeshProUGUI>().text = Translator.Default.GetTranslation(model._id.ToLower());
            item.transform.Find("Score").GetComponent<TextMeshProUGUI>().text = string.Empty + model._score;
            var txtDate = item.transform.Find("Date").GetComponent<TextMeshProUGUI>();
            txtDate.gameObject.SetActive(!model._unlock);
            txtDate.text = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(model.Data.ActiveDate).ToString("yyyy-MM-dd");

            var button = item.GetComponent<Button>();
            button.interactable = model._unlock;
            var selected = model;
            button.onClick.AddListener(() => OnStageSelected(selected));
        }
    }

    private void OnStageSelected(BattleEventModel model)
    {
        var data = model.Data;
        var battleDataMan = DataManagement.Instance.BattleDataManager;
        battleDataMan.SetEnviroment(BattleEnvironment.Create(data.EnvironmentId));
        battleDataMan.SetHintRef(null);
        battleDataMan.SetArmyData(new ArmyData_Battle(data.EnemyArmy), Team.Enemy);
        battleDataMan.SetTechData(new List<TechData>(), Team.Enemy);
        battleDataMan.DefenderId = data.StageId;
        battleDataMan.StageId = data.StageId;
        battleDataMan.BattleType = BattleType.Event;

        Close();
        BaseController.Controller.LoadScene(SceneType.StageInfo);
    }
}
