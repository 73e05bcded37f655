/*
 * A Character subtype that adds only an empty public constructor.
 */
using UnityEngine;

public class Troop : Character {
  public Troop() {}
}
