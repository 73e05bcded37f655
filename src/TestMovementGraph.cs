/*
 * Exposes start, end and shadow transforms, a tick slider from 0 to 5 and a time value in the
 * Inspector.
 */
using UnityEngine;

public class TestMovementGraph : MonoBehaviour {
    public Transform _start;
    public Transform _end;
    public Transform _shadow;

    [Range(0, 5)]
    public float _tick;

    private MovementGraph _graph;

    public float _time = 1f;

    void OnValidate() {
    }

    private void Start() {
    }

    private void Update() {
    }
}
