/*
 * Tracks a hero's lives and spends base lives before bought ones when a life is removed.
 */
using UnityEngine;

[System.Serializable]
public class HeroStats : CharacterCombatStats
{
    [HideInInspector]
    public int boughtLives;
    public HeroStats()
    {
        type = CharacterType.HERO;
    }

    public int totalLives => lives + boughtLives;

    /// <summary>
    /// With lives at 0 and boughtLives at 2, one call leaves boughtLives at 1.
    /// </summary>
    public void RemoveLife() {

        if(lives > 0) {
            lives--;
        }
        else if(boughtLives > 0) {
            boughtLives--;
        }
        else {
            boughtLives = 0;
        }

    }

}
