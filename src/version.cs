/// <summary>
/// Holds the program's version label as a compile-time constant string.
/// </summary>
static class Version
    {
    public const string This = "Pi";
    }
