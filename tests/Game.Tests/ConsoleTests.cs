/*
 * Exercises the debug console and the cheat panel through the immediate-mode GUI, using the
 * GameRun helpers. OpenConsole presses the back-quote key, Command types text and clicks Process,
 * and OpenCheats runs "cheats" inside a run. Each test reads the screen description as text and
 * checks both the game state a command changed and the labels the GUI drew. Spawn and UntilGone
 * tie a panel click to the one entity it created and to the values that changed in the frame that
 * entity disappeared.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The debug console (J19) and the cheat panel it opens in a run (J20), driven through the immediate-mode GUI.
/// </summary>
public class ConsoleTests : GameRun
{
    [Fact]
    public void J19_ConsoleRunsTypedCommands()
    {
        // Boot dismisses the story and the gift by default, so the menu is in front when the
        // console opens.
        Boot();
        // The console is hidden after boot, so the later Contains check shows that the back-quote
        // key is what opened it.
        Assert.DoesNotContain("window: Console", Screen());
        OpenConsole();
        Assert.Contains("window: Console", Screen());

        // accel takes 1 or 0 and sets the static InputManager flag; Boot resets that flag to
        // false, so each test starts with it off.
        Command("accel 1");
        Assert.True(InputManager._enableAccelerometer);
        Assert.Contains("label: Accelerometer enabled", Screen());
        Command("accel 0");
        Assert.False(InputManager._enableAccelerometer);

        // A fresh save folder starts at zero coins, so adding 250 gives a total of 250 in both the
        // console label and the TxtTotalCoins text.
        Command("addcoins 250");
        Assert.Equal(250, InventoryManager.pInstance.GetNumCoins());
        Assert.Contains("label: 250 coins added. Total : 250", Screen());
        Assert.Contains("TxtTotalCoins: \"250\"", Screen());

        // A non-numeric argument leaves the gem count at zero and prints no success label.
        Command("addgems x");
        Assert.Equal(0, InventoryManager.pInstance.GetNumGems());
        Assert.DoesNotContain("gems added", Screen());

        // Outside a run, "cheats" answers with a label instead of opening the panel, and an
        // unknown command such as "fly" answers Invalid.
        Command("cheats");
        Assert.Contains("label: This code works only in the gameplay scene.", Screen());
        Command("fly 1");
        Assert.Contains("label: Invalid", Screen());

        // "log 1" swaps the console window for the log window.
        Command("log 1");
        Assert.Contains("window: Log", Screen());
        Assert.DoesNotContain("window: Console", Screen());
        // The log window shows what the game logs (the sign-in, signed out as a new start is), until Clear.
        GooglePlayGames.PlayGames.Reset();
        Tap("BtnAchievements");
        Assert.Contains("label: AvDebug : Game services sign-in: True", Screen());
        // Click lets two frames pass, so the emptied log is already drawn when the screen is read.
        Click("Clear");
        Assert.DoesNotContain("sign-in", Screen());
        // mLog collects every engine log line since Boot, so a logged exception fails the test
        // even when the screen looks right.
        Assert.DoesNotContain(mLog, l => l.StartsWith("[Exception]"));
    }

    [Fact]
    public void J20_CheatPanelSpawnsCoinsAndGodModeStopsDamage()
    {
        // StartRun boots, equips suit 201 and plays until the level reports it is playing.
        StartRun();
        OpenCheats();
        Assert.Contains("button: Spawn Coins", Screen());
        Assert.DoesNotContain("window: Console", Screen());

        // The coin field takes the typed text, and the frame lets the GUI take it in before the
        // Spawn Coins click reads it.
        Engine.TypeText("300");
        Engine.Frame();
        // Spawn compares the spawn parent's children before and after the click, so exactly one
        // new chest must appear.
        CoinChest chest = Spawn<CoinChest>("Spawn Coins");
        Assert.Equal(300, chest._coinValue);
        // The suit holds still on the chest's lane: the frame the chest goes, its 300 coins arrive.
        Assert.Equal(300, UntilGone(chest, () => InventoryManager.pInstance.GetNumCoins())[0]);

        // An asteroid from the panel hurts; with God Mode on the next one does not.
        Assert.True(UntilGone(Spawn<Obstacle>("Spawn Entity"), () => ThePlayer.pCurrentHealth)[0] < 0);
        // The toggle's caption shows its current state, so the click targets the Off caption;
        // afterwards the screen lists it as On and checked.
        Click("God Mode : Off");
        Assert.Contains("toggle: God Mode : On [on]", Screen());
        // UntilGone gives the change in the frame the asteroid left; a health delta of zero or
        // more means no damage landed.
        Assert.True(UntilGone(Spawn<Obstacle>("Spawn Entity"), () => ThePlayer.pCurrentHealth)[0] >= 0);
        Assert.DoesNotContain(mLog, l => l.StartsWith("[Exception]"));
    }

    [Fact]
    public void Console_CommandsAreCaseBlindAndCheckTheirArguments()
    {
        Boot();
        OpenConsole();
        // An upper-case command still matches addcoins.
        Command("ADDCOINS 5");
        Assert.Equal(5, InventoryManager.pInstance.GetNumCoins());
        // A command without its argument prints its usage label and changes nothing.
        Command("addcoins");
        Assert.Contains("label: Incorrect format, use \"addcoins <value>\"", Screen());
        Command("accel");
        Assert.Contains("label: Incorrect format, use \"accel 1\" or \"accel 0\"", Screen());
        Assert.False(InputManager._enableAccelerometer);
        // A blank command is echoed after "Processing :" and answered Invalid; the coin total
        // stays at the 5 from the first command.
        Command("   ");
        Assert.Contains("label: Processing :    \n  label: Invalid", Screen());
        Assert.Equal(5, InventoryManager.pInstance.GetNumCoins());
    }

    [Fact]
    public void Console_OpensOnlyInDebugBuilds()
    {
        Boot();
        // With IsDebugBuild cleared after Boot, neither the back-quote key nor a shake opens the
        // console.
        Engine.IsDebugBuild = false;
        OpenConsole();
        // An x acceleration of 7 for one frame is the same shake that opens the console in the
        // shake test.
        Engine.Acceleration = new Vector3(7, 0, 0);
        Engine.Frame();
        Assert.DoesNotContain("window: Console", Screen());
    }

    [Fact]
    public void Console_ShakeShowsTheConsoleAlone()
    {
        StartRun();
        OpenConsole();
        Command("log 1");
        // OpenCheats reopens the console first, so the log window and the cheat panel are both up
        // before the shake.
        OpenCheats();
        Assert.Contains("window: Log", Screen());
        Assert.Contains("button: Spawn Coins", Screen());

        // The shake is one frame of strong acceleration followed by a still frame; afterwards only
        // the console window is left.
        Engine.Acceleration = new Vector3(7, 0, 0);
        Engine.Frame();
        Engine.Acceleration = Vector3.zero;
        Engine.Frame();
        Assert.Contains("window: Console", Screen());
        Assert.DoesNotContain("window: Log", Screen());
        Assert.DoesNotContain("button: Spawn Coins", Screen());
    }

    [Fact]
    public void Cheats_ThreeFourFingerTapsWithinTwoSecondsOpenThePanel()
    {
        StartRun();
        // A tap is four touches held for one frame.
        void FourFingerTap() { Engine.Touch(4); Engine.Frame(); }
        FourFingerTap();
        FourFingerTap();
        // The third tap comes after the two-second window: it starts a new one.
        Engine.Seconds(2.1f);
        FourFingerTap();
        // Only one tap has fallen in the new window so far, so the panel stays closed; the fifth
        // tap is the third inside that window and opens it.
        Assert.DoesNotContain("button: Spawn Coins", Screen());
        FourFingerTap();
        FourFingerTap();
        Assert.Contains("button: Spawn Coins", Screen());
    }

    [Fact]
    public void Cheats_DropdownChoiceIsTheModifierThatSpawns()
    {
        StartRun();
        OpenCheats();
        // Clicking the current choice, Magnet by default, opens the list, which is drawn with the
        // selected item in brackets.
        Click("Magnet");
        Assert.Contains("choice: [Magnet] | Freeze | GameSpeed", Screen());
        // Picking Freeze closes the list, and the button's caption becomes the choice.
        Click("Freeze");
        Assert.DoesNotContain("choice: ", Screen());
        Assert.Contains("button: Freeze", Screen());

        // UntilGone with no values just flies until the box is gone; the extra frame lets the HUD
        // draw the "Frozen" text.
        UntilGone(Spawn<MysteryBox>("Spawn Modifier"));
        Engine.Frame();
        Assert.True(ModifierController.pInstance.HasActiveModifier(ModifierType.FREEZE));
        Assert.Contains("\"Frozen\"", Screen());
    }

    [Fact]
    public void Cheats_SpeedStepsByHalfAndStopsAtZero()
    {
        StartRun();
        OpenCheats();
        LevelManager level = GameManager.pInstance.pLevelManager;
        float speed = level.pCurrentGameSpeed;
        Click("Increase Speed");
        // Each click moves the speed by 0.5, checked to within 0.02.
        Assert.Equal(speed + 0.5f, level.pCurrentGameSpeed, 0.02f);
        // Six steps down remove 3.0; the speed stops at zero instead of going negative, and the
        // HUD shows it with one decimal.
        for (int i = 0; i < 6; i++)
            Click("Decrease Speed");
        Assert.Equal(0.0f, level.pCurrentGameSpeed, 0.02f);
        Assert.Contains("TxtDebugSpeed: \"Speed : 0.0\"", Screen());
    }

    [Fact]
    public void Cheats_CoinFieldKeepsSixDigitsOnly()
    {
        StartRun();
        OpenCheats();
        // Characters that are not digits are dropped, so "3a0 coins" keeps 30; the two frames let
        // the field take the text and then redraw it.
        Engine.TypeText("3a0 coins");
        Engine.Frame();
        Engine.Frame();
        Assert.Contains("field: \"30\"", Screen());
        Assert.Equal(30, Spawn<CoinChest>("Spawn Coins")._coinValue);

        // Eight digits are cut to the first six.
        Engine.TypeText("12345678");
        Engine.Frame();
        Engine.Frame();
        Assert.Contains("field: \"123456\"", Screen());
    }
}
