/*
 * Exercises the menu scripts: music settings, Play, the loading screen, Quit and the settings
 * panel with tabs. Each test registers its own scenes as lambdas that build objects with Make, set
 * private fields through EngineHost.SetField and attach buttons, then loads scene 0 and checks the
 * resulting texts, sprites, audio values and active objects. MusicSettings builds the slider and
 * label pairs a VolumeValue needs, and Label reads a label back through reflection.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    private static VolumeValue MusicSettings(AudioSource source)
    {
        var volume = source.gameObject.AddComponent<VolumeValue>();
        // Each setting name pairs with its VolumeValue setter; the field names "slider" and
        // "textMusic" plus that name must match VolumeValue's own fields.
        var setters = new (string, UnityEngine.Events.UnityAction<float>)[]
            { ("Volume", volume.SetVolume), ("Pitch", volume.SetPitch), ("Stereo", volume.SetStereo), ("Blend", volume.SetBlend) };
        foreach (var (name, setter) in setters)
        {
            var slider = Make("Slider" + name, null, typeof(Slider)).GetComponent<Slider>();
            // A persistent listener makes a change of the slider value call the setter, which the
            // test relies on when it assigns sliderVolume.value.
            slider.onValueChanged.AddPersistentListener(setter);
            EngineHost.SetField(volume, "slider" + name, slider);
            EngineHost.SetField(volume, "textMusic" + name, Make("Text" + name, null, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
        }
        return volume;
    }

    /// <summary>
    /// Reads a private label of VolumeValue by the same name pattern MusicSettings uses.
    /// </summary>
    private static string Label(VolumeValue volume, string name) =>
        ((TextMeshProUGUI)typeof(VolumeValue).GetField("textMusic" + name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(volume)).text;

    [Fact]
    public void SavedMusicSettingsAreShownAndAppliedByTheNextScene()
    {
        // Scene 0 holds the music settings and a ClickRestore pointing at them; scene 1 holds
        // music with InitAudioLoad, which should pick up the saved values.
        EngineHost.RegisterScene(() => EngineHost.SetField(Make("Restore", null, typeof(ClickRestore)).GetComponent<ClickRestore>(), "volume",
            MusicSettings(Make("Music", null, typeof(AudioSource)).GetComponent<AudioSource>())));
        EngineHost.RegisterScene(() => Make("Music", null, typeof(AudioSource), typeof(InitAudioLoad)));
        EngineHost.LoadScene(0);
        EngineHost.RunFrame();
        var volume = Object.FindObjectsOfType(typeof(VolumeValue))[0] as VolumeValue;
        // With nothing saved yet the label shows 30%.
        Assert.Equal("30%", Label(volume, "Volume"));

        // Through the listener a value of 0.4 gives the label 80% and the source volume 0.4; by
        // the same rule 0.15 shows 30%.
        volume.sliderVolume.value = 0.4f;
        volume.SetStereo(-0.5f);
        volume.SetBlend(0.5f);
        Assert.Equal("80%", Label(volume, "Volume"));
        Assert.Equal(0.4f, volume.GetComponent<AudioSource>().volume);
        // Stereo -0.5 shows "L" and blend 0.5 shows "2D/3D"; at 0 they show "L/R" and "2D".
        Assert.Equal("L", Label(volume, "Stereo"));
        Assert.Equal("2D/3D", Label(volume, "Blend"));
        // Saving makes the reloaded scene show 80% and slider 0.4.
        volume.SaveVolume();

        EngineHost.LoadScene(0);
        EngineHost.RunFrame();
        volume = Object.FindObjectsOfType(typeof(VolumeValue))[0] as VolumeValue;
        Assert.Equal("80%", Label(volume, "Volume"));
        Assert.Equal(0.4f, volume.sliderVolume.value);
        Assert.Equal(0.4f, volume.GetComponent<AudioSource>().volume);

        // ResetVolume only changes what is shown here; scene 1 still receives the saved 0.4 and
        // -0.5.
        volume.ResetVolume();
        Assert.Equal("30%", Label(volume, "Volume"));

        SceneManagerLoad(1);
        var music = GameObject.Find("Music").GetComponent<AudioSource>();
        Assert.Equal(0.4f, music.volume);
        Assert.Equal(-0.5f, music.panStereo);

        SceneManagerLoad(0);
        // Restore puts slider, labels and source back to 0.15, 0 and 0, and once saved, scene 1
        // plays at 0.15.
        GameObject.Find("Restore").GetComponent<ClickRestore>().Restore();
        volume = Object.FindObjectsOfType(typeof(VolumeValue))[0] as VolumeValue;
        Assert.Equal(0.15f, volume.sliderVolume.value);
        Assert.Equal(0f, volume.sliderStereo.value);
        Assert.Equal(("30%", "L/R", "2D"), (Label(volume, "Volume"), Label(volume, "Stereo"), Label(volume, "Blend")));
        var source = volume.GetComponent<AudioSource>();
        Assert.Equal((0.15f, 0f, 0f), (source.volume, source.panStereo, source.spatialBlend));
        volume.SaveVolume();
        SceneManagerLoad(1);
        Assert.Equal(0.15f, GameObject.Find("Music").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void PlayRestoresTimeAndLoadsTheGameScene()
    {
        EngineHost.RegisterScene(() => WorldHero.Button("Play", null, Make("Menu", null, typeof(ClickPlay)).GetComponent<ClickPlay>().Click));
        EngineHost.RegisterScene(() => Make("World"));
        EngineHost.LoadScene(0);
        // Time is stopped first, so the assertion shows that Play sets timeScale back to 1 before
        // scene 1 loads.
        Time.timeScale = 0;
        EngineHost.Click(GameObject.Find("Play"));
        EngineHost.RunFrame();
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(GameObject.Find("World"));
        Assert.Null(GameObject.Find("Play"));
    }

    [Fact]
    public void LoadingScreenShowsProgressEachFrameThenLoadsTheScene()
    {
        EngineHost.RegisterScene(() =>
        {
            var loading = Make("Loading", null, typeof(SceneLoading)).GetComponent<SceneLoading>();
            // sceneID 2 loads "Battle", not the next scene "World".
            loading.sceneID = 2;
            loading.loadingtImg = Make("Fill", null, typeof(Image)).GetComponent<Image>();
            loading.progressText = Make("Percent", null, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            WorldHero.Button("Load", null, loading.StartLoad);
        });
        EngineHost.RegisterScene(() => Make("World"));
        EngineHost.RegisterScene(() => Make("Battle"));
        EngineHost.LoadScene(0);
        var fill = GameObject.Find("Fill").GetComponent<Image>();
        var text = GameObject.Find("Percent").GetComponent<TextMeshProUGUI>();
        EngineHost.Click(GameObject.Find("Load"));
        // Progress shows 0%, 33% and 67% on successive frames, with the fill matching to two
        // places, and one more frame finishes the load.
        foreach (var percent in new[] { 0, 33, 67 })
        {
            Assert.Equal(percent + "%", text.text);
            Assert.Equal(percent / 100f, fill.fillAmount, 2);
            EngineHost.RunFrame();
        }
        EngineHost.RunFrame();
        Assert.NotNull(GameObject.Find("Battle"));
        Assert.Null(GameObject.Find("Loading"));
    }

    [Fact]
    public void QuitClosesTheApplication()
    {
        EngineHost.RegisterScene(() => WorldHero.Button("Quit", null, Make("Menu", null, typeof(ClickExit)).GetComponent<ClickExit>().Click));
        EngineHost.LoadScene(0);
        EngineHost.Click(GameObject.Find("Quit"));
        // Application.isQuit records the quit request in place of closing the process.
        Assert.True(Application.isQuit);
    }

    [Fact]
    public void SettingsPanelOpensOverTheMenuAndItsTabsShowTheirPages()
    {
        // Three separate sprites let the equality checks tell which state each tab shows.
        var (idle, hover, active) = (new Sprite(), new Sprite(), new Sprite());
        EngineHost.RegisterScene(() =>
        {
            var grid = Make("Grid");
            var settings = Make("Settings");
            var click = Make("Menu", null, typeof(ClickSetting)).GetComponent<ClickSetting>();
            EngineHost.SetField(click, "gridMenu", grid);
            EngineHost.SetField(click, "settings", settings);
            WorldHero.Button("Options", grid.transform, click.OpenSettings);
            WorldHero.Button("Back", settings.transform, click.CloseSettings);
            var group = Make("Tabs", settings.transform, typeof(TabGroup)).GetComponent<TabGroup>();
            EngineHost.SetField(group, "tabIdle", idle);
            EngineHost.SetField(group, "tabHover", hover);
            EngineHost.SetField(group, "tabActive", active);
            var pages = new System.Collections.Generic.List<GameObject>();
            foreach (var name in new[] { "Game", "Sound", "Keys" })
            {
                EngineHost.SetField(Make("Tab" + name, group.transform, typeof(Image), typeof(TabButton)).GetComponent<TabButton>(), "tabGroup", group);
                pages.Add(Make("Page" + name, settings.transform));
            }
            EngineHost.SetField(group, "pageSettings", pages);
            // Settings starts hidden; Options hides Grid at once, and a frame later only the first
            // page, PageGame, is shown.
            settings.SetActive(false);
        });
        EngineHost.LoadScene(0);
        EngineHost.RunFrame();
        EngineHost.Click(GameObject.Find("Options"));
        Assert.Null(GameObject.Find("Grid"));
        EngineHost.RunFrame();
        Assert.NotNull(GameObject.Find("PageGame"));
        Assert.Null(GameObject.Find("PageSound"));
        Sprite Back(string tab) => GameObject.Find(tab).GetComponent<Image>().sprite;

        // Hovering a tab shows the hover sprite and leaving it brings back idle; hovering TabGame
        // does not show hover.
        EngineHost.Enter(GameObject.Find("TabSound"));
        Assert.Equal(hover, Back("TabSound"));
        EngineHost.Exit(GameObject.Find("TabSound"));
        EngineHost.Enter(GameObject.Find("TabGame"));
        Assert.Equal(idle, Back("TabSound"));
        Assert.NotEqual(hover, Back("TabGame"));

        // Clicking a tab gives it the active sprite, sets the previously shown tab back to idle
        // and shows only its own page.
        EngineHost.Click(GameObject.Find("TabKeys"));
        Assert.Equal(active, Back("TabKeys"));
        Assert.Equal(idle, Back("TabGame"));
        Assert.NotNull(GameObject.Find("PageKeys"));
        Assert.Null(GameObject.Find("PageGame"));

        // Back brings the menu grid back and hides the settings.
        EngineHost.Click(GameObject.Find("Back"));
        Assert.NotNull(GameObject.Find("Options"));
        Assert.Null(GameObject.Find("Settings"));
    }

    /// <summary>
    /// Loads through SceneManager directly, then runs a frame so the new scene's scripts can run.
    /// </summary>
    private static void SceneManagerLoad(int index)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(index);
        EngineHost.RunFrame();
    }
}
