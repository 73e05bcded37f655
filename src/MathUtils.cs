/*
 * Moves a value from a toward b by the fraction t, but each step is at least a given size and
 * never passes b. Repeated calls therefore reach b exactly instead of creeping toward it.
 */
using UnityEngine;

public static class MathUtils
{
    public static float Lerp(float a, float b, float t, float precision)
    {
        float precision_ = precision;
        float diff   = b - a;
        float amount = diff * t;
        float result = a;

        // Only the size of precision matters, so -0.5 and 0.5 act the same.
        if (precision_ < 0)
        {
            precision_ = -precision_;
        }

        // Example: a=0, b=10, t=0.01, precision 0.5 gives amount 0.1, which is raised to 0.5, so
        // the result is 0.5. With a=9.8 the 0.5 step would reach 10.3, so the result is held at
        // 10. When a equals b or t is 0, amount is 0 and a comes back unchanged.
        if (amount > 0)
        {
            if (amount < precision_)
            {
                amount = precision_;
            }

            result = a + amount;
            if (result > b)
            {
                result = b;
            }
        }
        else if (amount < 0)
        {
            // This mirrors the upward case: a small negative step is widened to -precision and
            // then held so it does not go below b.
            if (amount > -precision_)
            {
                amount = -precision_;
            }

            result = a + amount;
            if (result < b)
            {
                result = b;
            }
        }

        return result;
    }
}
