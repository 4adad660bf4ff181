/*
 * Returns a uniform random offset from -spread up to spread.
 */
using UnityEngine;

public static class MyUtils {

    public static float RandomValue(float spread)
    {
        return Random.Range(-spread, spread);
    }
}
