/*
 * Moves a shadow in a straight line from its own start to end position in step with an attached
 * MovementGraph, using the graph's tick over its lifetime as progress. It destroys itself whenever
 * the graph reference is null, so Attach must run before its first Update.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MovementGraphShadow : MonoBehaviour {

  private MovementGraph     _graph;

  private Vector3           _startPosition;
  private Vector3           _endPosition;

  // Use this for initialization
  private void Awake() {

	}

  // Attach graph
  public void Attach(MovementGraph graph) {
    _graph = graph;
  }

  public Vector3 StartPosition {
    set {
      _startPosition = value;
    }
  }

  public Vector3 EndPosition {
    set {
      _endPosition = value;
    }
  }


  // Update is called once per frame
  private void Update () {
    if (_graph != null) {
      float tick = _graph.Tick;
      float lifeTime = _graph.LifeTime;
      // Progress runs from 0 to 1 because the graph clamps its tick to its lifetime; tick 0.3 of
      // 0.6 puts the shadow halfway.
      float normalizeTime = tick / lifeTime;

      Vector3 posOffset = (_endPosition - _startPosition) * normalizeTime;

      transform.position = _startPosition + posOffset;

    } else {
      Destroy(gameObject);
    }
  }

  private void OnDrawGizmos() {
    Gizmos.color = Color.yellow;
    Gizmos.DrawLine(_startPosition, _endPosition);
  }
}
