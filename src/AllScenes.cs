/// <summary>
/// Lists the game's scenes with fixed integer values 0 to 19: preloader, menu, loader, intro,
/// prologue, the act chapters, a multiplayer test scene, both outros and the credits.
/// </summary>
public enum AllScenes : int
{
    Level_01_Preloader = 0,
    Level_02_MainMenu = 1,
    Level_03_SceneLoader = 2,
    Intro = 3,
    Level_04_Prologue = 4,
    Level_05_Act1_chapter_1 = 5,
    Level_06_Act1_chapter_2 = 6,
    Level_07_Act1_chapter_3 = 7,
    Level_08_Act2_chapter_1 = 8,
    Level_09_Act2_chapter_2 = 9,
    Level_10_Act2_chapter_3 = 10,
    Level_11_Act3_chapter_1 = 11,
    Level_12_Act3_chapter_2 = 12,
    Level_12_Act3_chapter_3 = 13,
    TestScene_Multiplayer = 14,
    act2 = 15,
    act3 = 16,
    Outr_stayed = 17,
    Outr_wake_up = 18,
    End_Credits = 19
}
