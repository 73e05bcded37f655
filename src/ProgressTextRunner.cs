/*
 * A count that runs up in a text: once shown it rises from 0 to maxValue over _duration seconds,
 * each frame written through format ("{0}/10" shows "4/10" on the way to "10/10").
 */
using System;
using TMPro;
using UnityEngine;

public class ProgressTextRunner : MonoBehaviour
{
    public TextMeshProUGUI txtValue;
    public string format = "{0}";
    public float maxValue;

    [SerializeField] private float _duration = 1f;

    private float _value;

    private void OnEnable()
    {
        _value = 0;
    }

    private void Update()
    {
        float step = _duration > 0 ? maxValue / _duration * Time.deltaTime : maxValue;
        _value = Mathf.Min(_value + step, maxValue);
        txtValue.text = string.Format(format, (int)Math.Round(_value));
    }
}
