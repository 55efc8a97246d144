/*
 * Holds a version string constant and a private static period field.
 */
using Soneta.Types;

namespace dorbenor.timetracking.UI.Utils;

public static class Tools
{
    public const string Version = "1.0";

    static FromTo keyFt;
}
