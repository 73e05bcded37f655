/*
 * Random values from 0 to 999 fixed once for all runs: the sequence picked by its seed is drawn
 * on first use and kept, so the value at an index (a formation node's RandomIndex, say) is the
 * same in every run, in the preview and in the battle alike.
 */
using System.Collections.Generic;

public static class RandomValueAsset
{
    const int MAX_VALUE = 1000;

    private static Dictionary<int, System.Random> _generators = new Dictionary<int, System.Random>();
    private static Dictionary<int, List<int>> _values = new Dictionary<int, List<int>>();

    public static int GetCacheValue(int index, int seed)
    {
        List<int> values;
        System.Random random;
        if (!_values.TryGetValue(seed, out values))
        {
            values = new List<int>();
            _values[seed] = values;
            random = new System.Random(seed);
            _generators[seed] = random;
        }
        else
        {
            random = _generators[seed];
        }

        if (index < 0)
        {
            index = -index;
        }
        while (values.Count <= index)
        {
            values.Add(random.Next(MAX_VALUE));
        }
        return values[index];
    }
}
