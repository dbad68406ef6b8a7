// Game classes (from their call sites): enum-to-int extensions.
using System;

public static class FastEnumConvert
{
    public static int ToInt32<T>(this T value) where T : struct, Enum
    {
        return Convert.ToInt32(value);
    }
}

public static class EnumExtention
{
    public static int ToInt<T>(this T value) where T : struct, Enum
    {
        return Convert.ToInt32(value);
    }
}
