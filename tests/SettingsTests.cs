/*
 * Checks GameEngine's parsing of settings text, where each block sits between "#Name Start#" and
 * "#Name End#" lines and a Fields block names a table's columns.
 */
using Xunit;

public class SettingsTests : EngineTest
{
    const string Settings = "#App Name Start#\nHill Climb\n#App Name End#\n" +
        "#Vehicles Fields Start#\nName,Price,Locked\n#Vehicles Fields End#\n" +
        "#Vehicles Start#\nJeep,0,no\nTruck,250,yes\n#Vehicles End#\n";

    [Fact]
    public void ReadsBlocksAndTableFields()
    {
        Assert.Equal("Hill Climb", GameEngine.GetSettingBlock("App Name", Settings));
        Assert.Equal("250", GameEngine.GetSettingField("Vehicles", "Truck", "Price", Settings));
        // An unknown row yields "Not Found", while a missing block yields an empty string.
        Assert.Equal("Not Found", GameEngine.GetSettingField("Vehicles", "Bus", "Price", Settings));
    }

    [Fact]
    public void MissingBlockIsEmpty()
    {
        Assert.Equal("", GameEngine.GetSettingBlock("Web Root", Settings));
    }
}
