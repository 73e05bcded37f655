/*
 * What an attack aims at: a character, whose aim and base points are read live while it exists,
 * or a fixed pair of points (a skill thrown at a spot), with the character id string and uid that
 * the replay and the AIs read. Accuracy None leaves the skill's own accuracy in force.
 */
using UnityEngine;

public class Target
{
    private Character _character;
    private string _charId;
    private int _id;
    private Vector3 _aimPosition;
    private Vector3 _basePosition;
    private Accuracy _accuracy = Accuracy.None;

    public Target(Character character)
    {
        _character = character;
        _charId = character.CharId;
        _id = character.Id;
        _aimPosition = character.AimPosition;
        _basePosition = character.BasePosition;
    }

    public Target(string charId, int id, Vector3 aimPosition, Vector3 basePosition)
    {
        _charId = charId;
        _id = id;
        _aimPosition = aimPosition;
        _basePosition = basePosition;
    }

    public Character Character
    {
        get { return _character; }
    }

    public string CharId
    {
        get { return _charId; }
    }

    public int Id
    {
        get { return _id; }
        set { _id = value; }
    }

    /// <summary>
    /// The character's aim transform, or null for a fixed point (a projectile then does not follow).
    /// </summary>
    public Transform Aim
    {
        get { return _character != null ? _character.Aim : null; }
    }

    /// <summary>
    /// Live while the character exists; its last known point once it is gone.
    /// </summary>
    public Vector3 AimPosition
    {
        get
        {
            if (_character != null)
            {
                _aimPosition = _character.AimPosition;
            }
            return _aimPosition;
        }
    }

    public Vector3 BasePosition
    {
        get
        {
            if (_character != null)
            {
                _basePosition = _character.BasePosition;
            }
            return _basePosition;
        }
    }

    public Accuracy Accuracy
    {
        get { return _accuracy; }
        set { _accuracy = value; }
    }
}
