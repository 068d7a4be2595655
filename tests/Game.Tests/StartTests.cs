/*
 * Checks the start of the game. The updater shows its local-file check, then goes inactive, and a
 * GameLauncher object appears. Config decimals written with a dot still parse under a German
 * culture, whose number format uses a comma. The culture is restored in a finally block.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void UpdaterShowsItsMessageThenHidesAndStartsTheLauncher()
    {
        string output = GameProcess.Play("frames 120; dump");
        Assert.Contains("UpdaterPanels (inactive)", output);
        Assert.Contains("[Text \"Checking local files...\"]", output);
        // GameLauncher must stand alone on its dump line, with either line ending.
        Assert.Matches(@"\nGameLauncher\r?\n", output);
    }

    /// <summary>Config text keeps its dot decimals on a device whose locale writes a decimal comma.</summary>
    [Fact]
    public void ConfigDecimalsReadTheSameUnderACommaLocale()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            var row = new JumpDataCfg();
            GameTools.SetField(typeof(JumpDataCfg).GetField("CoolTime"), row, "1.5");
            Assert.Equal(1.5f, row.CoolTime);
            // The loaded table's values must also read as dot decimals, here 0.3.
            Assert.Equal(0.3f, ConfigManager.Get<HeadHeightCfgLoader>().GetOffect(1002, 1).y);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }
}
