/*
 * Plays sound effects and music through static AudioSources that this class never assigns, so they
 * must be set before playback. LoadSEs loads fifteen piano clips, PlayPiano sends one to the first
 * idle source of three, and PlayMusic swaps the music clip by id. The on/off setting is on by
 * default, is kept in PlayerPrefs, and mutes through the global AudioListener volume.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sound {
    public static GameObject soundName;

    public static AudioSource seSource;
    public static AudioSource seSource2;
    public static AudioSource seSource3;
    public static AudioSource bgmSource;

    private static AudioClip[] pianos;
    private static int pianoIdx = 0;
    private static string curMusicId = string.Empty;
    private static string menuMusicId = "Happy Boy Theme";
    private static string gameMusicId = "Teddy Bear Waltz";
    private static string bossMusicId = "The Whip Theme (Extended Version)";
    public static bool on = LoadOn();
    public static void LoadSEs() {
        var clips = new System.Collections.Generic.List<AudioClip>();
        // Files piano-7 through piano7 land at indices 0 to 14, so the index minus 7 is the file
        // number shown in soundName.
        for (var i = -7; i <= 7; i++) {
            var clip = Resources.Load<AudioClip>(string.Format("Audio/SE/piano{0}", i));
            clips.Add(clip);
        }
        pianos = clips.ToArray();
    }

    public static void PlayPiano() {
        if (pianos == null) { return; }
        // Starting at 100 forces at least one draw, and draws repeat until the index is within 4
        // of the last one; after 7, only 3 to 11 are accepted.
        var newIdx = 100;
        while (Mathf.Abs(pianoIdx - newIdx) >= 5) {
            newIdx = Random.Range(0, pianos.Length);
        }
        pianoIdx = newIdx;
        PlayPiano(newIdx);
    }
    public static void PlayPiano(int idx) {
        if (soundName != null) {
            soundName.GetComponent<Text>().text = (idx - 7).ToString();
        }
        if (idx < pianos.Length) {
            var clip = pianos[idx];
            if (!seSource.isPlaying) {
                seSource.clip = clip;
                seSource.Play();
            } else if (!seSource2.isPlaying) {
                seSource2.clip = clip;
                seSource2.Play();
            } else {
                seSource3.clip = clip;
                seSource3.Play();
            }
        }
    }
    public static void PlayMusic(string musicId) {
        // Asking for the track that is already set returns early, so repeated calls don't restart
        // it.
        if (curMusicId == musicId) { return; }
        curMusicId = musicId;
        var clip = Resources.Load<AudioClip>("Audio/BGM/" + musicId);
        bgmSource.clip = clip;
        bgmSource.Play();
    }
    public static void PlayMenuBGM() {
        PlayMusic(menuMusicId);
    }
    public static void PlayGameBGM() {
    }
    public static void Toggle() {
        on = !on;
        UpdateVolume();
        PlayerPrefs.SetInt("Sound.on", on ? 1 : 0);
        PlayerPrefs.Save();
    }
    public static void UpdateVolume() {
        AudioListener.volume = (on ? 1 : 0);
    }
    public static bool LoadOn() {
        if (!PlayerPrefs.HasKey("Sound.on")) {
            PlayerPrefs.SetInt("Sound.on", 1);
            PlayerPrefs.Save();
        }
        return PlayerPrefs.GetInt("Sound.on") == 1;
    }
}
