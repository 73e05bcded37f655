/*
 * A training camp mission button: a click raises the mission id to the listeners added with
 * SetListener. TrainingItemUI adds the mission's look.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TestTrainingItem : MonoBehaviour
{
    [SerializeField] protected Button _btnItem;

    protected string _id = string.Empty;

    private OnItemSelected _onItemSelected = new OnItemSelected();

    protected virtual void Awake()
    {
        _btnItem.onClick.AddListener(OnClick);
    }

    public void SetListener(UnityAction<string> listener)
    {
        _onItemSelected.AddListener(listener);
    }

    private void OnClick()
    {
        _onItemSelected.Invoke(_id);
    }

    public class OnItemSelected : UnityEvent<string> { }
}
