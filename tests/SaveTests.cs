/*
 * Round-trips a GameSave through ToolBox.DoSave and DoLoad. Fields missing from the JSON or never
 * set load as 500 for ExpFull and ExpFull_Min.
 */
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void A_save_comes_back_and_an_old_one_keeps_the_default_threshold()
    {
        PlayerPrefs.DeleteAll();
        ToolBox.DoSave("MainSave", new GameSave { Highest_Score = 1200, Exp = 40, Prepare_Have = 3, ExpFull = 650 });
        var back = ToolBox.DoLoad("MainSave");
        Assert.Equal((1200, 40, 3, 650, 500), (back.Highest_Score, back.Exp, back.Prepare_Have, back.ExpFull, back.ExpFull_Min));

        PlayerPrefs.SetString("Old", "{\"Highest_Score\":7}");
        Assert.Equal((7, 500), (ToolBox.DoLoad("Old").Highest_Score, ToolBox.DoLoad("Old").ExpFull));
    }
}
