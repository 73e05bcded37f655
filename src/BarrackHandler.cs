/*
 * Exposes ChangeTroop, which takes a troop class and a troop id.
 */
using UnityEngine;

public class BarrackHandler
{
    public void ChangeTroop(CharClass troopClass, string troopId)
    {
    }
}
