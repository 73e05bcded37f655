/*
 * Plain layer with only the base lifecycle hooks and no behaviour of its own.
 */
using UnityEngine;

public class LoadingLayer : Layer {
}
