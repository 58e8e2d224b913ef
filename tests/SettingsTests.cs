/*
 * Drives the running game through the Game harness to check the settings window: sound and music
 * toggles, music volume, language switching with its texts and fonts, the version and debug
 * readouts, the hidden cheat panel, save reset and sound playback. Each test first builds a fresh
 * game with Game.New, then sends command strings through Game.Do and inspects Game.Data, UI
 * components and SoundManager audio sources. Restart quits and relaunches so a test can check what
 * survives a new launch, and several tests end by requiring Game.Errors to be empty.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests
{
    /// <summary>
    /// Finds the audio source of the sound entry with this name; First throws when no entry
    /// matches, so a renamed sound fails here rather than at an assertion.
    /// </summary>
    static AudioSource Source(string name)
    {
        return SoundManager.Instance.sounds.First(s => s.name == name).source;
    }

    /// <summary>
    /// Gathers the distinct font names of every loaded Text, inactive ones included, so a test can
    /// require the whole UI to use a single font after a language change.
    /// </summary>
    static string[] Fonts()
    {
        return Resources.FindObjectsOfTypeAll<Text>().Where(t => t != null).Select(t => t.font.name).Distinct().ToArray();
    }

    /// <summary>
    /// Relaunches and presses play through GameLoader, then runs one second so the loaded state and
    /// UI exist before any assertion; values set in Game.Data beforehand are expected to survive.
    /// </summary>
    static void Restart()
    {
        Game.Do("quit");
        Game.Start();
        Game.Do("call GameLoader OnPlayPressed");
        Game.Run(1f);
    }

    [Fact]
    public void SettingsSwitchSoundMusicVolumeAndLanguageWithItsFontAndShowVersionAndDebug()
    {
        Game.New();
        Game.PlayTutorialMerge();
        var ui = Game.Ui.uiSettings;
        Game.Do("call UISettings Show");
        Assert.Equal("Version 1.0.0", ui.versionText.text);
        Assert.Equal("EN", ui.locRegion.text);

        // The handler reads the toggle, so isOn is set before the call; true means muted, as the
        // next assertion shows.
        ui.soundToggle.isOn = true;
        Game.Do("call UISettings OnSoundToggleClick");
        Assert.True(Game.Data.soundMuted);
        ui.musicToggle.isOn = true;
        Game.Do("call UISettings OnMusicToggleClick");
        Assert.True(Game.Data.musicMuted);
        Assert.False(Source("music").isPlaying);
        // Muting music also disables the volume slider, and unmuting restarts the music source.
        Assert.False(ui.musicSlider.interactable);
        ui.musicToggle.isOn = false;
        Game.Do("call UISettings OnMusicToggleClick");
        Assert.True(Source("music").isPlaying);
        // Slider value 7 becomes volume 0.7, stored in the save data and applied to the music
        // source; the third argument compares to three decimals.
        ui.musicSlider.value = 7;
        Game.Do("call UISettings OnMusicSliderChanged");
        Assert.Equal(0.7f, Game.Data.musicVolume, 3);
        Assert.Equal(0.7f, Source("music").volume, 3);

        // Portuguese retranslates texts already on screen and moves every Text to FontSecond,
        // while Russian moves them all to FontMain.
        Game.Do("call UISettings SetLocPt");
        Assert.Equal(LocaleType.PT, Game.Data.locSetup);
        Assert.Equal("Versão 1.0.0", ui.versionText.text);
        Assert.Equal("Cheio!", Game.Ui.fullText.GetComponent<Text>().text);
        Assert.EndsWith("/s", Game.Ui.coinsPSValueText.text);
        Assert.Equal(new[] { "FontSecond" }, Fonts());
        Game.Do("call UISettings SetLocRu");
        Assert.Equal("Заполнено!", Game.Ui.fullText.GetComponent<Text>().text);
        Assert.Equal(new[] { "FontMain" }, Fonts());

        Game.Do("call UISettings OnDebugButtonPressed");
        Assert.Equal("creaturesArray.Length = 140\n worldData.Length = 7", ui.debugText.text);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void ChosenLanguageStaysAfterARestart()
    {
        Game.New();
        Game.PlayTutorialMerge();
        Game.Do("call UISettings Show");
        Game.Do("call UISettings SetLocDe");
        // The language is chosen before Restart and checked after, font included, so it must be
        // part of what persists.
        Restart();
        Game.Do("call UISettings Show");
        Assert.Equal("DE", Game.Ui.uiSettings.locRegion.text);
        Assert.Equal("Voll!", Game.Ui.fullText.GetComponent<Text>().text);
        Assert.Equal(new[] { "FontSecond" }, Fonts());
    }

    [Fact]
    public void SixteenClicksOpenTheCheatsThatAddMoneyCheatTheDailyAndDisconnectFacebook()
    {
        Game.New();
        Game.PlayTutorialMerge();
        Game.Do("call UISettings Show");
        // Fifteen clicks leave the panel hidden; the sixteenth opens it and logs the
        // cheat-activated event.
        for (int i = 0; i < 15; i++)
        {
            Game.Do("call UISettings OnCheatsEnablerClick");
        }
        Assert.False(Game.Ui.uiSettings.cheatPanel.activeSelf);
        Game.Do("call UISettings OnCheatsEnablerClick");
        Assert.True(Game.Ui.uiSettings.cheatPanel.activeSelf);
        Assert.Contains(Game.Log, l => l == "[DevToDev] CustomEvent cheat_activated");

        float coins = Game.Data.coins;
        int gems = Game.Data.GemsTotal;
        Game.Do("call GameController CheatSomeMoney");
        // The expected coins use the same float addition, so the exact comparison holds; the 500
        // gems are also counted in cheatedGems.
        Assert.Equal(coins + 1e10f, Game.Data.coins);
        Assert.Equal(gems + 500, Game.Data.GemsTotal);
        Assert.Equal(500, Game.Data.cheatedGems);

        Game.Do("call GameController CheatDaily");
        // CheatDaily leaves about 100 to 110 seconds on the daily reward timer.
        Assert.InRange(DailyRewardController.instance.GetSecondsLeft(), 100f, 110f);

        Game.Data.FBInfo.isLoggedIn = true;
        Game.Do("call GameController CheatDisconnectFB");
        Assert.False(Game.Data.FBInfo.isLoggedIn);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void ResetSaveDeletesTheSaveSoTheNextLaunchIsANewGame()
    {
        Game.New();
        Game.PlayTutorialMerge();
        Game.Do("call UIIngame ShowEvoShop");
        Game.Do("call UIBuyEvo Hide");
        // The save file must exist after the shop round trip so that its deletion by the reset can
        // be observed.
        Assert.True(File.Exists(Path.Combine(Game.Folder, "state.json")));
        Game.Do("call UISettings Show");
        Game.Do("call UISettings OnResetSaveButtonPressed");
        Assert.False(File.Exists(Path.Combine(Game.Folder, "state.json")));
        Game.Do("quit");
        Game.Start();
        // Unlike Restart, play is not pressed; a fresh game then sits at the first tutorial step
        // with one level-0 creature.
        Game.Run(1f);
        Assert.Equal(TutorialStep.clickEgg, Game.Data.tutorialStep);
        Assert.Equal(0, Assert.Single(Game.Creatures()).creatureLevel);
    }

    [Fact]
    public void NamedAndRandomSoundsPlayUnlessSoundIsMuted()
    {
        Game.New();
        Assert.True(Source("music").isPlaying);
        Assert.True(Source("music").loop);
        Assert.Equal(0.5f, Source("music").volume);
        // Five click sources; a tap must play exactly one of them.
        var clicks = Enumerable.Range(1, 5).Select(i => Source("bubble_click_0" + i)).ToList();

        Game.Tap(Game.Creatures()[0].gameObject);
        Assert.Single(clicks, s => s.isPlaying);
        Assert.True(Source("creature_new").isPlaying);
        Assert.False(Source("creature_new").loop);
        Game.Do("call UINewEvo CloseWindow");

        // Setting the mute flag directly and stopping every source first means any source playing
        // after the tap was started while muted.
        Game.Data.soundMuted = true;
        foreach (var s in SoundManager.Instance.sounds)
        {
            s.source.Stop();
        }
        Game.Run(1f);
        Game.Tap(Game.Creatures().First(c => c.creatureLevel == 0).gameObject);
        Assert.DoesNotContain(SoundManager.Instance.sounds, s => s.source.isPlaying);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void MusicStartsAtItsSavedVolumeWhetherSoundsAreMutedAndStaysOffWhenMuted()
    {
        Game.New();
        Game.PlayTutorialMerge();
        // Sound mute is set to show that it does not stop music or change its saved volume; only
        // musicMuted does.
        Game.Data.soundMuted = true;
        Game.Data.musicVolume = 0.3f;
        Restart();
        Assert.True(Source("music").isPlaying);
        Assert.Equal(0.3f, Source("music").volume);

        Game.Data.musicMuted = true;
        Restart();
        Assert.False(Source("music").isPlaying);
    }
}
