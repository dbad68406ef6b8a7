// Stand-in for NGUI (NGUIMath): the two interpolations the game calls.
using System;
using UnityEngine;

public static class NGUIMath
{
    public static float Lerp(float from, float to, float factor) { return from * (1f - factor) + to * factor; }

    // A damped move toward the target: the share covered is 1 - e^(-strength * deltaTime).
    public static float SpringLerp(float from, float to, float strength, float deltaTime)
    {
        return Lerp(from, to, Spring(strength, deltaTime));
    }

    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        return Vector3.Lerp(from, to, Spring(strength, deltaTime));
    }

    private static float Spring(float strength, float deltaTime)
    {
        return 1f - (float)Math.Exp(-strength * Math.Max(0f, deltaTime));
    }
}
