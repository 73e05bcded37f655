/*
 * Lists training stages grouped into pages and picks the page to open on. Start refreshes crowns,
 * fills page i with one item per training model of group i, and starts after the last fully
 * trained group. Picking an item closes the popup and passes the stage id to listeners added
 * through SetTrainingSelected.
 */
using UnityEngine;
using UnityEngine.Events;

public class Popup_TrainingCamp : Popup {

	/// <summary>
	/// Page i hosts group i; groups beyond the array's length get no items.
	/// </summary>
	[SerializeField] Transform[] _contents = default;
	[SerializeField] GameObject _item_template = default;
	[SerializeField] ScrollSnapRect _scrollSnapRect = default;
	[SerializeField] BottomBar _bottomBar = default;

	private TrainingManager _trainingManager;

	private TestTrainingItem.OnItemSelected _onItemSelected = new TestTrainingItem.OnItemSelected();

	protected override void Awake() {
		base.Awake();
		_trainingManager = DataManagement.Instance.TrainingManager;
	}

	protected override void Start() {
		base.Start();
		_trainingManager.UpdateCrown();

		var trainingGroups = _trainingManager.TrainingGroups;
		Transform contentTransform = null;

		int startingPage = 0;

		for (int i = 0; i < trainingGroups.Count; i++) {
			var trainingGroup = trainingGroups[i];
			// Find correct parent
			if (i < _contents.Length) {
				contentTransform = _contents[i];
			} else {
				continue;
			}
			// Set data
			var models = _trainingManager.GetTrainingModel(trainingGroup);

			// A group counts as fully trained when every model has a crown above 0; an empty group
			// also counts. With groups 0 untrained and 1 trained and 2 untrained, the start page
			// becomes 2. If every group is trained, it is the last group.
			bool isAllTrained = true;
			for (int j = 0; j < models.Count; j++) {
				var model = models[j];
				var itemGo = Instantiate(_item_template, contentTransform, false);
				var itemUI = itemGo.GetComponent<TrainingItemUI>();
				int crown = model._crown;
				isAllTrained &= crown > 0;

				// Copies take the template's active state, so each one is activated explicitly.
				itemGo.SetActive(true);
				itemUI.SetData(model);
				itemUI.SetListener(OnItemSelected);
			}
			if (isAllTrained && startingPage <= i) {
				startingPage = Mathf.Min(i + 1, trainingGroups.Count - 1);
			}
		}
		_bottomBar.startingPage = startingPage;
		_scrollSnapRect.startingPage = startingPage;
	}

	public void SetTrainingSelected(UnityAction<string> listener) {
		_onItemSelected.AddListener(listener);
	}

	/// <summary>
	/// The popup closes before listeners run.
	/// </summary>
	private void OnItemSelected(string id) {
		Close();
		_onItemSelected.Invoke(id);
	}
}
