/*
 * Checks that values written by save_data or Unlock_Nextlevel survive NewRun, which resets every
 * static and boots the host again on the same save folder, so only what was saved comes back.
 */
using UnityEngine;
using Xunit;

public class DataTests : Play
{
    [Fact]
    public void new_player_then_saved_data_read_in_next_run()
    {
        Assert.Equal(new[] { 1, 0, 1, 0, 1, 1 }, new[] { Data.redCar, Data.yellowCar, Data.level1, Data.level2, Data.sound, Data.music });
        Data.total_cash = 777;
        Data.greenCar = 1;
        Data.isRespawnAllTime = true;
        Data.save_data();
        // Zeroed before NewRun so that the 777 read afterwards can only come from the save.
        Data.total_cash = 0;
        NewRun();
        Assert.Equal(777, Data.total_cash);
        Assert.Equal(1, Data.greenCar);
        Assert.True(Data.isRespawnAllTime);
    }

    [Fact]
    public void unlock_next_level_saves_and_level9_has_no_next()
    {
        Data.Unlock_Nextlevel("Level3");
        NewRun();
        Assert.Equal(1, Data.level4);
        Assert.Equal(0, Data.level5);
        Data.Unlock_Nextlevel("Level9");
        Assert.Equal(0, Data.level2);
    }
}
