using System.Collections.Generic;

internal class CountRegistry
{
    internal static Dictionary<string, int> FirstCounts;
    internal static Dictionary<string, int> SecondCounts;
    internal static Dictionary<string, int> ThirdCounts;
}
