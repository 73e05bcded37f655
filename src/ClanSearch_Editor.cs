/*
 * Editor tool that searches clans by name and fills the result list when the asynchronous callback
 * arrives, disabling its button while a request is pending.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;

public class ClanSearch_Editor : SerializedMonoBehaviour
{
	[TabGroup("Search")]
	[LabelText("Name")]
	public string searchName;

	[TabGroup("Search")]
	public List<ClanSearchInfo> result = new List<ClanSearchInfo>();

	private bool _sendingCmd = false;

	[TabGroup("Search")]
	[DisableIf("_sendingCmd")]
	[Button(ButtonSizes.Medium)]
	public void Search()
	{
		// Cleared before sending, so results from an earlier search never mix in.
		result.Clear();
		// Before a login nothing is sent, so no answer would come to enable the button again.
		if (!BRIVETO.PlayFab.PlayFabClient.IsClientLoggedIn())
		{
			return;
		}
		_sendingCmd = true;
		ClanAction.SearchNameAsync(searchName, searchResult =>
		{
			result.AddRange(searchResult);
			_sendingCmd = false;
		});
	}
}
