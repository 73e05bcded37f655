/*
 * Shows and edits a set of debug switches stored on the device: log output, master-data download,
 * reading values from assets, and a jump-to scene. LoadConfig reads the stored 0/1 ints and a
 * scene index from PlayerPrefs into the static DebugConfigs. OnAwake then copies those values into
 * the controls, and the toggle and dropdown handlers change DebugConfigs at once. SaveConfig
 * writes DebugConfigs and the dropdown index back to PlayerPrefs. Both reload buttons restart from
 * the first scene.
 */
using System.Collections.Generic;
using BRIVETO.DataCache;
using UnityEngine;
using UnityEngine.UI;

public class DebugModeLayer : Layer {
    public Dropdown _ddJumpTo;
    public Toggle _tglLogging, _tglSkillDataAsset, _tglDownload;

    public Text _txtNetwork;
    public InputField _txtLoginField;

    /// <summary>
    /// The order of these options is the index scheme used by ToSceneType and ToSceneIndex and
    /// stored under the scene key, so reordering or inserting entries changes which scene a saved
    /// index selects.
    /// </summary>
    private List<string> _jumpToScenes = new List<string> (){ "BattleArena", "StageInfo", "BattleTest", "BattleTrainging" };

    // ===================================================================== //
    public DebugModeLayer() { }
    // ===================================================================== //

    protected override void OnAttachController (BaseController controller) {
        
    }

    protected override void OnAwake () {
        // This runs before the controls are set so that they show the stored values rather than
        // whatever DebugConfigs held before.
        LoadConfig();
        _ddJumpTo.ClearOptions();
        _ddJumpTo.AddOptions(_jumpToScenes);
        _tglLogging.isOn = DebugConfigs.ShowLog;
        _tglDownload.isOn = DebugConfigs.DownloadMasterData;
        // Round trip: stored index 3 becomes BattleTraining in LoadConfig and maps back to 3 here,
        // and indices 0, 1 and 2 (City) round-trip the same way.
        _ddJumpTo.value = ToSceneIndex(DebugConfigs.DebugScene); 
        _tglSkillDataAsset.isOn = DebugConfigs.ValueFromAsset;

        // The login field is only overwritten when a name is stored; otherwise it keeps its
        // current text.
        DataCache.SetMasterKey(NetworkConfigs.ProfileId);
        string userName = DataCache.GetString("PlayFab.Username", string.Empty);
        if(!string.IsNullOrEmpty(userName)){
            _txtLoginField.text = userName;
        }
    }

    protected override void OnUpdate () {
       
    }

    // ===================================================================== //
    #region STATIC METHODS
    // ===================================================================== //

    public static void LoadConfig () {
        // PlayerPrefs.GetInt returns 0 for a missing key, so on a fresh install every flag is off
        // and the scene index is 0, which maps to BattleArena.
        int debugLog = PlayerPrefs.GetInt("_DebugShowLog");
        int debugDownload = PlayerPrefs.GetInt("_DebugDownload");
        int debugScene = PlayerPrefs.GetInt("_DebugScene");
        int dataFromeAsset = PlayerPrefs.GetInt("_DataFromAsset");

        // Only the exact value 1 counts as on; any other stored int reads as off.
        DebugConfigs.ShowLog = (debugLog == 1) ? true : false;
        DebugConfigs.DownloadMasterData = (debugDownload == 1) ? true : false;
        DebugConfigs.ValueFromAsset = (dataFromeAsset == 1) ? true : false;
        DebugConfigs.DebugScene = ToSceneType(debugScene);
    }

    #endregion

    // ===================================================================== //
    #region INTERFACE METHODS
    // ===================================================================== //

    public void SaveConfig () {
        int log = (DebugConfigs.ShowLog) ? 1 : 0;
        int download = (DebugConfigs.DownloadMasterData) ? 1 : 0;
        // The raw dropdown index is stored, not the SceneType, so the saved value depends on the
        // option order in _jumpToScenes.
        int battleScene = _ddJumpTo.value;
        int asset = (DebugConfigs.ValueFromAsset)? 1 :0;

        PlayerPrefs.SetInt("_DebugShowLog", log);
        PlayerPrefs.SetInt("_DebugDownload", download);
        PlayerPrefs.SetInt("_DebugScene", battleScene);
        PlayerPrefs.SetInt("_DataFromAsset", asset);
        
        // An empty field leaves the previously stored name untouched, so clearing the field alone
        // does not remove it; OnClearUserClick does that.
        if(!string.IsNullOrEmpty(_txtLoginField.text)){
            DataCache.SetString ("PlayFab.Username", _txtLoginField.text);
        }
        PlayerPrefs.Save();
    }

    #endregion

    // ===================================================================== //
    #region BUTTON EVENT METHODS
    // ===================================================================== //

    public void OnCancelReloadClick () {
        // Restarts without writing PlayerPrefs; changes the toggles already pushed into
        // DebugConfigs stay in memory but are not persisted.
        RestartApp ();
    }

    public void OnSaveReloadClick () {
        SaveConfig ();
        RestartApp ();
    }

    public void OnClearUserClick(){
        // Writes an empty name and saves at once, then empties the field so that a later
        // SaveConfig, which skips empty text, cannot store the old name again.
        DataCache.SetString ("PlayFab.Username", string.Empty);
        PlayerPrefs.Save ();
        Player.ClearDefaultData (true);
        _txtLoginField.text = string.Empty;
    }
    #endregion

    // ===================================================================== //
    #region TOGGLE METHODS
    // ===================================================================== //

    public void OnToggleLog (bool isOn) {
        DebugConfigs.ShowLog = isOn;
    }

    public void OnToggleDataAsset (bool isOn) {
        DebugConfigs.ValueFromAsset = isOn;
    }

    public void OnToggleDownload (bool isOn) {
        DebugConfigs.DownloadMasterData = isOn;
    }

    #endregion

    // ===================================================================== //
    #region DROPDOWM METHODS
    // ===================================================================== //

    public void OnDropdownValueChanged (int index) {
        DebugConfigs.DebugScene = ToSceneType (index);
    }

    #endregion

    // ===================================================================== //
    #region PRIVATE METHODS
    // ===================================================================== //

    private static SceneType ToSceneType (int sceneIndex) {
        SceneType result;
        // Only indices 0, 1 and 3 map to scenes; every other index falls through to City.
        switch(sceneIndex){
        case 0:
            result = SceneType.BattleArena;
            break;

        case 1:
            result = SceneType.StageInfo;
            break;

        case 3:
            result = SceneType.BattleTraining;
            break;

        default:
            result = SceneType.City;
            break;
        }
        return result; 
    }

    private static int ToSceneIndex (SceneType type) {
        int result = 0;
        // This is the inverse of ToSceneType: City is the "BattleTest" entry; any other type yields
        // -1.
        switch(type){
        case SceneType.City:
            result = 2;
            break;

        case SceneType.BattleArena:
            result = 0;
            break;

        case SceneType.StageInfo:
            result = 1;
            break;

        case SceneType.BattleTraining:
            result = 3;
            break;

        default:
            result = -1;
            break;
        }
        return result;
    }

    private void RestartApp () {
        // Build index 0 is the first scene in the build settings, so the whole app starts over
        // from there.
        UnityEngine.SceneManagement.SceneManager.LoadScene (0);
    }

    #endregion
}
