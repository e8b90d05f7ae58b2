using UnityEngine;
using Xunit;

/// <summary>
/// Each scene played from its start to its result, as a player types it.
/// </summary>
public class PlayThroughTests
{
    /// <summary>
    /// Builds the request line that a stage clear prints through WWW, with nothing after
    /// unique_id=; Cleared("Stage02") gives "GET " + BaseURL +
    /// "clear.php?stage=Stage02&amp;unique_id=".
    /// </summary>
    static string Cleared(string stage) => "GET " + ServerExamination.BaseURL + "clear.php?stage=" + stage + "&unique_id=";

    [Fact]
    public void Stage00ShowsTheMoveToolAndGivesTheDuck()
    {
        // After two seconds GetDummy is called. The bracketed line gives each held item as slot
        // index and name, then the up-screen shown and the screen index; other tests print '-'
        // where there is none.
        new Play("Stage00", "wait 2\nManager00.GetDummy")
            .Shows("ui.tool.move.obj on", "[items: 0 duck | up: duck | screen: 0]");
    }

    /// <summary>
    /// Stage01 up to the back press that moves to Screen_05 and shows its ending text.
    /// </summary>
    internal const string Stage01ToItsEndingText = @"wait 2
Manager01.BackBtnAction
Manager01.OnUpBottleGreen
Manager01.BackBtnAction
Manager01.OnDresserDrawer
InputSt01.OnBtn 1
wait 0.5
InputSt01.OnBtn 3
wait 0.5
InputSt01.OnBtn 2
wait 0.5
InputSt01.OnBtn 0
wait 2
Manager01.OnItemScissors
Manager01.BackBtnAction
Manager01.OnKaidan
Manager01.OnItemBtn 0
Manager01.OnUpTsuta
wait 2
Manager01.BackBtnAction";

    [Fact]
    public void Stage01IsPlayedToItsClear()
    {
        // The const stops one back press short of the clear, so Lacks can check that the music has
        // not stopped yet. Do then sends that press and two more seconds, and the music stop, the
        // clear request, the saved flag and the load of Title are expected. RuleTests sends the
        // same const and the same last press through ScenePlayer.Main.
        new Play("Stage01", Stage01ToItsEndingText)
            .Shows("[items: - | up: Up_Scr01_GreenBottle | screen: 0]", "sound lock_open_01", "[items: - | up: - | screen: 0]", "st01up.drawer on",
                "[items: 0 small_item_scissors_u | up: Up_Scr02_Stairs_Ivy | screen: 0]", "sound scissors_cut",
                "st01.tsuta2 on", "ui.text = \"ステージ01セリフ 13\"",
                "ui.text = \"ステージ01セリフ 15\"", "[items: - | up: Up_Text | screen: 5]")
            .Lacks("music stops")
            .Do("Manager01.BackBtnAction\nwait 2")
            .Shows("ui.text = \"ステージ01セリフ 15\"", "music stops", Cleared("Stage01"), "PlayerPrefs Stage01クリア = クリア", "scene Title");
    }

