using System;

namespace aldenor.Tools {
/// <summary>Index and number helpers shared by the geometry code.</summary>
public static class CL_aldenorTools {
    /// <summary>Next index in a closed ring of n elements.</summary>
    public static int SUCC(int i, int n) {
        return (i + 1) % n;
    }

    /// <summary>Previous index in a closed ring of n elements.</summary>
    public static int PRED(int i, int n) {
        return (i + n - 1) % n;
    }

    /// <summary>Remainder of x / y with the sign of x, as C's fmod.</summary>
    public static double fmod(double x, double y) {
        return x % y;
    }
}
}
