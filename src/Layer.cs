/*
 * Base for screen layers: it forwards Unity's Awake, Start, Update and OnDestroy to overridable
 * hooks and adds a post-awake step that registers the layer with the shared BaseController.
 * OnAwake always runs first. PostAwake then fetches BaseController.Controller, notifies it, and
 * calls OnAttachController and then OnPostAwake. It runs at once when the layer's scene is already
 * loaded, or else on the next sceneLoaded event.
 */
using UnityEngine;

public class Layer : MonoBehaviour {
    protected BaseController _baseController;

    // ========================= [MONO BEHAVIOUR] ================================== //

    private void Awake () {
        OnAwake();

        if(gameObject.scene.isLoaded){
            PostAwake ();
        } else {
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += onSceneLoaded;
        }
    }

    // ========================= [SCENE EVENT HANDLING] ============================ //
    private void onSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode) {
        // Unsubscribing first makes PostAwake run only once, on whichever scene next finishes
        // loading, since the scene argument is ignored.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= onSceneLoaded;
        PostAwake();
    }

    // ========================= [PRIVATE METHODS] ================================= //

    private void Start () {
        OnStart();
    }

    private void Update () {
        OnUpdate();
    }

    private void OnDestroy () {
        OnDestroying();
    }

    private void PostAwake () {
        _baseController = BaseController.Controller;
        _baseController.NotifyLayerLoaded(this);
        OnAttachController(_baseController);
        OnPostAwake();
    }

    // ========================= [VIRTUAL METHODS] ================================= //

    protected virtual void OnAwake () {

    }

    protected virtual void OnAttachController (BaseController controller) {

    }

    protected virtual void OnPostAwake () {

    }

    protected virtual void OnStart () {

    }

    protected virtual void OnUpdate () {

    }

    protected virtual void OnDestroying () {

    }

}
