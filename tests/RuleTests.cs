/*
 * Checks the rules that the play-throughs depend on by playing short scripts in single scenes.
 * These cover keypads that reset on a wrong order, a register that waits for its batteries, the
 * battery swap, choosing and using items, back presses through the up-screen history and the
 * keyboards' fail paths. Taps builds the keypad input that the tests share. The last test runs
 * ScenePlayer.Main itself with Console input and output swapped and a local HttpListener at the
 * server address, to check that the run ends only after the clear request is answered.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and error paths that the play-throughs rest on: keypad resets, the battery swap, the
/// item box, the up-screen history, the keyboards' fail paths and the stage clear's request.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Turns keys into one tap line each, each followed by half a second; Taps("InputSt01", 1, 3)
    /// gives "InputSt01.OnBtn 1\nwait 0.5\nInputSt01.OnBtn 3\nwait 0.5\n".
    /// </summary>
    static string Taps(string keypad, params int[] keys)
    {
        string taps = string.Empty;
        foreach (int key in keys)
        {
            taps += keypad + ".OnBtn " + key + "\nwait 0.5\n";
        }
        return taps;
    }

    [Fact]
    public void DrawerKeypadResetsOnAWrongOrder()
    {
        // 1, 3, 0, 2 is refused with the 共通セリフ 4 text. After a one-second pause, 1, 3, 2, 0 opens
        // the drawer with the lock sound.
        new Play("Stage01", "Manager01.OnDresserDrawer\n" + Taps("InputSt01", 1, 3, 0, 2) + "wait 1\n" + Taps("InputSt01", 1, 3, 2, 0) + "wait 2")
            .Shows("ui.text = \"共通セリフ 4\"", "sound lock_open_01", "st01up.drawer on");
    }

    [Fact]
    public void RegisterKeypadWaitsForTheBatteriesAndResetsOnAWrongCode()
    {
        // The code 7, 4, 6 is first sent before any battery is placed. It opens the register only
        // after the battery step, and 7, 4, 5 in between is refused.
        new Play("Stage03", "wait 2\nManager03.OnRegiBtn\n" + Taps("InputSt03", 7, 4, 6) + "InputSt03.OnOkBtn\nwait 1\n"
            + "Manager03.OnItemBattery\nManager03.OnItemBtn 0\nManager03.OnRegiBattery 0\nwait 2\n"
            + "InputSt03.OnOkBtn\nwait 1.5\n" + Taps("InputSt03", 7, 4, 5) + "InputSt03.OnOkBtn\nwait 1.5\n"
            + Taps("InputSt03", 7, 4, 6) + "InputSt03.OnOkBtn\nwait 2")
            .Shows("ui.text = \"ステージ03セリフ 17\"", "st03up.regilight on", "ui.text = \"共通セリフ 4\"", "ui.text = \"\"",
                "ui.text = \"共通セリフ 4\"", "st03up.regiopen on");
    }

    [Fact]
    public void Stage06KeypadResetsOnAWrongSequence()
    {
        // 0, 2, 1, 2, 1, 0 is refused, then the right 0, 2, 1, 2, 0, 1 turns on the action tool
        // and fires okevent.
        new Play("Stage06", Taps("InputSt06", 0, 2, 1, 2, 1, 0) + "wait 1\n" + Taps("InputSt06", 0, 2, 1, 2, 0, 1))
            .Shows("ui.text = \"共通セリフ 4\"", "ui.tool.action.obj on", "event InputSt06.okevent");
    }

    [Fact]
    public void BatterySwapHandsBackTheOldBatteryAndOnlyBlackWithRedSolves()
    {
        // Slot 1 (blue) placed in battery 0 leaves red and green and hands back white. Slot 0
        // (red) placed in battery 1 leaves green and white and hands back black. Slot 2 (black)
        // placed in battery 0 then pairs black with red, and the light comes on.
        Play play = new Play("Stage03", "wait 2\nManager03.OnItemBattery\nManager03.OnItemBtn 1\nManager03.OnRegiBattery 0\n"
            + "Manager03.OnItemBtn 0\nManager03.OnRegiBattery 1\nManager03.OnItemBtn 2\nManager03.OnRegiBattery 0\nwait 2")
            .Shows("[items: 0 small_item_battery_red, 1 small_item_battery_green, 2 small_item_battery_white | up: Up_Get_item_battery | screen: 0]",
                "[items: 0 small_item_battery_green, 1 small_item_battery_white, 2 small_item_battery_black | up: Up_Get_item_battery | screen: 0]",
                "st03up.regilight on");
        // After the solving swap, no battery is left in the item box.
        Assert.Empty(play.Player.Script<Manager03>().item.item_state);
    }

    [Fact]
    public void ItemBoxSelectsOneItemAndUsesOnlyHeldOnes()
    {
        // The _u suffix marks the chosen item; it moves from slot 0 to slot 1 with the second
        // OnItemBtn.
        Play play = new Play("Stage03", "wait 2\nManager03.OnItemBattery\nManager03.OnItemBtn 0\nManager03.OnItemBtn 1")
            .Shows("[items: 0 small_item_battery_red_u, 1 small_item_battery_blue, 2 small_item_battery_green | up: Up_Get_item_battery | screen: 0]",
                "[items: 0 small_item_battery_red, 1 small_item_battery_blue_u, 2 small_item_battery_green | up: Up_Get_item_battery | screen: 0]");
        // Using an item that is not held leaves the box as it is, while using the held red battery
        // removes it.
        play.Do("Manager03.OnItemBtn 1\nManager03.ItemUse small_item_key_02\nManager03.ItemUse small_item_battery_red");
        Assert.Equal(new List<string> { "small_item_battery_blue", "small_item_battery_green" }, play.Player.Script<Manager03>().item.item_state);
    }

    [Fact]
    public void BackReturnsThroughTheUpScreensShownWithHistory()
    {
        // Each back press returns to the previous up-screen, from the key to FLoorLeaf to
        // Stairs_Ivy, and the last press to none.
        new Play("Stage02", "wait 2\nManager02.BackBtnAction\nManager02.OnScr02Leaf\nManager02.OnUpLeaf\nManager02.OnItemKey\n"
            + "Manager02.BackBtnAction\nManager02.BackBtnAction\nManager02.BackBtnAction")
            .Shows("[items: 0 small_item_key | up: small_item_key | screen: 0]", "[items: 0 small_item_key | up: Up_Scr02_FLoorLeaf | screen: 0]",
                "[items: 0 small_item_key | up: Up_Scr02_Stairs_Ivy | screen: 0]", "[items: 0 small_item_key | up: - | screen: 0]");
    }

    [Fact]
    public void KeyboardsFailPaths()
    {
        // After a failed check, setting answer_text to the typed abd and checking again still
        // gives faild and never clear.
        new Play("Stage06", "set Gimmic_Keyboard.answer_text abc\nGimmic_Keyboard.TextInput abd\nGimmic_Keyboard.TextCheck\n"
            + "set Gimmic_Keyboard.answer_text abd\nGimmic_Keyboard.TextCheck")
            .Shows("event Gimmic_Keyboard.faild", "event Gimmic_Keyboard.faild")
            .Lacks("event Gimmic_Keyboard.clear");
        // A wrong code hides keyinput and resets input_label to init_text. Yet once answer_textA
        // is 1111, a second TextCheck succeeds.
        new Play("Stage07", "set Gimmic_Keyboard_St07.init_text もう一度\nManager07.OnUpItemMathBoxInput\nGimmic_Keyboard_St07.TextInput 1111\n"
            + "Gimmic_Keyboard_St07.TextCheck\nset Gimmic_Keyboard_St07.answer_textA 1111\nGimmic_Keyboard_St07.TextCheck")
            .Shows("keyinput on", "ui.text = \"共通セリフ 4\"", "keyinput off", "input_label = \"もう一度\"", "st07up.inputtext on");
    }

    [Fact]
    public void PipedPlayEndsOnlyWhenTheClearRequestIsAnswered()
    {
        // Waits for requests still under way from earlier plays, since WWW keeps them all in one
        // static list.
        WWW.Finish();
        HttpListener server = new HttpListener();
        server.Prefixes.Add(ServerExamination.BaseURL);
        server.Start();
        string received = null;
        // Answers the first request after 300 ms and records its path just before closing. If Main
        // returned before the answer, received would still be null at the assert.
        server.GetContextAsync().ContinueWith(request =>
        {
            Thread.Sleep(300);
            received = request.Result.Request.Url.PathAndQuery;
            request.Result.Response.Close();
        });
        // Main reads its script from Console.In, so the real streams are kept here to be restored
        // in finally.
        TextReader input = Console.In;
        TextWriter output = Console.Out;
        // The Stage01 const plus its last back press, which reaches the clear.
        Console.SetIn(new StringReader(PlayThroughTests.Stage01ToItsEndingText + "\nManager01.BackBtnAction"));
        // The printed lines are discarded, since only the request is checked.
        Console.SetOut(TextWriter.Null);
        try
        {
            ScenePlayer.Main(new[] { "Stage01" });
        }
        finally
        {
            Console.SetIn(input);
            Console.SetOut(output);
            // Stops the listener even when Main throws.
            server.Stop();
        }
        // The clear request carries Stage01, with nothing after unique_id=.
        Assert.Equal("/clear.php?stage=Stage01&unique_id=", received);
    }
}
