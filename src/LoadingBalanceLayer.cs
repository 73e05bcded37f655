/*
 * A layer with two text fields, a path and content, each replaced whole by its setter.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingBalanceLayer : Layer {

    [SerializeField] private Text _txtPath;
    [SerializeField] private Text _txtContent;

    public void SetLogPath (string text) {
        _txtPath.text = text;
    }

    public void SetContent (string text) {
        _txtContent.text = text;

    }
}