    [Fact]
    public void Stage02IsPlayedToItsClear()
    {
        // Each item is picked up, then chosen with OnItemBtn and its slot index before the call
        // that uses it. The desk keypad gets button 0 twice and button 2 six times, with no waits
        // between the taps.
        new Play("Stage02", @"wait 2
Manager02.BackBtnAction
Manager02.OnUpLeaf
Manager02.OnUpLeafUp 0
Manager02.OnUpLeafUp 1
Manager02.OnUpLeafUp 2
Manager02.OnItemKey
Manager02.BackBtnAction
Manager02.OnItemBtn 0
Manager02.OnUpShoeBox
Manager02.OnUpShoeBox
Manager02.OnItemRainboots
Manager02.BackBtnAction
Manager02.OnUpDeskClose
InputSt02.OnBtn 0
InputSt02.OnBtn 0
InputSt02.OnBtn 2
InputSt02.OnBtn 2
InputSt02.OnBtn 2
InputSt02.OnBtn 2
InputSt02.OnBtn 2
InputSt02.OnBtn 2
wait 2
Manager02.OnItemHat
Manager02.BackBtnAction
Manager02.OnItemBtn 1
Manager02.OnKaibutsu
Manager02.BackBtnAction
wait 3
Manager02.BackBtnAction
wait 2")
            .Shows("[items: 0 small_item_key | up: small_item_key | screen: 0]", "ui.text = \"共通セリフ 20\"",
                "st02up.shoeopen on", "[items: 0 small_item_rainboots | up: small_item_rainboots | screen: 0]",
                "st02up.deskdrawer on", "ui.text = \"ステージ02セリフ 0\"", "st02.kaibutsuchain off",
                Cleared("Stage02"), "PlayerPrefs Stage02クリア = クリア", "scene Title");
    }

    [Fact]
    public void Stage03IsPlayedToItsClear()
    {
        // The register code 7, 4, 6 is entered only after OnRegiBattery has placed a battery and
        // two seconds have passed; RuleTests shows the same code refused before that. 'batterys[0]
        // shows sprite[3]' is the line that a SpriteRenderer's sprite setter prints.
        new Play("Stage03", @"wait 2
Manager03.BackBtnAction
Manager03.OnItemkey
Manager03.BackBtnAction
Manager03.OnItemBtn 0
Manager03.OnDresserMiddle
Manager03.OnDresserMiddle
Manager03.OnMidIn
Manager03.OnMidBook
Manager03.BackBtnAction
Manager03.OnItemBattery
Manager03.BackBtnAction
Manager03.OnRegiSide
Manager03.OnUpRegiSide
Manager03.OnItemBtn 0
Manager03.OnRegiBattery 0
wait 2
Manager03.BackBtnAction
Manager03.OnRegiBtn
InputSt03.OnBtn 7
wait 0.5
InputSt03.OnBtn 4
wait 0.5
InputSt03.OnBtn 6
wait 0.5
InputSt03.OnOkBtn
wait 2
Manager03.OnRegiBarcode
Manager03.OnRegiBarcode
Manager03.OnItemDoll
Manager03.BackBtnAction
Manager03.BackBtnAction
Manager03.OnItemBtn 0
Manager03.OnKaibutsu
Manager03.BackBtnAction
wait 3
Manager03.BackBtnAction
wait 2")
            .Shows("st03up.dressermid on", "st03up.midbookopen on", "batterys[0] shows sprite[3]",
                "st03up.regilight on", "st03up.regiopen on", "st03up.barcordafter on",
                "[items: 0 small_item_name_panda | up: small_item_name_panda | screen: 0]",
                "ui.text = \"ステージ03セリフ 0\"", Cleared("Stage03"), "PlayerPrefs Stage03クリア = クリア", "scene Title");
    }

    [Fact]
    public void Stage04IsPlayedToItsClear()
    {
        // The play is split so that PrintRightInput can be read between the taps 0, 3, 6 and the
        // rest of the stage.
        Play play = new Play("Stage04", @"wait 2
Manager04.BackBtnAction
AbacusMove.OnRod1
Manager04.OnItemPencil
Manager04.BackBtnAction
Manager04.OnItemProtractor
Manager04.BackBtnAction
Manager04.OnPrintLeft
Manager04.OnItemBtn 1
Manager04.OnUpPrintLeft
Manager04.OnUpLeftAnswerFrame
Manager04.OnItemBtn 0
PrintLeftInput.OnBtn 0
PrintLeftInput.OnBtn 1
PrintLeftInput.OnBtn 1
Manager04.BackBtnAction
Manager04.BackBtnAction
Manager04.OnPrintRight
PrintRightInput.OnBtn 0
PrintRightInput.OnBtn 3
PrintRightInput.OnBtn 6");
        // After those taps the expected lines show marus[0], marus[3] and marus[6] on, while no
        // entry of starcols may be enabled.
        Assert.DoesNotContain(play.Player.Script<PrintRightInput>().starcols, star => star.enabled);
        // Do feeds the remaining input to the same play. The Shows call that follows checks lines
        // from both parts, from the abacus rod through to the clear.
        play.Do(@"Manager04.BackBtnAction
Manager04.OnUpRegiSide
Manager04.OnUpRegiSide
Manager04.BackBtnAction
Manager04.OnUpPanda
Manager04.OnItemBtn 1
Manager04.OnUpPandaBat
wait 2
Manager04.BackBtnAction
Manager04.OnItemBtn 0
Manager04.OnKaibutsu
Manager04.BackBtnAction
wait 3
Manager04.BackBtnAction
wait 2")
            .Shows("rod1[0] off", "rod1[1] on", "st04up.protractoruse on", "nums[1] shows sprite[2]", "st04up.printans on", "marus[0] on", "marus[3] on", "marus[6] on",
                "ui.text = \"ステージ04セリフ 10\"", "[items: 0 small_item_panda | up: small_item_panda | screen: 0]",
                "[items: 0 small_item_panda, 1 small_item_battery_2_st04 | up: small_item_battery_2_st04 | screen: 0]",
                "st04up.pandabat on", "st04tween.pandaarm tween forward", "ui.text = \"ステージ04セリフ 0\"",
                Cleared("Stage04"), "PlayerPrefs Stage04クリア = クリア", "scene Title");
    }

    [Fact]
    public void Stage05IsPlayedToItsClear()
    {
        // The shelf keypad is pressed 4 times on button 1, 7 times on button 2, 6 times on button
        // 3 and 9 times on button 0, all without waits.
        new Play("Stage05", @"wait 2
Manager05.BackBtnAction
Manager05.OnScr00Door
Manager05.OnItemBtn 0
Manager05.OnUpScr00DoorKey
Manager05.BackBtnAction
Manager05.OnItemLight
Manager05.OnUpItemLight
Manager05.BackBtnAction
Manager05.OnItemBtn 0
Manager05.OnUpBedUnder
Manager05.OnItemBoots
Manager05.BackBtnAction
Manager05.OnItemBtn 0
Manager05.OnScr04Flower
Manager05.OnItemTowel
Manager05.BackBtnAction
Manager05.OnItemBtn 1
Manager05.OnUpScr04Water
Manager05.BackBtnAction
Manager05.OnItemBtn 1
Manager05.OnUpClockBook
Manager05.OnClockRed
wait 1.5
Manager05.OnUpScr04Shelf
InputSt05.OnBtn 1
InputSt05.OnBtn 1
InputSt05.OnBtn 1
InputSt05.OnBtn 1
InputSt05.OnBtn 2
InputSt05.OnBtn 2
InputSt05.OnBtn 2
InputSt05.OnBtn 2
InputSt05.OnBtn 2
InputSt05.OnBtn 2
InputSt05.OnBtn 2
InputSt05.OnBtn 3
InputSt05.OnBtn 3
InputSt05.OnBtn 3
InputSt05.OnBtn 3
InputSt05.OnBtn 3
InputSt05.OnBtn 3
InputSt05.OnBtn 0
InputSt05.OnBtn 0
InputSt05.OnBtn 0
InputSt05.OnBtn 0
InputSt05.OnBtn 0
InputSt05.OnBtn 0
InputSt05.OnBtn 0
InputSt05.OnBtn 0
InputSt05.OnBtn 0
wait 2
Manager05.OnItemSchop
Manager05.BackBtnAction
Manager05.OnItemBtn 1
Manager05.OnUpSandYama
Manager05.OnItemCan
Manager05.BackBtnAction
Manager05.OnUpItemCan
Manager05.OnUpItemCan
Manager05.BackBtnAction
Manager05.OnItemBtn 1
Manager05.OnKaibutsu
Manager05.BackBtnAction
wait 3
Manager05.BackBtnAction
wait 2")
            .Shows("[items: 0 small_item_key_st05 | up: small_item_key_st05 | screen: 0]", "st05col.keycol off",
                "[items: - | up: - | screen: 4]", "st05up.lighton on", "st05up.bedlight on", "st05up.footprint on",
                "[items: 0 small_item_boots, 1 small_item_towel | up: small_item_towel | screen: 4]", "st05up.bookdirt off",
                "st05up.clockred tween forward", "up_screen.blocker on", "up_screen.blocker off",
                "st05up.shelfdoor on", "st05up.sand off", "[items: 0 small_item_boots, 1 small_item_sketch | up: small_item_sketch | screen: 4]",
                "ui.text = \"ステージ05セリフ 0\"", Cleared("Stage05"), "PlayerPrefs Stage05クリア = クリア", "scene Title");
    }

    [Fact]
    public void Stage06KeypadFiresItsEventOnceOnTheRightSixTaps()
    {
        // Six taps, 0, 2, 1, 2, 0, 1, each followed by half a second.
        string taps = "InputSt06.OnBtn 0\nwait 0.5\nInputSt06.OnBtn 2\nwait 0.5\nInputSt06.OnBtn 1\nwait 0.5\n"
            + "InputSt06.OnBtn 2\nwait 0.5\nInputSt06.OnBtn 0\nwait 0.5\nInputSt06.OnBtn 1\nwait 0.5\n";
        // The right sequence is played, InputSt06.Init is called, and the same sequence is played
        // again.
        Play play = new Play("Stage06", taps + "InputSt06.Init\n" + taps).Shows("btns[0] on", "btns[0] off", "event InputSt06.okevent");
        // okevent must appear exactly once among all printed lines, so the second right sequence
        // after Init fires nothing.
        Assert.Single(play.Lines, line => line == "event InputSt06.okevent");
    }

    [Fact]
    public void Stage07IsPlayedToTheResultScene()
    {
        // The eleven repeats each begin with a newline, so they join straight after 'wait 5'.
        // After the eleventh tap, reclabels[10], the last index of eleven, is expected to tween
        // forward. answer_textA is set to 1225 before the typed 1225 is checked.
        new Play("Stage07", @"wait 2
Manager07.BackBtnAction
Manager07.BackBtnAction
Manager07.OnScr02CarpetBack
Manager07.OnScr02CarpetBack
Manager07.BackBtnAction
Manager07.OnItemMagnet
Manager07.BackBtnAction
Manager07.BackBtnAction
Manager07.OnScr02CarpetBack
Manager07.OnItemBtn 1
Manager07.OnUpCarpetClose
Manager07.OnUpCarpetClose
Manager07.OnUpCarpetClose
Manager07.BackBtnAction
Manager07.OnUpItemRope
Manager07.OnItemBtn 1
Manager07.OnUpScr07Loft
wait 1.5
Manager07.OnUpItemCan
Manager07.OnUpItemCan
Manager07.BackBtnAction
Manager07.OnItemBtn 1
Manager07.OnUpNoteLeft
Manager07.OnItemBtn 1
Manager07.OnScr01Shelf
Manager07.OnScr01Shelf
Manager07.OnItemMathBox
Manager07.BackBtnAction
Manager07.OnUpItemMathBox
Manager07.OnUpItemMathBoxInput
set Gimmic_Keyboard_St07.answer_textA 1225
Gimmic_Keyboard_St07.TextInput 1225
Gimmic_Keyboard_St07.TextCheck
wait 2
Manager07.OnUpCupShow
Manager07.BackBtnAction
Manager07.OnItemBtn 1
Manager07.OnKaibutsu
Manager07.BackBtnAction
wait 5" + string.Concat(System.Linq.Enumerable.Repeat("\nSt07Recollect.OnRecollectBase\nwait 2", 11)) + @"
wait 5
Manager07.BackBtnAction
Manager07.BackBtnAction
Manager07.BackBtnAction
wait 3
Manager07.BackBtnAction
wait 2")
            .Shows("[items: 0 small_item_note_cover | up: small_item_note_cover | screen: 0]", "st07.carpetopen on",
                "st07up.carpetinbox on", "[items: 0 small_item_note_cover, 1 small_item_rope_magnet | up: small_item_rope_magnet | screen: 0]",
                "st07tween.rope tween forward", "[items: 0 small_item_note_cover, 1 small_item_can_st07 | up: small_item_can_st07 | screen: 0]",
                "st07up.noteschedule on", "st07up.scr01shelfopen on", "keyinput on", "st07up.inputtext on", "st07up.boxlid off",
                "ui.text = \"アイテムゲット時St07 10\"", "ui.text = \"アイテムゲット時St07 16\"",
                "ui.text = \"ステージ07セリフ 0\"", "banner hidden: 上段バナー", "recollectbase on", "reclabels[10] tween forward",
                "recollectbase off", "ui.text = \"ステージ07セリフ 3\"", "ui.text = \"ステージ07セリフ 33\"",
                Cleared("Stage07"), "PlayerPrefs Stage07クリア = クリア", "scene Result", "PlayerPrefs 全Stクリア = クリア");
    }

    [Fact]
    public void KeyboardsMatchTheTrimmedTextAgainstEachAnswerList()
    {
        // The input 'xyz' is followed by an ASCII space and an ideographic space (U+3000). Once
        // trimmed, it equals the second entry of the comma list 'abc,xyz' and gives the clear
        // event.
        new Play("Stage06", "set Gimmic_Keyboard.answer_text abc,xyz\nGimmic_Keyboard.TextInput xyz \u3000\nGimmic_Keyboard.TextCheck")
            .Shows("event Gimmic_Keyboard.clear");
        // In Stage07, '9999 ' matches the second entry of answer_textB and gives clearB, while
        // 1225 matches answer_textA and turns st07up.inputtext on.
        new Play("Stage07", "set Gimmic_Keyboard_St07.answer_textA 1225\nset Gimmic_Keyboard_St07.answer_textB 0000,9999\n"
            + "Gimmic_Keyboard_St07.TextInput 9999 \nGimmic_Keyboard_St07.TextCheck\nGimmic_Keyboard_St07.TextInput 1225\nGimmic_Keyboard_St07.TextCheck")
            .Shows("event Gimmic_Keyboard_St07.clearB", "st07up.inputtext on");
    }

    [Fact]
    public void ShelvesOpenAndClose()
    {
        // 'x' cannot be set as topdoor, yet the play goes on. The second OnTopShelfDoor closes
        // what the first one opened.
        Play play = new Play("Stage06", "set Scr01Shelf.topdoor x\nScr01Shelf.OnTopShelfDoor\nScr01Shelf.OnTopShelfDoor\nScr01Shelf.OnBtmShelfDoor")
            .Shows("topdoor off", "topopen on", "topdoor on", "topopen off", "btmdoor off", "btmopen on");
        // This failed set is printed as the second line, starting with '? ' and the command.
        Assert.StartsWith("? set Scr01Shelf.topdoor x: ", play.Lines[1]);
        // Three shelves are opened, then OnTopShelf closes the top one; shelfleftopen and
        // shelfrightopen go off after LoftShelfInit.
        new Play("Stage07", "LoftShelf.OnTopShelf\nLoftShelf.OnLeftShelf\nLoftShelf.OnRightShelf\nLoftShelf.OnTopShelf\nLoftShelf.LoftShelfInit")
            .Shows("shelftopopen on", "shelfleftopen on", "shelfrightopen on", "shelftopopen off", "shelfleftopen off", "shelfrightopen off");
    }

    [Fact]
    public void NameEntrySavesTheTrimmedNameOrNoName()
    {
        // TextCheck with nothing typed saves the no-name value. A name with trailing ideographic
        // and ASCII spaces is saved trimmed, and input of spaces alone saves the no-name value
        // again.
        new Play("Title", "Name_KeyBoard.TextCheck\nName_KeyBoard.TextInput たろう\u3000 \nName_KeyBoard.TextCheck\n"
            + "Name_KeyBoard.TextInput \u3000 \nName_KeyBoard.TextCheck")
            .Shows("PlayerPrefs キャラ名 = 名無し", "event Name_KeyBoard.Ok", "PlayerPrefs キャラ名 = たろう", "event Name_KeyBoard.Ok",
                "PlayerPrefs キャラ名 = 名無し");
    }

    [Fact]
    public void TapEffectFollowsThePointerAndEmits()
    {
        // emit is set to 20, so mouse down is expected to emit that count. obj is printed by the
        // Transform position setter as (x, y, 10) at each pointer position, and the release stops
        // drugEffect.
        new Play("Title", "set TapEffect.emit 20\nmouse move 100 200\nmouse down 100 200\nmouse move 150 250\nmouse up 150 250")
            .Shows("obj at (100, 200, 10)", "tapEffect emits 20", "drugEffect plays", "obj at (150, 250, 10)", "drugEffect stops");
    }

    [Fact]
    public void RecommendedAppsPanel()
    {
        // EnableDisplay returns False until rate is set to 10, and True after that; its bool
        // result is printed in .NET's True/False form.
        Play play = new Play("Title", "OsusumePack.EnableDisplay\nOsusumePack.Display\nset OsusumePack.rate 10\nOsusumePack.EnableDisplay\n"
            + "OsusumePack.Display\nOsusumePack.Close\nOsusumePack.LoadUniWebView")
            .Shows("frame off", "OsusumePack.EnableDisplay returns False",
                "webview loads " + ServerExamination.BaseURL + "osusume/osusumepack.php?fid=10229&os=android&version=100&unique_id=",
                "OsusumePack.EnableDisplay returns True", "frame on", "webview shown", "frame off", "webview hidden", "frame on");
        // Display runs twice, once before and once after rate is set, yet its start log appears
        // exactly once.
        Assert.Single(play.Lines, line => line == "log: ActPackage--->Display start!!!!!!!");
    }

    [Fact]
    public void NormalEndingStepsToItsResult()
    {
        // Presses alternate between BackBtnAction and OnBlackBackBtn, with waits of two to eight
        // seconds between them. The expected lines end with black off and both result and neobj
        // on.
        new Play("NormalEnd", @"wait 2
NormalEndManager.BackBtnAction
NormalEndManager.BackBtnAction
wait 2
NormalEndManager.BackBtnAction
wait 4
NormalEndManager.OnBlackBackBtn
wait 3
NormalEndManager.OnBlackBackBtn
wait 3
NormalEndManager.OnBlackBackBtn
wait 4
NormalEndManager.BackBtnAction
NormalEndManager.BackBtnAction
wait 8
NormalEndManager.OnBlackBackBtn
wait 6")
            .Shows("ui.text = \"ノーマルエンドセリフ 8\"", "boynobj02 tween reverse", "ui.text = \"ノーマルエンドセリフ 13\"",
                "label01 tween forward", "label02 tween forward", "label03 tween forward", "black tween reverse",
                "ui.text = \"ノーマルエンドセリフ 16\"", "ui.text = \"ノーマルエンドセリフ 23\"", "label05 tween forward",
                "label05 tween reverse", "black off", "result on", "neobj on");
    }

    [Fact]
    public void TrueEndingSlidesToTheResultScene()
    {
        // A 20-second wait comes after the last BackBtnAction, before the first OnTapBtn. The
        // expected lines show frames[0] to frames[2] tweening forward and a load of Result.
        new Play("TrueEnd", @"wait 2
TrueEndManager.BackBtnAction
TrueEndManager.BackBtnAction
wait 2
TrueEndManager.BackBtnAction
wait 2
TrueEndManager.BackBtnAction
wait 8
TrueEndManager.BackBtnAction
wait 2
TrueEndManager.BackBtnAction
wait 20
TrueEnd.OnTapBtn
wait 12
TrueEnd.OnTapBtn
wait 5
TrueEnd.OnTapBtn
wait 5")
            .Shows("ui.text = \"トゥルーエンドセリフ 14\"", "ui.text = \"トゥルーエンドセリフ 31\"", "truemask on", "result on",
                "frames[0] tween forward", "btn on", "art tween forward", "frames[1] tween forward", "frames[2] tween forward",
                "scene Result");
    }

    [Fact]
    public void ResultMarksAllStagesAndGoesHome()
    {
        // Without any earlier call, the all-stages flag is saved and ed plays. OnLineFriends opens
        // a link through Application.OpenURL, and OnHome stops the sound and loads Title.
        new Play("Result", "wait 10\nResult.OnLineFriends\nResult.OnHome\nwait 5")
            .Shows("PlayerPrefs 全Stクリア = クリア", "sound ed", "bokukao1 tween forward", "boku tween forward",
                "cont tween forward", "open http://friends.example/invite02", "sound ed stops", "scene Title");
    }

    [Fact]
    public void CheckIntegerIsTrueWhenAnyValueMatches()
    {
        // True, because 3 is among 1, 3 and 2.
        Assert.True(GameExtension.CheckInteger(3, 1, 3, 2));
        // False, because 4 is not among 1, 3 and 2.
        Assert.False(GameExtension.CheckInteger(4, 1, 3, 2));
        // With no values to compare against, the result is false.
        Assert.False(GameExtension.CheckInteger(3));
    }
}
