using System.Collections.Generic;
using WelbeVel.Serialize;
using Xunit;

public class SerializeTests
{
    [Fact]
    public void SaveDataRoundTripsThroughXml()
    {
        var records = new List<LevelManager.LevelRecord>
        {
            new LevelManager.LevelRecord
            {
                unlocked = true,
                levelRecord = 60,
                missionRecord = new List<LevelManager.LevelRecord.MissionRecord>
                {
                    new LevelManager.LevelRecord.MissionRecord { missionIndex = 1, record = 60, starsScore = 3, interactable = true }
                }
            }
        };
        var loaded = SerializeToString.XmlDeserializeFromString<List<LevelManager.LevelRecord>>(SerializeToString.XmlSerializeToString(records));
        Assert.True(loaded[0].unlocked);
        Assert.Equal(60, loaded[0].missionRecord[0].record);
        Assert.Equal(3, loaded[0].missionRecord[0].starsScore);

        var cars = SerializeToString.XmlDeserializeFromString<List<int>>(SerializeToString.XmlSerializeToString(new List<int> { 0, 1 }));
        Assert.Equal(new List<int> { 0, 1 }, cars);
    }

    [Fact]
    public void EmptyStringGivesNullSoCallersKeepTheirDefaults()
    {
        Assert.Null(SerializeToString.XmlDeserializeFromString<List<int>>(string.Empty));
        Assert.Null(SerializeToString.XmlDeserializeFromString<AudioManager.AudioManagerData>(null));
    }

    [Fact]
    public void MoneyGroupsThousandsAndLeaderboardValuesReadAsTimes()
    {
        Assert.Equal("0", UtilityFunctions.ConvertToMoney(0));
        Assert.Equal("500", UtilityFunctions.ConvertToMoney(500));
        Assert.Equal("1,000", UtilityFunctions.ConvertToMoney(1000));
        Assert.Equal("1,234,567", UtilityFunctions.ConvertToMoney(1234567));
        Assert.Equal(TimerUI.FormatedTimeString(75), UtilityFunctions.FormatedToTime(75));
        Assert.Equal("01:15:00", UtilityFunctions.FormatedToTime(75));
    }
}
