namespace rabcrClient;

static class Setting
    {
    /// <summary>
    /// The folder that Logs/ goes under, ending with a separator: the program's own folder.
    /// </summary>
    public static string Path = System.AppDomain.CurrentDomain.BaseDirectory;
    }
