/*
 * One unit standing in a pre-battle preview army: the object ArmyPreview makes from its preview
 * prefab, with the character's graphic (and its Animator) as a child. It keeps the unit's uid,
 * its formation node and its side.
 */
using System;
using Formation;
using UnityEngine;

public class CharacterPreview : MonoBehaviour
{
    /// <summary>
    /// The Animator of the graphic, set when the unit is made.
    /// </summary>
    [NonSerialized]
    public Animator _animator;

    public int CharId { get; set; }

    public Node Node { get; set; }

    public Team Team { get; set; }

    public BattleSide Side { get; set; }
}
