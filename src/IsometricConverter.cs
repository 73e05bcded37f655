/*
 * Converts between isometric map cells and screen positions through a lazily created shared
 * instance whose tile size can be changed.
 */
using UnityEngine;

public class IsometricConverter {
    private static IsometricConverter __default;

    public static IsometricConverter Default {
        get {
            if (__default == null)
                __default = new IsometricConverter();

            return __default;
        }
    }

    public float TileWidth = 1;
    public float TileHeight = 0.5f;

    private float TILE_WIDTH_HALF {
        get { return (TileWidth/2); }
    }

    private float TILE_HEIGHT_HALF {
        get { return (TileHeight/2); }
    }

    /// <summary>
    /// With the default 1 by 0.5 tile, map (2, 1) gives screen (0.5, 0.75). ScreenToMap solves the
    /// same two equations and maps (0.5, 0.75) back to (2, 1).
    /// </summary>
    public Vector2 MapToScreen(Vector2 map) {
        Vector2 screen = new Vector2();
        screen.x = (map.x - map.y)*TILE_WIDTH_HALF;
        screen.y = (map.x + map.y)*TILE_HEIGHT_HALF;

        return screen;
    }

    public Vector2 ScreenToMap(Vector2 screen) {
        Vector2 map = new Vector2();
        map.x = ((screen.x/TILE_WIDTH_HALF) + (screen.y/TILE_HEIGHT_HALF))/2;
        map.y = ((screen.y/TILE_HEIGHT_HALF) - (screen.x/TILE_WIDTH_HALF))/2;

        return map;
    }
}
