/*
 * A world-space text showing the translation of its phrase, filled with its parameters ({0},
 * {1}, ...). Setting either re-fills the text, and so does a change of language. Parameters stay
 * for the next phrase; without a phrase the parameters are shown as they are.
 */
using BRIVETO.Localization;
using TMPro;
using UnityEngine;

public class LocalizationTextMeshPro : TextMeshPro
{
    [SerializeField] private string _phraseName;

    private string[] _params = new string[0];

    public string PhraseName
    {
        get { return _phraseName; }
        set
        {
            _phraseName = value;
            Refresh();
        }
    }

    public void SetParams(params string[] values)
    {
        _params = values ?? new string[0];
        Refresh();
    }

    private void Awake()
    {
        Refresh();
    }

    private void OnEnable()
    {
        Translator.Default.LanguageChanged += Refresh;
    }

    private void OnDisable()
    {
        Translator.Default.LanguageChanged -= Refresh;
    }

    private void Refresh()
    {
        if (!string.IsNullOrEmpty(_phraseName))
        {
            text = Translator.Default.GetTranslation(_phraseName, _params);
        }
        else if (_params.Length > 0)
        {
            text = string.Join(" ", _params);
        }
    }
}
