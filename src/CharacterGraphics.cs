/*
 * Plays the damage-shake tween on this character's graphic object.
 */
using UnityEngine;

public class CharacterGraphics : MonoBehaviour
{

    public void DamageShake()
    {
        PlayDOTween("DamgeShake");
    }

    private void PlayDOTween(string id)
    {
        GameUtils.PlayDOTween(gameObject, id);
    }
}
