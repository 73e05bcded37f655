/*
 * Groups a map prefab and a chapter prefab into one asset that exposes both read-only. OnValidate
 * copies the two references into non-serialized preview fields, so the inspector thumbnails
 * refresh whenever the asset is edited.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// Groups the reference assets together as an asset
/// </summary>
public class ConquerAsset : ScriptableObject
{
	[AssetsOnly]
	[SerializeField]
	private GameObject _mapRef;

	/// <summary>
	/// Not saved with the asset, so it stays empty until OnValidate runs again.
	/// </summary>
	[NonSerialized]
	[ShowInInspector, HideLabel, ReadOnly, PreviewField(Alignment = Sirenix.OdinInspector.ObjectFieldAlignment.Center, Height = 80)]
	private GameObject _mapPreview;

	[AssetsOnly]
	[SerializeField]
	private GameObject _chapterRef;

	[NonSerialized]
	[ShowInInspector, HideLabel, ReadOnly, PreviewField(Alignment = Sirenix.OdinInspector.ObjectFieldAlignment.Center, Height = 80)]
	private GameObject _chapPreview;

	private void OnValidate()
    {
		_mapPreview = _mapRef;
		_chapPreview = _chapterRef;
    }

    public GameObject MapRef
    {
        get { return _mapRef; }
    }

    public GameObject ChapterRef
    {
        get { return _chapterRef; }
    }
}
