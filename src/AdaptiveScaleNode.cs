/*
 * Each frame, scales the object uniformly against its parent's world x scale.
 */
using UnityEngine;

public class AdaptiveScaleNode : MonoBehaviour
{
    public float    parentScaleCofficent    = 0.1f;
    public float    targetScale             = 1f;

    // Update is called once per frame
    void Update ()
    {
        if (null == transform.parent)
        {
            return;
        }
        // A parent x scale of 2 with the defaults gives 1 / 2 + 2 * 0.1 = 0.7.
        float   curScale    = targetScale / transform.parent.lossyScale.x + transform.parent.lossyScale.x * parentScaleCofficent;
        transform.localScale    = new Vector3(curScale, curScale, curScale);
    }
}
