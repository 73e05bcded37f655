/*
 * Builds the training camp pages, one per training group, and opens on the page after the last
 * fully cleared group. Start refreshes crowns and fills each content container with item UIs from
 * the manager. Choosing an item closes the popup and passes the item id to the listeners added
 * through SetTrainingSelected.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;

public class Popup_TrainingCamp : Popup
{

	#region Fields

	[SerializeField]
	private Transform[] _contents;

	[SerializeField]
	private GameObject _item_template;

	[SerializeField]
	private ScrollSnapRect _scrollSnapRect;

	[SerializeField]
	private BottomBar _bottomBar;

	private TrainingManager _trainingManager;

	private TestTrainingItem.OnItemSelected _onItemSelected = new TestTrainingItem.OnItemSelected();
	#endregion

	#region Unity methods

	protected override void Awake()
	{
		base.Awake();
		_trainingManager = DataManagement.Instance.TrainingManager;

	}

    #endregion

    #region Methods

    protected override void Start()
    {
        base.Start();
        _trainingManager.UpdateCrown();

        var groups = _trainingManager.TrainingGroups;
		Transform parent = null;

		int lastClearIndex = 0;

        for (int i = 0; i < groups.Count; ++i)
		{
			var id = groups[i];

			// Groups beyond the number of containers are skipped.
			if (i < _contents.Length)
			{
				parent = _contents[i];
			}
			else
			{
				continue;
			}

			var datas = _trainingManager.GetTrainingModel(id);

			bool allGroupCleared = true;

			for (int j = 0; j < datas.Count; ++j)
			{
				var data = datas[j];
				var trainingItem = Instantiate(_item_template, parent, false);
				var trainingItemUI = trainingItem.GetComponent<TrainingItemUI>();

				var crowns = data._crown;
				// A group counts as cleared only when every item has at least one crown; an empty
				// group counts as cleared.
				allGroupCleared &= crowns > 0;

				trainingItem.SetActive(true);
				trainingItemUI.SetData(data);
				trainingItemUI.SetListener((itemid)=>OnItemSelected(itemid));
			}

			// lastClearIndex never exceeds i here, so it ends one past the last cleared group.
			// Example: with groups 0 and 1 cleared and 2 not, the start page is 2; with only group
			// 1 cleared, it is also 2.
			if(allGroupCleared && lastClearIndex <= i)
			{
				lastClearIndex = i + 1;
			}
		}

		_bottomBar.startingPage = lastClearIndex;
		_scrollSnapRect.startingPage = lastClearIndex;
	}

	public void SetTrainingSelected(UnityAction<string> listener)
	{
		 _onItemSelected.AddListener(listener);
	}

	private void OnItemSelected(string id)
	{
		// The popup closes before the listeners run.
		Close();
        _onItemSelected.Invoke(id);
	}

    #endregion

}
