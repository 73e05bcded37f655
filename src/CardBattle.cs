/*
 * One card of the pre-battle card bar: a character of an army with its level and the number of
 * units it brings. On the player's side a troop card can be given more units or fewer, one a tap;
 * each change is told to the listener with the old and the new count. While the army is full
 * (SetOverSize) a card takes no more units: the tap is refused with a toast. Generals, advisors
 * and the enemy's cards only show what they bring.
 */
using BRIVETO.Toast;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CardBattle : MonoBehaviour
{
    [SerializeField] private Image _imgIcon;
    [SerializeField] private TextMeshProUGUI _txtName;
    [SerializeField] private TextMeshProUGUI _txtLevel;
    [SerializeField] private TextMeshProUGUI _txtTroopCount;
    [SerializeField] private Button _btnAdd;
    [SerializeField] private Button _btnRemove;
    [SerializeField] private GameObject _overSize;

    private string _charId;
    private int _troopCount;
    private bool _editable;
    private bool _isOverSize;
    private CardDisplayModel _data;
    private UnityAction<CardBattle, int, int> _onTroopCountChanged;

    public string CharId
    {
        get { return _charId; }
    }

    public int Level
    {
        get { return _data != null ? _data.level : 0; }
    }

    public CardDisplayModel Data
    {
        get { return _data; }
    }

    public int TroopCount
    {
        get { return _troopCount; }
    }

    void Awake()
    {
        _btnAdd.onClick.AddListener(OnAddClick);
        _btnRemove.onClick.AddListener(OnRemoveClick);
    }

    /// <summary>
    /// editable lets the player change the count; the listener may be null.
    /// </summary>
    public void Setup(string charId, int level, int troopCount, bool editable, UnityAction<CardBattle, int, int> onTroopCountChanged)
    {
        _charId = charId;
        _troopCount = troopCount;
        _editable = editable;
        _onTroopCountChanged = onTroopCountChanged;

        CharType charType = CharType.Troop;
        CharClass charClass = CharClass.None;
        string name = string.Empty;
        GameUtils.ParseCharId(charId, ref charType, ref charClass, ref name);

        CharacterAsset charAsset = CharacterAsset.LoadCharacter(charId);
        _data = new CardDisplayModel();
        _data.id = charAsset != null ? charAsset._cardId : string.Empty;
        _data.level = level;
        _data.charType = charType;
        _data.charClass = charClass;

        gameObject.name = charId;
        if (charAsset != null)
        {
            _imgIcon.sprite = charAsset._icon;
        }
        _txtName.text = name;
        _txtLevel.text = string.Empty + level;
        // Only troops come in numbers.
        _txtTroopCount.gameObject.SetActive(charType == CharType.Troop);
        _btnAdd.gameObject.SetActive(_editable);
        _btnRemove.gameObject.SetActive(_editable);
        Refresh();
    }

    public void SetOverSize(bool isOverSize)
    {
        _isOverSize = isOverSize;
        Refresh();
    }

    /// <summary>
    /// Sets the count, never below zero, and tells the listener when it changed.
    /// </summary>
    public void SetTroopCount(int troopCount)
    {
        int oldCount = _troopCount;
        _troopCount = Mathf.Max(0, troopCount);
        Refresh();

        if (_troopCount != oldCount && _onTroopCountChanged != null)
        {
            _onTroopCountChanged(this, oldCount, _troopCount);
        }
    }

    public void OnAddClick()
    {
        if (!_editable)
        {
            return;
        }
        if (_isOverSize)
        {
            Toast.Message("stageinfo.army_full");
            return;
        }
        SetTroopCount(_troopCount + 1);
    }

    public void OnRemoveClick()
    {
        if (_editable && _troopCount > 0)
        {
            SetTroopCount(_troopCount - 1);
        }
    }

    private void Refresh()
    {
        _txtTroopCount.text = string.Empty + _troopCount;
        _overSize.SetActive(_editable && _isOverSize);
    }
}
