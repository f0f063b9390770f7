/*
 * Checks PlayerModel directly, with no game run: the save string read back, upgrade costs, refusal
 * when gold is short, and the cap on an attribute.
 */
using Xunit;

// The rules that saving and upgrading rest on, in PlayerModel.
public class PlayerModelTests
{
    [Fact]
    public void SaveDataIsReadBackWhole()
    {
        PlayerModel saved = new PlayerModel();
        saved.Gold = 200;
        Assert.True(saved.UpgradeAttribute(PlayerModel.AttributeType.KING_DAMAGE));
        Assert.True(saved.UpgradeAttribute(PlayerModel.AttributeType.POWER_CHARGE_RATE));
        saved.maximumWonBattleId = 4;
        saved.maximumUnlockedSoldierId = 103;
        saved.IsTutorialShown = true;
        saved.story_2_shown = true;
        saved.currentLocation = 3;

        PlayerModel read = new PlayerModel();
        Assert.True(read.SetData(saved.GetSaveData()));

        // 200 less two first-level upgrades of 25 each leaves 150.
        Assert.Equal(150f, read.Gold);
        Assert.Equal(saved.Get(PlayerModel.AttributeType.KING_DAMAGE), read.Get(PlayerModel.AttributeType.KING_DAMAGE));
        Assert.Equal(2.348f, read.Get(PlayerModel.AttributeType.POWER_CHARGE_RATE));
        // King Health was not upgraded, so it reads back at its base of 850.
        Assert.Equal(850f, read.Get(PlayerModel.AttributeType.KING_HEALTH));
        Assert.Equal(103, read.maximumUnlockedSoldierId);
        // With battle 4 won, location 5 is the highest unlocked.
        Assert.Equal(5, read.HighestUnlockedLocationId);
        Assert.True(read.IsTutorialShown);
        Assert.True(read.story_2_shown);
        Assert.False(read.story_1_shown);
        Assert.Equal(3, read.currentLocation);
        // Three values are refused, since save data holds sixteen.
        Assert.False(new PlayerModel().SetData("1,2,3"));
    }

    [Fact]
    public void UpgradeCostsGoldAndDoublesEveryFiveLevels()
    {
        PlayerModel model = new PlayerModel();
        model.Gold = 1000;
        for (int level = 0; level < 5; level++)
        {
            Assert.Equal(25f, model.GetAttributeGoldCost(PlayerModel.AttributeType.KING_HEALTH));
            Assert.True(model.UpgradeAttribute(PlayerModel.AttributeType.KING_HEALTH));
        }
        // Five upgrades at 25 each leave 875 of the 1000 gold, and each adds 450 health.
        Assert.Equal(875f, model.Gold);
        Assert.Equal(850f + 5 * 450f, model.Get(PlayerModel.AttributeType.KING_HEALTH));
        // After five levels the cost doubles to 50, while King Damage at level 0 still costs 25:
        // each attribute's cost follows its own level.
        Assert.Equal(50f, model.GetAttributeGoldCost(PlayerModel.AttributeType.KING_HEALTH));
        Assert.Equal(25f, model.GetAttributeGoldCost(PlayerModel.AttributeType.KING_DAMAGE));
    }

    [Fact]
    public void UpgradeWithoutEnoughGoldIsRefused()
    {
        PlayerModel model = new PlayerModel();
        model.Gold = 24;
        // With only 24 gold the upgrade is refused, and both gold and the value of 1 stay as they
        // were.
        Assert.False(model.UpgradeAttribute(PlayerModel.AttributeType.SPELL_DAMAGE_BOOST_PERCENTAGE));
        Assert.Equal(24f, model.Gold);
        Assert.Equal(1f, model.Get(PlayerModel.AttributeType.SPELL_DAMAGE_BOOST_PERCENTAGE));
    }

    [Fact]
    public void AttributeStopsAtItsMaximum()
    {
        PlayerModel model = new PlayerModel();
        Assert.True(model.SetData("64,0,0,0,0,9999999,101,0,0,1,0,0,0,0,0,1"));
        Assert.False(model.CheckIfMaxedOut(PlayerModel.AttributeType.KING_HEALTH));
        // Level 64 is not maxed yet. One more upgrade lands on 30000, after which the attribute
        // counts as maxed and displays the plain number.
        Assert.True(model.UpgradeAttribute(PlayerModel.AttributeType.KING_HEALTH));
        Assert.Equal(30000f, model.Get(PlayerModel.AttributeType.KING_HEALTH));
        Assert.True(model.CheckIfMaxedOut(PlayerModel.AttributeType.KING_HEALTH));
        Assert.Equal("30000", model.GetDisplayText(PlayerModel.AttributeType.KING_HEALTH));
    }
}
