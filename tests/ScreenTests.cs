using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

public class ScreenTests
{
    static Toggle CameraToggle() => Find("UseCameraToggle").GetComponent<Toggle>();

    [Fact]
    public void Stage1Button_hands_the_camera_toggle_to_CameraShow_before_it_starts()
    {
        Start("StageSelectScene", "click Stage1Button", "wait 0.1");
        Assert.Equal("Stage1", SceneManager.GetActiveScene().name);
        Assert.True(Find("CameraShow").GetComponent<CameraShow>().isActive);
        Assert.Same(Find("Blaze").GetComponent<BlazeFace>().OutputTexture, Find("CameraShow").GetComponent<RawImage>().texture);
    }

    [Fact]
    public void BackButton_sets_the_camera_toggle_from_ShareInformation_CameraShow_or_Result()
    {
        Start("StageSelectScene", "click UseCameraToggle", "click TutorialButton", "wait 0.1");
        Assert.False(Find("ShareInformation").GetComponent<ShareInformation>().silhouette_isOn);
        foreach (string scene in new[] { "TutorialScene", "Stage1", "ResultScene" })
        {
            if (scene != "TutorialScene") Start(scene, "wait 0.1");
            Do("click BackButton", "wait 0.1");
            Assert.Equal("StageSelectScene", SceneManager.GetActiveScene().name);
            Assert.False(CameraToggle().isOn);
            Assert.False(Find("UseCameraToggle").GetComponent<ToggleScript>().isActive);
        }
    }

    [Fact]
    public void Result_shows_the_fail_and_RetryButton_reloads_the_stage_with_the_camera_flag()
    {
        Start("StageSelectScene", "click Stage1Button", "face 0.5 0.5 0.1", "wait 40");
        Assert.Equal("Fail in Stage1", Find("ResultText").GetComponent<Text>().text);
        Assert.Equal(1, Count("sound FailSound"));
        Do("click RetryButton", "wait 0.1");
        Assert.Equal("Stage1", SceneManager.GetActiveScene().name);
        Assert.True(Find("CameraShow").GetComponent<CameraShow>().isActive);
    }

    [Fact]
    public void QuitButton_ends_the_run()
    {
        lines.Clear();
        Engine.output = lines.Add;
        System.Console.SetIn(new StringReader("click QuitButton\njump\n"));
        Game.Main(new string[0]);
        Assert.Equal(1, Count("quit"));
        Assert.Equal(0, Count("error: unknown command jump"));
    }

    [Fact]
    public void VolumeSlider_sets_the_volume_and_starts_at_it_on_reload()
    {
        Start("StageSelectScene", "set VolumeSlider 0.25");
        Assert.Equal(0.25f, AudioListener.volume);
        Do("click TutorialButton", "click BackButton", "wait 0.1");
        Assert.Equal(0.25f, Find("VolumeSlider").GetComponent<Slider>().value);
        Assert.Equal(0.25f, AudioListener.volume);
    }

    [Fact]
    public void Clicking_UseCameraToggle_flips_the_ToggleScript_flag()
    {
        Start("StageSelectScene", "click UseCameraToggle");
        Assert.Equal(new[] { "Change false" }, lines.FindAll(line => line.Contains("Change")).ConvertAll(line => line.Substring(7)));
        Do("click UseCameraToggle");
        Assert.EndsWith("Change true", lines[^1]);
        Assert.True(Find("UseCameraToggle").GetComponent<ToggleScript>().isActive);
    }

    [Fact]
    public void DropdownSample_shows_both_values_or_asks_for_a_selection()
    {
        Start("DropdownSample", "click Button");
        Assert.Equal("Error: Please make a selection", Find("Text").GetComponent<TMPro.TextMeshProUGUI>().text);
        Do("set Dropdown 1", "set PlaceholderDropdown 2", "click Button");
        Assert.Equal("Selected values:\n1 - 2", Find("Text").GetComponent<TMPro.TextMeshProUGUI>().text);
    }

    [Fact]
    public void Unknown_commands_and_names_print_an_error_and_the_run_goes_on()
    {
        Start("StageSelectScene", "jump", "click Nothing", "wait x", "set Dropdown x", "show");
        Assert.Equal(1, Count("error: unknown command jump"));
        Assert.Equal(1, Count("error: no active object Nothing"));
        Assert.Equal(1, Count("error: bad command wait x"));
        Assert.Equal(1, Count("error: bad command set Dropdown x"));
        Assert.Equal(1, Count("volume 1.00"));
    }
}
