/*
 * A UI text whose value is shown through a template: setting text shows string.Format(Template,
 * value), "{0}" by default (for example "{0} <sprite name=diamond>"); a template that does not
 * fit shows the value alone.
 */
using TMPro;
using UnityEngine;

public class TMProUGUIText : TextMeshProUGUI
{
    [SerializeField] private string _template = "{0}";

    public string Template
    {
        set { _template = value; }
    }

    public override string text
    {
        get { return base.text; }
        set
        {
            try
            {
                base.text = string.Format(_template, value);
            }
            catch (System.FormatException)
            {
                base.text = value;
            }
        }
    }
}
