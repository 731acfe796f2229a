/*
 * Checks that each log level writes its own line to launcher.log, in call order, ending with the
 * bracketed level and message.
 */
using System;
using System.IO;
using System.Linq;
using Dranonix;
using Xunit;

public class LoggerTests
{
    [Fact]
    public void EachLevelAppendsItsOwnLineToTheLogFile()
    {
        // The log file keeps lines from earlier runs, so a fresh GUID picks out just this test's
        // three lines.
        string marker = Guid.NewGuid().ToString();

        Logger.LogInfo("info " + marker);
        Logger.LogWarning("warning " + marker);
        Logger.LogError("error " + marker);

        string[] lines = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "launcher.log"))
            .Where(line => line.Contains(marker)).ToArray();
        Assert.Equal(3, lines.Length);
        Assert.EndsWith("[INFO] info " + marker, lines[0]);
        Assert.EndsWith("[WARNING] warning " + marker, lines[1]);
        Assert.EndsWith("[ERROR] error " + marker, lines[2]);
    }
}
