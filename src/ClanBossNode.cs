/*
 * One boss stage on the clan boss map: the stage id it stands for, and the boss's name (a phrase),
 * level and remaining health (a fraction of its whole). A tap tells the selected listeners the stage id.
 */
using BRIVETO.Localization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ClanBossNode : MonoBehaviour
{
    private class OnSelected : UnityEvent<string> { }

    [SerializeField] private string _stageId;
    [SerializeField] private Text _txtName;
    [SerializeField] private Text _txtLevel;
    [SerializeField] private Slider _sliHp;
    [SerializeField] private Text _txtHp;

    private OnSelected _onSelected = new OnSelected();

    public string StageId
    {
        get { return _stageId; }
    }

    public void SetSelectedListener(UnityAction<string> listener)
    {
        _onSelected.AddListener(listener);
    }

    public void SetData(string name, int level, double remainHp)
    {
        float hp = Mathf.Clamp01((float)remainHp);
        _txtName.text = Translator.Default.GetTranslation(name);
        _txtLevel.text = level.ToString();
        _sliHp.value = hp;
        _txtHp.text = Mathf.FloorToInt(hp * 100f + 0.5f) + "%";
    }

    public void OnClick()
    {
        _onSelected.Invoke(_stageId);
    }
}
