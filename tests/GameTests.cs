// One test for each part of play, then the rules that play rests on. Each goes through the
// scripts as the player joins them: it loads a scene and taps handlers by name, then reads what a
// person would see and what PlayerPrefs holds.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts share static state (startMode, PlayerPrefs, the player's scene): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // Every item and jewel taken, the driver and jewels B to E from their items.
    static readonly string[] TakeEverything =
    {
        "PushButtonToolBox", "PushItemSelect 1", "PushButtonBottle", "PushItemSelect 6",
        "PushButtonDispenser", "PushItemSelect 4", "PushButtonCompact", "PushItemSelect 8",
        "PushButtonBag", "PushItemSelect 10", "PushButtonBook", "PushButtonJewelA", "PushButtonJewelF",
        "PushButtonWall 28",
    };
    // Each jewel's icon position and its slot on wall 28, F last.
    static readonly int[,] JewelSlots = { { 3, 1 }, { 5, 3 }, { 7, 2 }, { 9, 4 }, { 11, 5 }, { 13, 0 } };

    /// <summary>
    /// Collects everything written to Console during a test: the player's scene headers and change
    /// lines and the ad stub's lines, which several tests search.
    /// </summary>
    StringWriter screen = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test and each one
    /// starts with no saved game and an empty capture.
    /// </summary>
    public GameTests()
    {
        File.Delete("PlayerPrefs.txt");
        Console.SetOut(screen);
    }

    /// <summary>
    /// Valid only while the current scene's script is a GameManager; in any other scene the cast
    /// throws.
    /// </summary>
    GameManager Game => (GameManager)Player.Script;

    // Starts from the title and taps each line in turn.
    void Play(params string[] taps)
    {
        // Loading the title first means each Play starts fresh, whatever scene an earlier Play
        // left behind.
        Player.Load("TitleScene");
        Tap(taps);
    }

    void Tap(params string[] taps)
    {
        // Player.Tap loads any requested scene before returning, so each later tap goes to the
        // scene the earlier one opened.
        foreach (string tap in taps) Player.Tap(tap);
    }

    void FitJewels(int count)
    {
        // Selects a jewel by icon position, then fills its slot. For count 2 this taps
        // "PushItemSelect 3", "PushFill 1", "PushItemSelect 5", "PushFill 3".
        for (int i = 0; i < count; i++) Tap("PushItemSelect " + JewelSlots[i, 0], "PushFill " + JewelSlots[i, 1]);
    }

    /// <summary>
    /// GetComponent adds an empty Image when none exists, so an object whose sprite was never set
    /// reads null instead of throwing.
    /// </summary>
    static string Sprite(GameObject obj) => obj.GetComponent<Image>().sprite?.name;

    // The message as shown, or null while it is closed.
    string Message => Game.buttonMessage.activeSelf ? Game.textMessage.GetComponent<Text>().text : null;

    /// <summary>
    /// The tests tell which wall is in view from this x alone: 0 on wall one, and other values such
    /// as -8000 or -14000 elsewhere.
    /// </summary>
    float PanelX => Game.panelWalls.transform.localPosition.x;

    [Fact]
    public void TitleShowsTopAndBottomBanners()
    {
        // Start on the title scene calls the ad stub, which prints one line for each banner it
        // shows.
        Player.Load("TitleScene");
        Assert.Contains("shown: Banner YOUR_BANNER_SPOT_ID at Top", screen.ToString());
        Assert.Contains("shown: SmartPhoneBanner YOUR_UNDERBANNER_SPOT_ID at Bottom", screen.ToString());
    }

    [Fact]
    public void NewGameHidesBottomBannerAndStartsClearAtWallOne()
    {
        // Takes the toolbox and saves, so the next new game has a saved file that it must ignore.
        Play("PushStartButton 1", "PushButtonToolBox", "SavePrefs");
        Play("PushStartButton 1");
        Assert.Contains("hidden: YOUR_UNDERBANNER_SPOT_ID", screen.ToString());
        Assert.Equal(0, PanelX);
        Assert.False(Game.imageToolBox.activeSelf);
        Assert.True(Game.buttonLeft.activeSelf && Game.buttonRight.activeSelf && !Game.buttonBack.activeSelf);
        // Opening wall 2 swaps the left and right turn buttons for the back button.
        Tap("PushButtonWall 2");
        Assert.True(!Game.buttonLeft.activeSelf && !Game.buttonRight.activeSelf && Game.buttonBack.activeSelf);
    }

    [Fact]
    public void ContinueInALaterRunBringsBackItemsAndFittedJewels()
    {
        // A separate working directory gives the child processes their own PlayerPrefs.txt, shared
        // by both runs and apart from the test's.
        string directory = Directory.CreateTempSubdirectory().FullName;
        Run(directory, "PushStartButton 1", "PushButtonToolBox", "PushButtonJewelA", "PushButtonWall 28",
            "PushItemSelect 3", "PushFill 1", "DisplaySettings", "DisplaySaveConfirm", "SavePrefs");
        // The second run continues the save made by the first, then opens wall 28 to show the
        // fitted jewel.
        string[] lines = Run(directory, "PushStartButton 2", "PushButtonWall 28").Split('\n');
        // The first hidden line after the GameScene header comes from the changes printed by Awake
        // and Start, i.e. what the loaded save hid.
        string hiddenOnLoad = lines.SkipWhile(line => line != "== GameScene ==").First(line => line.StartsWith("  hidden:"));
        Assert.DoesNotContain("imageToolBox", hiddenOnLoad);
        Assert.Contains("buttonToolBox", hiddenOnLoad);
        // Printed by the tap on wall 28: slot 1 shows jewel A fitted.
        Assert.Contains("  sprite imgJewelA_Fit: imageSlot[1]", lines);
        Directory.Delete(directory, true);
    }

    // Starts the player as the README does, with the taps on its input.
    static string Run(string directory, params string[] taps)
    {
        // Walks up from the test binaries to the folder that holds the project file.
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "Game.csproj"))) root = Path.GetDirectoryName(root);
        ProcessStartInfo start = new ProcessStartInfo("dotnet", new[] { "run", "--project", root })
        {
            // The player's PlayerPrefs.txt is read and written relative to this directory.
            WorkingDirectory = directory,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            StandardOutputEncoding = System.Text.Encoding.UTF8,
        };
        using Process player = Process.Start(start);
        // All taps are written at once. Because input is redirected, the player echoes each one as
        // "> tap".
        player.StandardInput.Write(string.Join("\n", taps) + "\n");
        // Closing input makes Console.ReadLine return null, which ends the player's loop and lets
        // the process exit.
        player.StandardInput.Close();
        // Reading the output to its end before waiting keeps a full output pipe from blocking the
        // child.
        string output = player.StandardOutput.ReadToEnd();
        player.WaitForExit();
        return output;
    }

    [Fact]
    public void LookAroundTurnsAmongMainWallsAndMovesCloseClearButtons()
    {
        Play("PushStartButton 1");
        // Four right turns pass through three other walls and come back to 0, so the main walls
        // form a ring.
        float[] turns = Enumerable.Range(0, 4).Select(i => { Tap("PushButtonRight"); return PanelX; }).ToArray();
        Assert.Equal(new float[] { -8000, -11000, -22000, 0 }, turns);
        Tap("PushButtonLeft");
        Assert.Equal(-22000, PanelX);
        Tap("PushButtonWall 16", "PushButtonBook", "PushItemSelect 12");
        Assert.True(Game.buttonMessage.activeSelf && Game.buttonPicture.activeSelf);
        // The first Back closes the message and picture that the book opened and also moves to
        // -14000; a second Back moves on to -11000.
        Tap("PushButtonBack");
        Assert.Equal(-14000, PanelX);
        Assert.False(Game.buttonMessage.activeSelf || Game.buttonPicture.activeSelf);
        Tap("PushButtonBack");
        Assert.Equal(-11000, PanelX);
    }

    [Fact]
    public void EachItemShowsItsIconAndMessageOnce()
    {
        Play("PushStartButton 1", "PushButtonWall 16", "PushTap16_2");
        Assert.True(Game.buttonToolBox.activeSelf);
        Assert.Equal("back16_2", Sprite(Game.imageWall16));
        Tap("PushButtonWall 17", "PushTap17_2");
        Assert.True(Game.buttonBook.activeSelf);
        Tap("PushButtonWall 20", "PushTap20_2");
        Assert.Equal("back20_3", Sprite(Game.imageWall20));
        // Each entry pairs a tap with the icon it should reveal and the message it should open.
        var items = new (string tap, GameObject icon, string message)[]
        {
            ("PushButtonToolBox", Game.imageToolBox, "ツールボックスを手に入れた"),
            ("PushButtonBook", Game.imageBook, "本を手に入れた"),
            ("PushUseDispenser", Game.imageJewelA, "ジュエルＡを手に入れた"),
            ("PushButtonJewelF", Game.imageJewelF, "ジュエルＦを手に入れた"),
            ("PushButtonDispenser", Game.imageDispenser, "化粧ディスペンサーを手に入れた"),
            ("PushButtonBottle", Game.imageBottle, "化粧品ボトルを手に入れた"),
            ("PushButtonCompact", Game.imageCompact, "化粧品コンパクトを手に入れた"),
            ("PushButtonBag", Game.imageBag, "ショッピングバッグを手に入れた"),
        };
        foreach (var item in items)
        {
            Tap(item.tap);
            Assert.True(item.icon.activeSelf, item.tap);
            Assert.Equal(item.message, Message);
            // Tapping the same item again after closing the message must not open it a second
            // time.
            Tap("PushButtonMessage", item.tap);
            Assert.Null(Message);
        }
    }

    [Fact]
    public void UsingItemsGivesDriverJewelsAndPictures()
    {
        Play("PushStartButton 1", "PushButtonToolBox", "PushItemSelect 1");
        Assert.True(Game.imageDriver.activeSelf);
        // Item positions are 1-based: selecting position 1 highlights buttonIcon[0].
        Assert.Equal("imgItemFrameSelect", Sprite(Game.buttonIcon[0]));
        Tap("PushButtonBottle", "PushItemSelect 6");
        // Selecting another item moves the highlight, leaving one frame selected.
        Assert.Equal("imgItemFrame", Sprite(Game.buttonIcon[0]));
        Assert.Equal("imgItemFrameSelect", Sprite(Game.buttonIcon[5]));
        Assert.True(Game.imageJewelC.activeSelf);
        Tap("PushButtonDispenser", "PushItemSelect 4");
        Assert.True(Game.imageJewelB.activeSelf);
        Tap("PushButtonCompact", "PushItemSelect 8");
        Assert.True(Game.imageJewelD.activeSelf && Game.buttonPicture.activeSelf);
        Assert.Equal("imgCompact2", Sprite(Game.imagePicture));
        Tap("PushButtonBag", "PushItemSelect 10");
        Assert.True(Game.imageJewelE.activeSelf);
        Tap("PushButtonBook", "PushButtonPicture", "PushItemSelect 12");
        Assert.Equal("imgBookPicture", Sprite(Game.imagePicture));
        Assert.Equal("本を開いてみた", Message);
    }

    [Fact]
    public void JewelsFitTheirOwnSlotsAndStayFittedOnReturn()
    {
        Play("PushStartButton 1");
        Tap(TakeEverything);
        // A jewel tapped twice is deselected and fits nowhere.
        Tap("PushItemSelect 3", "PushItemSelect 3", "PushFill 1");
        Assert.Equal("imgJewelNone_FIT", Sprite(Game.imageSlot[1]));
        FitJewels(6);
        // Leaving and reopening wall 28 checks that fitted sprites are restored, not just drawn
        // once.
        Tap("PushButtonBack", "PushButtonWall 28");
        string[] fitted = { "imgJewelF_Fit", "imgJewelA_Fit", "imgJewelC_Fit", "imgJewelB_Fit", "imgJewelD_Fit", "imgJewelE_Fit" };
        Assert.Equal(fitted, Game.imageSlot.Select(Sprite));
        // A fitted jewel's icon leaves the item bar.
        Assert.False(Game.imageJewelA.activeSelf || Game.imageJewelF.activeSelf);
    }

    [Fact]
    public void DoorOpensWithAllSixJewelsThenLeadsToClear()
    {
        Play("PushStartButton 1");
        Tap(TakeEverything);
        FitJewels(6);
        // With all six fitted, the first tap on the door opens it and the second loads ClearScene.
        Tap("PushButtonWall 26", "PushTap26_2");
        Assert.Equal("back26_2", Sprite(Game.imageWall26));
        Tap("PushTap26_2");
        Assert.IsType<ClearManager>(Player.Script);
    }

    [Fact]
    public void ClearShowsInterstitialOnAboutThirtyPercentThenReturnsToTitle()
    {
        // Each load rolls for the interstitial once. At 30% of 1000 the mean is 300 and the
        // standard deviation about 14.5, so 230 to 370 is roughly 4.8 deviations on either side.
        for (int i = 0; i < 1000; i++) Player.Load("ClearScene");
        int shown = screen.ToString().Split('\n').Count(line => line == "[ad] interstitial YOUR_INTERSTITIAL_SPOT_ID shown, reporting to ClearManager");
        Assert.InRange(shown, 230, 370);
        // Tapped directly because Play would reload the title first.
        Player.Tap("PushTitleButton");
        Assert.IsType<TitleManager>(Player.Script);
    }

    [Fact]
    public void SettingsAndSaveStoreEveryFlag()
    {
        Play("PushStartButton 1", "DisplaySettings");
        Assert.True(Game.canvasSettings.enabled);
        Tap("CloseSettings");
        Assert.False(Game.canvasSettings.enabled);
        // Opening the save confirmation from settings closes the settings canvas.
        Tap("DisplaySettings", "DisplaySaveConfirm");
        Assert.True(!Game.canvasSettings.enabled && Game.canvasSaveConfirm.enabled);
        Tap("CloseSaveConfirm");
        Assert.False(Game.canvasSaveConfirm.enabled);
        Tap("PushButtonToolBox", "PushButtonJewelA", "PushButtonWall 28", "PushItemSelect 3", "PushFill 1", "DisplaySaveConfirm", "SavePrefs");
        Assert.False(Game.canvasSaveConfirm.enabled);
        Assert.Equal("保存しました", Message);
        Assert.Equal(1, PlayerPrefs.GetInt("doesToolBoxHave", -1));
        Assert.Equal(1, PlayerPrefs.GetInt("doesJewelA_Fit", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("doesJewelA_Have", -1));
        // One key=value line for each stored key, so 19 lines means 19 keys were written.
        Assert.Equal(19, File.ReadAllLines("PlayerPrefs.txt").Length);
    }

    [Fact]
    public void MessageAndPictureButtonsCloseBoth()
    {
        // Selecting the book opens both message and picture; closing either one closes both.
        Play("PushStartButton 1", "PushButtonBook", "PushItemSelect 12", "PushButtonMessage");
        Assert.False(Game.buttonMessage.activeSelf || Game.buttonPicture.activeSelf);
        Tap("PushItemSelect 12");
        Assert.True(Game.buttonMessage.activeSelf && Game.buttonPicture.activeSelf);
        Tap("PushButtonPicture");
        Assert.False(Game.buttonMessage.activeSelf || Game.buttonPicture.activeSelf);
    }

    // The rules that play rests on.

    [Fact]
    public void WrongJewelChangesNothingAndFittedJewelCantBeTakenAgain()
    {
        Play("PushStartButton 1");
        Tap(TakeEverything);
        // Jewel A tried in slot 3 and jewel B in slot 1: neither is its own slot, so every slot
        // stays empty.
        Tap("PushItemSelect 3", "PushFill 3", "PushItemSelect 5", "PushFill 1");
        Assert.All(Game.imageSlot, slot => Assert.Equal("imgJewelNone_FIT", Sprite(slot)));
        Assert.True(Game.imageJewelA.activeSelf);
        // B is still selected, so "PushFill 3" fits it; A is then fitted too. Tapping A's pickup
        // and selecting position 4 afterwards brings back neither icon.
        Tap("PushFill 3", "PushItemSelect 3", "PushFill 1", "PushButtonJewelA", "PushItemSelect 4");
        Assert.False(Game.imageJewelA.activeSelf || Game.imageJewelB.activeSelf);
    }

    [Fact]
    public void BottleWithoutDriverGivesOnlyTheHint()
    {
        // Without the driver the bottle gives only a hint and no jewel.
        Play("PushStartButton 1", "PushButtonBottle", "PushItemSelect 6");
        Assert.Equal("ドライバーがない", Message);
        Assert.False(Game.imageJewelC.activeSelf);
    }

    [Fact]
    public void OutOfRangeWallAndItemPositionAreIgnored()
    {
        // None of these numbers opens a wall, so Back acts from wall one and reaches -22000, as a
        // left turn from wall one does.
        Play("PushStartButton 1", "PushButtonWall 5", "PushButtonWall 30", "PushButtonWall 0");
        Tap("PushButtonBack");
        Assert.Equal(-22000, PanelX);
        // Positions 0 and 15 fall outside the bar and highlight no frame.
        Tap("PushItemSelect 0", "PushItemSelect 15");
        Assert.All(Game.buttonIcon, icon => Assert.Equal("imgItemFrame", Sprite(icon)));
    }

    [Fact]
    public void DoorStaysShutWithFiveJewels()
    {
        Play("PushStartButton 1");
        Tap(TakeEverything);
        FitJewels(5);
        // With five jewels the second door tap shows a message instead of loading ClearScene.
        Tap("PushButtonWall 26", "PushTap26_2", "PushTap26_2");
        Assert.Equal("back26_1", Sprite(Game.imageWall26));
        Assert.Equal("正しくジュエルがはめ込まれていない", Message);
        Assert.IsType<GameManager>(Player.Script);
    }

    [Fact]
    public void ContinueWithNoSavePlaysAsNewGame()
    {
        // The constructor deleted the save, so continuing must start as a new game on wall one.
        Play("PushStartButton 2");
        Assert.False(Game.imageToolBox.activeSelf || Game.imageJewelA.activeSelf);
        Assert.True(Game.buttonToolBox.activeSelf);
        Assert.Equal(0, PanelX);
    }
}
