/*
 * Stores a reusable color, blend curve and duration matching the values ColorAnimation accepts.
 */
using UnityEngine;

public class ColorAnimationAsset : ScriptableObject
{
    public Color _color = Color.white;
    public AnimationCurve _curve = AnimationCurve.Linear(0f, 0f, 1f, 0f);
    public float _duration = 1f;
}
