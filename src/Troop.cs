/*
 * Declares Troop as a Character subtype that adds nothing of its own.
 */
using UnityEngine;

public class Troop : Character {

}
