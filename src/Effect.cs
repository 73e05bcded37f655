/*
 * Battle effect that destroys itself when its child graphic reports it has finished, and can be
 * placed at an anchor point on a character.
 */
using UnityEngine;

public class Effect : MonoBehaviour
{
	[SerializeField]
	private PositionAnchor _fxPosition = PositionAnchor.Center;
	public PositionAnchor PositionAnchor { get { return _fxPosition; } }


	private void Awake()
	{
		EffectGraphic gfx = GetComponentInChildren<EffectGraphic>();
		// Without a child graphic, nothing calls OnFinished, so the effect stays until something
		// else destroys it.
		if (gfx != null)
			gfx.SetFinishListener(OnFinished);
	}

	public void OnFinished()
    {
		Destroy(gameObject);
	}

	public void SetPositionRelative(Character character)
	{
		Vector3 position = character.GetRelativePosition(PositionAnchor);
		// Shifts the effect 0.1 toward negative z from the character's anchor point.
		position.z = position.z - 0.1f;
		transform.position = position;
	}
}
