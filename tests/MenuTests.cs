using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    private static VolumeValue MusicSettings(AudioSource source)
    {
        var volume = source.gameObject.AddComponent<VolumeValue>();
        foreach (var name in new[] { "Volume", "Pitch", "Stereo", "Blend" })
        {
            EngineHost.SetField(volume, "slider" + name, Make("Slider" + name, null, typeof(Slider)).GetComponent<Slider>());
            EngineHost.SetField(volume, "textMusic" + name, Make("Text" + name, null, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
        }
        return volume;
    }

    private static string Label(VolumeValue volume, string name) =>
        ((TextMeshProUGUI)typeof(VolumeValue).GetField("textMusic" + name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(volume)).text;

    [Fact]
    public void M5_SavedMusicSettingsAreShownAndAppliedByTheNextScene()
    {
        EngineHost.RegisterScene(() => MusicSettings(Make("Music", null, typeof(AudioSource)).GetComponent<AudioSource>()));
        EngineHost.RegisterScene(() => Make("Music", null, typeof(AudioSource), typeof(InitAudioLoad)));
        EngineHost.LoadScene(0);
        EngineHost.RunFrame();
        var volume = Object.FindObjectsOfType(typeof(VolumeValue))[0] as VolumeValue;
        Assert.Equal("30%", Label(volume, "Volume"));

        volume.SetVolume(0.4f);
        volume.SetStereo(-0.5f);
        volume.SetBlend(0.5f);
        Assert.Equal("80%", Label(volume, "Volume"));
        Assert.Equal(0.4f, volume.GetComponent<AudioSource>().volume);
        Assert.Equal("L", Label(volume, "Stereo"));
        Assert.Equal("2D/3D", Label(volume, "Blend"));
        volume.SaveVolume();

        EngineHost.LoadScene(0);
        EngineHost.RunFrame();
        volume = Object.FindObjectsOfType(typeof(VolumeValue))[0] as VolumeValue;
        Assert.Equal("80%", Label(volume, "Volume"));
        Assert.Equal(0.4f, volume.sliderVolume.value);
        Assert.Equal(0.4f, volume.GetComponent<AudioSource>().volume);

        volume.ResetVolume();
        Assert.Equal("30%", Label(volume, "Volume"));

        SceneManagerLoad(1);
        var music = GameObject.Find("Music").GetComponent<AudioSource>();
        Assert.Equal(0.4f, music.volume);
        Assert.Equal(-0.5f, music.panStereo);
    }

    private static void SceneManagerLoad(int index)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(index);
        EngineHost.RunFrame();
    }
}
