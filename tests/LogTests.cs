/*
 * Points Setting.Path at a new temporary folder and checks that Log.Init creates exactly one file
 * under Logs holding the start line. WriteLine must begin a new line before its text, and Write
 * must append directly.
 */
using System.IO;
using rabcrClient;
using Xunit;

[Collection("Log")]
public class LogTests
{
    [Fact]
    public void InitStartsTheFileAndWritesAddToIt()
    {
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;
        Setting.Path = dir;
        Log.Init();
        string[] files = Directory.GetFiles(Path.Combine(dir, "Logs"));
        Assert.Single(files);
        Assert.Equal(Global.GameName + " - spuštěn\r\n", File.ReadAllText(files[0]));

        Log.WriteLine("<Red>a</Red>");
        Log.Write("b");
        Assert.Equal(Global.GameName + " - spuštěn\r\n\r\n<Red>a</Red>b", File.ReadAllText(files[0]));
    }
}
