/*
 * Loads the saved music settings in Start and applies them to the AudioSource on the same object,
 * which must exist; with no save file, the GameData defaults apply.
 */
using UnityEngine;

public class InitAudioLoad : MonoBehaviour
{ 
    private AudioSource audioSrc;
    GameData gameData;

    private  void Awake()
    {
        gameData = new GameData();
    }

    void Start()
    {
        audioSrc = GetComponent<AudioSource>();
        gameData = BinarySerializer.Deserialize();
        audioSrc.volume = gameData.MusicVolume;
        audioSrc.pitch = gameData.MusicPitch;
        audioSrc.panStereo = gameData.MusicStereo;
        audioSrc.spatialBlend = gameData.MusicBlend;
    }
}
