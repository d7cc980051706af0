/*
 * Keeps one log file per run and echoes each message to the console; Init must run first, because
 * it sets the file name that both writers append to.
 */
namespace rabcrClient;

static class Log
    {
    static string logName;

    public static void Init()
        {
        if (!System.IO.Directory.Exists(Setting.Path + "\\Logs"))
            System.IO.Directory.CreateDirectory(Setting.Path + "\\Logs");
        // The name uses day, month, hour, minute and second without padding, so at 14:05:09 on 3
        // March it ends "log 3.3. 14.5.9.txt".
        logName = $@"{Setting.Path}Logs\log {System.DateTime.Now.Day}.{System.DateTime.Now.Month}. {System.DateTime.Now.Hour}.{System.DateTime.Now.Minute}.{System.DateTime.Now.Second}.txt";

        System.IO.File.WriteAllText(logName, Global.GameName + " - spuštěn\r\n");
        }

    public static void Write(string add)
        {
        System.Console.Write(add);
        System.IO.File.AppendAllText(logName, add);
        }

    public static void WriteLine(string add)
        {
        System.Console.Write("\r\n" + add);
        // Unlike Write, a failed file append is ignored here, after the console copy is written.
        try
            {
            System.IO.File.AppendAllText(logName, $"\r\n{add}");
            }
        catch { }
        }
    }
