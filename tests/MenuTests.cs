/*
 * Tests for the main-menu items, each of which swaps option lists and rewrites a shared text label
 * after a pause. The constructor builds a label that reads "Hello", three option tables and, under
 * the main table, Settings, a hidden Transposition option and Quit. Each test wires an item's
 * fields to these objects, clicks it through UICamera.Notify and checks which lists are active
 * right away and what the label shows during and after the pause.
 */
using UnityEngine;
using Xunit;

namespace ProjectJobTests;

public class MenuTests
{
    readonly UILabel text;
    readonly UITable main, tutorial, quit;
    readonly GameObject transposition, lastOption;

    public MenuTests()
    {
        Host.Reset();
        text = Scene.Add<UILabel>("Text");
        text.text = "Hello";
        main = Scene.Add<UITable>("MainOptions");
        tutorial = Scene.Add<UITable>("TutorialOptions");
        quit = Scene.Add<UITable>("QuitOptions");
        Scene.Add<UIWidget>(main, "Settings");
        transposition = Scene.Add<UIWidget>(main, "Transposition").gameObject;
        lastOption = Scene.Add<UIWidget>(main, "Quit").gameObject;
        transposition.SetActive(false);
    }

    /// <summary>
    /// Sets up the starting state: one list visible, the other hidden.
    /// </summary>
    void Show(UITable shown, UITable hidden)
    {
        shown.gameObject.SetActive(true);
        hidden.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sends OnClick directly to the item's GameObject, as a click would, with no argument.
    /// </summary>
    void Click(Component item)
    {
        UICamera.Notify(item.gameObject, "OnClick", null);
    }

    // The text during the 0.2 s pause, then after it.
    (string, string) Pause()
    {
        Host.Play(5);
        var during = text.text;
        Host.Play(10);
        return (during, text.text);
    }

    [Fact]
    public void SettingsItemBlanksTheTextThenSaysSettingsAreUnavailable()
    {
        var item = Scene.Add<SettingMenuItem>(main, "SettingsItem");
        item.textLabel = text;
        Click(item);
        var (during, after) = Pause();
        // The label is blanked during the pause and filled only after it.
        Assert.Equal("", during);
        Assert.StartsWith("Perception configuration adjustment for this reality transponder is currently... unavailable.", after);
    }

    [Fact]
    public void TutorialItemOnlyHidesTheDialog()
    {
        Show(main, tutorial);
        var dialog = Scene.Add<UIWidget>("Dialog");
        var item = Scene.Add<TutorialMenuItem>(main, "TutorialItem");
        item.textLabel = text;
        item.mainOptionList = main;
        item.tutorialOptionList = tutorial;
        item.dialog = dialog;
        Click(item);
        Host.Play(15);
        Assert.False(dialog.gameObject.activeSelf);
        // The label keeps "Hello" and the lists stay as they were; only the dialog is hidden.
        Assert.Equal("Hello", text.text);
        Assert.True(main.gameObject.activeSelf);
        Assert.False(tutorial.gameObject.activeSelf);
    }

    [Fact]
    public void CancelTutorialShowsTheMainListWithTranspositionThenAsksForANode()
    {
        Show(tutorial, main);
        var item = Scene.Add<CancelTutorialMenuItem>(tutorial, "Cancel");
        item.textLabel = text;
        item.mainOptionList = main;
        item.tutorialOptionList = tutorial;
        item.transpositionOption = transposition;
        Click(item);
        // Cancelling shows the main list together with the Transposition option.
        Assert.True(main.gameObject.activeSelf && transposition.activeSelf);
        Assert.False(tutorial.gameObject.activeSelf);
        // With Transposition visible the table is expected to re-lay its children, leaving Quit,
        // the third child, at y −80.
        Assert.Equal(new Vector3(0, -80, 0), lastOption.transform.localPosition);
        var (during, after) = Pause();
        Assert.Equal("", during);
        Assert.StartsWith("Well that is more than I can say at the moment!", after);
    }

    [Fact]
    public void OkTutorialShowsTheMainListThenSuggestsTheTutorialNode()
    {
        Show(tutorial, main);
        var item = Scene.Add<OkTutorialMenuItem>(tutorial, "Ok");
        item.textLabel = text;
        item.mainOptionList = main;
        item.tutorialOptionList = tutorial;
        item.transpositionOption = transposition;
        item.nodeInput = Scene.Add<UIInput>("Node");
        Click(item);
        Assert.True(main.gameObject.activeSelf && transposition.activeSelf);
        Assert.False(tutorial.gameObject.activeSelf);
        Assert.Equal(new Vector3(0, -80, 0), lastOption.transform.localPosition);
        Host.Play(5);
        // Concatenating checks that the label and the node input are both empty in one assertion.
        Assert.Equal("", text.text + item.nodeInput.value);
        Host.Play(10);
        Assert.StartsWith("Coming right up! Nnnjrrrr... there.", text.text);
        // After the pause the node input is filled as well as the label.
        Assert.Equal("Tutorial", item.nodeInput.value);
    }

    [Fact]
    public void QuitItemSwapsToTheQuitListAndKeepsTheOldTextUntilThePauseEnds()
    {
        Show(main, quit);
        var item = Scene.Add<QuitGameMenuItem>(main, "QuitItem");
        item.textLabel = text;
        item.mainOptionList = main;
        item.quitOptionList = quit;
        Click(item);
        Assert.True(quit.gameObject.activeSelf);
        Assert.False(main.gameObject.activeSelf);
        var (during, after) = Pause();
        // Unlike the other items, the old text stays during the pause and the new text replaces it
        // only afterwards, exactly.
        Assert.Equal("Hello", during);
        Assert.Equal("You depart from this realm, and in the fog of time and space, you hear your kin scream and be extinguished.", after);
    }

    [Fact]
    public void CancelQuitSwapsBackToTheMainListThenTellsTheStory()
    {
        Show(quit, main);
        var item = Scene.Add<CancelQuitMenuItem>(quit, "CancelQuit");
        item.textLabel = text;
        item.mainOptionList = main;
        item.quitOptionList = quit;
        Click(item);
        Assert.True(main.gameObject.activeSelf);
        Assert.False(quit.gameObject.activeSelf);
        var (during, after) = Pause();
        Assert.Equal("", during);
        Assert.StartsWith("Your death was unexpected. \nIn the prime of your life", after);
    }

    [Fact]
    public void OkQuitQuitsTheApplication()
    {
        Show(quit, main);
        Click(Scene.Add<OkQuitMenuItem>(quit, "OkQuit"));
        // The host records a quit request instead of ending the process, so the test can check the
        // flag.
        Assert.True(Application.quitRequested);
    }
}
