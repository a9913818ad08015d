/*
 * Holds the shared enums, all nested in one MonoBehaviour and named as Enums.X.
 */
using UnityEngine;

public class Enums : MonoBehaviour
{
    public enum Levels
    {
        LEVEL_1,
        LEVEL_2,
        LEVEL_3,
        LEVEL_4,
        LEVEL_5,
        LEVEL_6,
        LEVEL_7,
        LEVEL_8,
        LEVEL_9,
        LEVEL_10,
        LEVEL_11,
        LEVEL_12,
        LEVEL_13,
        LEVEL_14,
        LEVEL_15,
        LEVEL_16,
        LEVEL_17,
        LEVEL_18,
        /// <summary>
        /// NULL is 100, well outside the level range 0 to 17, so it cannot be mistaken for a level.
        /// </summary>
        NULL = 100
    }
    public enum NumberOfGames
    {
        GAME_ONE = 1,
        GAME_TWO,
        GAME_THREE,
        GAME_FOUR,
        GAME_FIVE,
        GAME_SIX,
        /// <summary>
        /// GAME_TA and GAME_TUTORIAL both equal 1, like GAME_ONE, so they compare equal, and
        /// ToString on the value 1 may return any of the three names.
        /// </summary>
        GAME_TA = 1,
        GAME_TUTORIAL = 1
    }
    public enum Worlds
    {
        WORLD_ONE,
        WORLD_TWO,
        WORLD_THRE
    }
    public enum IsLevelLocked
    {
        LOCKED,
        UNLOCKED
    }
    public enum NumberOfHiddenObjectsInGame
    {
        /// <summary>
        /// Each value is a count of hidden objects, not an ordinal.
        /// </summary>
        HO_GAME_ONE = 4,
        HO_GAME_TWO = 5,
        HO_GAME_THREE = 5,
        HO_GAME_FOUR = 6,
        HO_GAME_FIVE = 6,
        HO_GAME_SIX = 7,
        HO_GAME_TUTORIAL = 5,
    }
    public enum TutorialPhases
    {
        HIDDEN_OBJECTS,
        HINT_1,
        HINT_2,
        DEFAULT
    }
    public enum CharacterMenuPhases
    {
        SHOW_1,
        SHOW_2,
        SHOW_3,
        SHOW_4,
        SHOW_5,
    }
    public enum TypeOfFilesForDownload
    {
        CROSSPROMO_JSON,
        CROSSPROMO_AB,
        /// <summary>
        /// BannerAndInterstital uses ADS_JSON when it asks AssetsController for the ads file.
        /// </summary>
        ADS_JSON,
        SCENE
    }
}
