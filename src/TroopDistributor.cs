/*
 * Lays out troop sprites on a grid of four rows through an isometric converter. The horizontal
 * pace and the footprint depend on whether the troop class is cavalry.
 */
using System.Collections.Generic;
using UnityEngine;

public class TroopDistributor : MonoBehaviour
{
	[Range(0, 16)]
	public int		number;
	[SerializeField] private 	GameObject[] 		troopPrefabs				= new GameObject[0];
	public	CharClass		troopType				= CharClass.Inf;
	protected 	CharClass	_curType				= CharClass.Inf;
	private			IsometricConverter mConverter	= IsometricConverter.Default;

	/// <summary>
	/// Maps each troop's order to a grid slot, so the first troop takes slot 10.
	/// </summary>
	private		int[]		indices					= new int[] {
														10,	6,	9,	5,
														11,	7,	8,	4,
														15,	14,	13,	12,	
														3,	2,	1,	0,
													  };

	[Range(0, 3)]
	public		float		length					= 0.9f;
	[Range(0, 3.14f)]
	public		float		angle					= 0.59f;

	private 	List<SpriteRenderer> troops;
	// Use this for initialization
	void Awake () {
		troops		= new List<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public static int TroopSizeByType(CharClass type) {
		if (CharClass.Cav == type) {
			return 2;
		}
		return 1;
	}

	public static float	TroopPaceByType(CharClass type) {
		if (CharClass.Cav == type) {
			return 1.2f;
		}
		return 1.0f;
	}

	private void	RefreshPosition() {
		float	col	= 0;
		float	row	= 0;
		// With the defaults, the tile is 0.9 * cos 0.59 ≈ 0.75 wide and 0.9 * sin 0.59 ≈ 0.50
		// high.
		mConverter.TileWidth		= length * Mathf.Cos(angle);
		mConverter.TileHeight		= length * Mathf.Sin(angle);

		for (int i = 0; i < troops.Count; ++i) {
			// Up to 16 troops fit, matching the table's 16 slots.
			int	index	= indices[i];
			// Slot 10 gives column 2 (2.4 for cavalry) and row 2, and its z below becomes 0.1.
			col			= (index / 4) * TroopPaceByType(_curType);
			row			= index % 4;

			Vector3	pos	= (Vector3)mConverter.MapToScreen(new Vector2(col, row));
			pos.z		= index / 100.0f;
			troops[i].transform.localPosition = pos;
		}
	}
}
