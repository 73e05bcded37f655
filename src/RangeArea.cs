/*
 * Picks a target by testing characters against an axis-aligned box centred on this object plus an
 * offset and a caller-given x shift. Each call tests a single box size from _ranges, and the box
 * edges are kept in fields so OnDrawGizmos can draw the last box tested. Among the characters
 * inside that box, the one nearest this object is returned.
 */
using UnityEngine;
using System.Collections.Generic;
using Sirenix.OdinInspector;

public class RangeArea : MonoBehaviour {
	[SerializeField] Vector2 _offset = Vector2.zero;
	[Range(0, 15)][SerializeField] int _index = 0;
	[ListDrawerSettings(ShowIndexLabels = true)]
	[SerializeField] Vector2[] _ranges = new Vector2[0];
	
	Vector3 _center = Vector3.zero;
	Vector2 _range = Vector2.zero;
	float _left = 0.0f;
	float _right = 0.0f;
	float _bottom = 0.0f;
	float _top = 0.0f;
	float _enemyOffsetX = 0.0f;
	/// <summary>
	/// Index of the next box size to test; it goes back to 0 after a hit.
	/// </summary>
	int idx = 0;

	void OnDrawGizmos() {
		Gizmos.color = Color.red;
		Gizmos.DrawLine(new Vector3(_left, _top), new Vector3(_right, _top));
		Gizmos.DrawLine(new Vector3(_left, _bottom), new Vector3(_right, _bottom));
		Gizmos.DrawLine(new Vector3(_left, _top), new Vector3(_left, _bottom));
		Gizmos.DrawLine(new Vector3(_right, _top), new Vector3(_right, _bottom));
		Gizmos.DrawWireSphere(_center, 0.1f);
	}
	
	public Character FindTarget(float enemyOffsetX, Character[] chars) {
		_enemyOffsetX = enemyOffsetX;
		
		Character targetchar = null;
		List<Character> collidedChars = new List<Character>();
		_center = transform.position;
		_center.x += _offset.x + _enemyOffsetX;
		_center.y += _offset.y;
		// The body always breaks after one box. On a hit idx returns to 0, otherwise it moves to
		// the next size cyclically; with three sizes, a miss at size 2 makes the next call test
		// size 0. With an empty _ranges nothing is tested and null is returned.
		for(int i = idx, num = _ranges.Length; i < num; ++i) {
			if(i >= num) i = 0;
			bool searchContinue = false;
			Vector2 range = _ranges[i];
			_left = _center.x - range.x * 0.5f;
			_right = _center.x + range.x * 0.5f;
			_bottom = _center.y - range.y * 0.5f;
			_top = _center.y + range.y * 0.5f;
			for(int j = 0; j < chars.Length; ++j) {
				Character character = chars[j];
				Vector3 pos = character.transform.position;
				// Each character counts as a circle of radius 0.1 at its position, so it may stand
				// slightly outside the box and still be caught.
				bool collide = IsCollide(pos.x, pos.y, 0.1f, _left, _right, _bottom, _top);
				if(collide) {
					collidedChars.Add(character);
					searchContinue = true;
				}
			}
			if(searchContinue) {
				_index = i;
				idx = 0;
				_range = range;
				break;
			}
			idx = (i + 1) % num;
			_range = range;
			break;
		}

		if(collidedChars.Count > 0) {
			targetchar = GetMinNearestChar(collidedChars);
		}
		
		return targetchar;
	}

	bool IsCollide(float circleX, float circleY, float circleRadius, float rectLeft, float rectRight, float rectBottom, float rectTop) {
		// Clamping the circle centre into the rectangle gives the rectangle's closest point: with
		// a centre at x 2 and a right edge at 1.95, dx is 0.05 and 0.0025 is within 0.01, so it
		// collides.
		float closestX = Mathf.Max(rectLeft, Mathf.Min(circleX, rectRight));
		float closestY = Mathf.Max(rectBottom, Mathf.Min(circleY, rectTop));
		float dx = circleX - closestX;
		float dy = circleY - closestY;
		bool result = (dx * dx) + (dy * dy) <= (circleRadius * circleRadius);
		return result;
	}

	Character GetMinNearestChar(List<Character> chars) {
		float minDist = float.MaxValue;
		Character charResult = null;
		for(int i = 0; i < chars.Count; ++i) {
			Character character = chars[i];
			// Distance is measured from this object's position, not from the offset box centre,
			// and z is dropped by the Vector2 conversion.
			float dist = Vector2.Distance(character.transform.position, transform.position);
			if(dist < minDist) {
				minDist = dist;
				charResult = character;
			}
		}
		return charResult;
	}
}
