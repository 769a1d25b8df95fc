/*
 * Rewrites the saved music settings with defaults, then sets the four sliders on the assigned
 * VolumeValue to those values so the UI matches the file.
 */
using UnityEngine;

public class ClickRestore: MonoBehaviour
{
    [Header("Ссылка на скрипт настройки музыки")]
    [SerializeField] private VolumeValue volume;

    public void Restore()
    {
        GameData gameData = BinarySerializer.Restore();
        volume.sliderVolume.value = gameData.MusicVolume;
        volume.sliderPitch.value = gameData.MusicPitch;
        volume.sliderStereo.value = gameData.MusicStereo;
        volume.sliderBlend.value = gameData.MusicBlend;
    }
}
