/*
 * Checks HeroStats life accounting: standard lives are spent before bought ones, totalLives adds
 * the two, and RemoveLife raises a negative bought count to zero.
 */
using Xunit;

public class HeroStatsTests
{
    [Fact]
    public void RemoveLifeSpendsStandardLivesThenBoughtOnesAndClampsTheBoughtCount()
    {
        HeroStats hero = new HeroStats { lives = 1, boughtLives = 1 };
        Assert.Equal(CharacterType.HERO, hero.type);
        Assert.Equal(2, hero.totalLives);

        hero.RemoveLife();
        // With one life of each kind, the first loss takes the standard life.
        Assert.Equal((0, 1), (hero.lives, hero.boughtLives));
        hero.RemoveLife();
        Assert.Equal((0, 0, 0), (hero.lives, hero.boughtLives, hero.totalLives));

        hero.boughtLives = -3;
        hero.RemoveLife();
        Assert.Equal(0, hero.boughtLives);
    }
}
