/*
 * Applies saved music settings (volume, pitch, stereo pan and spatial blend) to this object's
 * AudioSource and mirrors them on four sliders and labels. Start loads GameData through
 * BinarySerializer and pushes the values to the source and the UI. Each setter changes one value,
 * applies it immediately and redraws every slider and label. Each Reset method takes a default
 * from GameData and passes it through the matching setter. Nothing is written to disk until
 * SaveVolume.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VolumeValue : MonoBehaviour
{
    private AudioSource audioSrc;
    public Slider sliderVolume;
    public Slider sliderPitch;
    public Slider sliderStereo;
    public Slider sliderBlend;

    private GameData gameData;

    [SerializeField] private float musicVolume;
    [SerializeField] private float musicPitch;
    [SerializeField] private float musicStereo;
    [SerializeField] private float musicBlend;

    [SerializeField] private TextMeshProUGUI textMusicVolume;
    [SerializeField] private TextMeshProUGUI textMusicPitch;
    [SerializeField] private TextMeshProUGUI textMusicStereo;
    [SerializeField] private TextMeshProUGUI textMusicBlend;

    private void Awake()
    {
        // Gives gameData a value before Start replaces it with the deserialized data.
        gameData = new GameData();
    }
    private void Start()
    {
        audioSrc = GetComponent<AudioSource>();
        gameData = BinarySerializer.Deserialize();
        musicVolume = gameData.MusicVolume;
        musicPitch = gameData.MusicPitch;
        musicStereo = gameData.MusicStereo;
        musicBlend = gameData.MusicBlend;
        audioSrc.volume = musicVolume;
        audioSrc.pitch = musicPitch;
        audioSrc.panStereo = musicStereo;
        audioSrc.spatialBlend = musicBlend;
        InitTextMusicResult();
    }

    ///  Инициализация настроек при запуске
    private void InitTextMusicResult()
    {
        sliderVolume.value = musicVolume;
        sliderPitch.value = musicPitch;
        sliderStereo.value = musicStereo;
        sliderBlend.value = musicBlend;

        // Volume is shown doubled and rounded: 0.5 reads 100% and 1 reads 200%.
        textMusicVolume.text = $"{System.Math.Round(musicVolume * 200)}%";
        // Pitch is rounded to two decimals, not scaled: 1.234 reads "1.23%".
        textMusicPitch.text = $"{System.Math.Round(musicPitch, 2)}%";
        textMusicStereo.text = ReturnedMusicStereo(musicStereo);
        textMusicBlend.text = ReturnedMusicBlend(musicBlend);
    }

    ///  Изменяет текст стерео звука
    private string ReturnedMusicStereo(float n)
    {
        // A negative pan shows L, a positive pan shows R, and exactly 0 shows L/R.
        if (n < 0)
        {
            return "L";
        }
        else if (n > 0)
        {
            return "R";
        }
        else 
        {
            return "L/R";
        }
    }
    private string ReturnedMusicBlend(float n)
    {
        // The split is at 0.5: below it shows 2D, above it shows 3D, and exactly 0.5 shows 2D/3D.
        if (n < 0.5)
        {
            return "2D";
        }
        else if (n > 0.5)
        {
            return "3D";
        }
        else
        {
            return "2D/3D";
        }
    }

    //  Сохранение значений
    public void SaveVolume()
    {
        // Writes into the same GameData object loaded in Start, so the other fields it holds are
        // saved unchanged.
        gameData.MusicVolume = musicVolume;
        gameData.MusicPitch = musicPitch;
        gameData.MusicStereo = musicStereo;
        gameData.MusicBlend = musicBlend;
        BinarySerializer.Serialize(gameData);
    }

    ///  Обновляем текст при движении бегунка
    public void SetVolume(float vol)
    {
        // Applies the value to the AudioSource at once for live preview, then refreshes all four
        // sliders and labels.
        musicVolume = vol;
        audioSrc.volume = musicVolume;
        InitTextMusicResult();
    }

    ///  Возвращаем прежние значения
    public void ResetVolume() { SetVolume(gameData.ResetMusicVolume()); }

    public void SetPitch(float value)
    {
        musicPitch = value;
        audioSrc.pitch = musicPitch;
        InitTextMusicResult();
    }

    public void ResetPitch() { SetPitch(gameData.ResetMusicPitch()); }

    public void SetStereo(float value)
    {
        musicStereo = value;
        audioSrc.panStereo = musicStereo;
        InitTextMusicResult();
    }

    public void ResetStereo() { SetStereo(gameData.ResetMusicStereo()); }

    public void SetBlend(float value)
    {
        musicBlend = value;
        audioSrc.spatialBlend = musicBlend;
        InitTextMusicResult();
    }

    public void ResetBlend() { SetBlend(gameData.ResetMusicBlend()); }
}
