/*
 * Game name, used in the window title and the log's first line.
 */
namespace rabcrClient;

static class Global
    {
    public const string GameName = "Game";
    }
