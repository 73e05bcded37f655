/*
 * A chest won in a battle, as the result screen lists it: LoadChest dresses its animation as the
 * chest of the given id.
 */
using UnityEngine;

public class ChestController : MonoBehaviour
{
    [SerializeField] private ChestAnimation _chestAnimation;

    public void LoadChest(string chestId)
    {
        _chestAnimation.LoadChest(chestId);
    }
}
