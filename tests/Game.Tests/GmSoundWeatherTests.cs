/*
 * Tests the sound manager's music fade, stop, listener volume and effect channels, and the weather
 * manager's fog for day and night map scenes. BuildSoundManager builds a manager with one music
 * clip and one effect clip, then ticks once so its Start adds the audio sources. The fields
 * capture the sound switches and every fog setting when the test is built. Dispose restores them
 * and resets the listener volume to 1, which the music setting test changes.
 */
using UnityEngine;
using Xunit;

// Sound and weather
public class GmSoundWeatherTests : GameTest
{
	private readonly bool bgm = SoundManager.enableBGM;
	private readonly bool sfx = SoundManager.enableSFX;
	private readonly bool nvn = SoundManager.debugForNvN;
	private readonly FogMode fogMode = RenderSettings.fogMode;
	private readonly Color fogColor = RenderSettings.fogColor;
	private readonly float fogDensity = RenderSettings.fogDensity;
	private readonly float fogStart = RenderSettings.fogStartDistance;
	private readonly float fogEnd = RenderSettings.fogEndDistance;

	public override void Dispose()
	{
		SoundManager.enableBGM = bgm;
		SoundManager.enableSFX = sfx;
		SoundManager.debugForNvN = nvn;
		AudioListener.volume = 1f;
		RenderSettings.fogMode = fogMode;
		RenderSettings.fogColor = fogColor;
		RenderSettings.fogDensity = fogDensity;
		RenderSettings.fogStartDistance = fogStart;
		RenderSettings.fogEndDistance = fogEnd;
		base.Dispose();
	}

	private static SoundClip Clip(string name)
	{
		// Each clip gets its own AudioClip named like the clip, so tests can tell by name which
		// clip a source holds.
		return new SoundClip { _name = name, _path = "Sound/" + name, Clip = new AudioClip { name = name }, _rate = 100, _priority = 128 };
	}

	/// <summary>The sound manager as its prefab holds it: one music track and one effect.</summary>
	private static SoundManager BuildSoundManager()
	{
		GameObject host = new GameObject("SoundManager");
		// Inactive until both clip lists are set, so the manager's start-up sees them.
		host.SetActive(false);
		SoundManager sound = host.AddComponent<SoundManager>();
		sound.backgroundMusicList = Child(host, "Music").AddComponent<SoundClipList>();
		sound.backgroundMusicList.soundList = new[] { Clip("Login") };
		sound.soundClipList = Child(host, "Effects").AddComponent<SoundClipList>();
		sound.soundClipList.soundList = new[] { Clip("Click") };
		host.SetActive(true);
		EngineLoop.Tick();
		return sound;
	}

	// The music source is the one Start adds after the effect channels.
	private static AudioSource Music(SoundManager sound)
	{
		AudioSource[] sources = sound.GetComponents<AudioSource>();
		return sources[sources.Length - 1];
	}

	[Fact]
	public void MusicFadesInOverTheGivenTime()
	{
		SoundManager sound = BuildSoundManager();
		sound.PlayBGM("Login", 1f, 1f, true);
		AudioSource music = Music(sound);
		Assert.True(music.isPlaying);
		Assert.Equal("Login", music.clip.name);
		Assert.Equal(0f, music.volume);

		// Five frames of 0.1 s are half of the one-second fade, so the volume is expected at 0.5
		// within three decimals.
		EngineLoop.RunFrames(5, 0.1f);
		Assert.Equal(0.5f, music.volume, 3);
		// Six more frames bring the total to 1.1 s, past the end of the fade; the volume then
		// equals bgmVolume exactly, without overshooting it.
		EngineLoop.RunFrames(6, 0.1f);
		Assert.Equal(sound.bgmVolume, music.volume);
		Assert.True(music.loop);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// Music stopped while a new track waits for the old one to fade out stays stopped: the waiting track does not start.
	[Fact]
	public void StoppedMusicStaysStoppedWhenATrackWasWaitingForItsFadeOut()
	{
		SoundManager sound = BuildSoundManager();
		sound.PlayBGM("Login", 0f, 0f, true);
		sound.PlayBGM("Login", 1f, 1f, true);
		sound.StopBGM(0f);
		// The frames cover 1.5 s, longer than the one-second fades, so the waiting track would
		// have started by now.
		EngineLoop.RunFrames(15, 0.1f);

		Assert.False(Music(sound).isPlaying);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// The lobby applies the saved music setting to the listener; with it off no music starts.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void MusicSettingSetsTheListenerVolume(bool on)
	{
		SoundManager sound = BuildSoundManager();
		PlayerSetting.SaveMusicConfig(on);
		// Reading Instance brings the lobby manager into being if needed, and the tick lets it
		// apply the saved setting.
		_ = LobbyNetworkManager.Instance;
		EngineLoop.Tick();
		Assert.Equal(on ? 1f : 0f, AudioListener.volume);

		sound.PlayBGM("Login");
		// With the setting off, PlayBGM is expected to leave the source stopped, not merely
		// silent.
		Assert.Equal(on, Music(sound).isPlaying);
	}

	[Fact]
	public void EffectWithoutRepeatPlaysOnOneChannelOnly()
	{
		SoundManager sound = BuildSoundManager();
		AudioSource first = sound.PlaySoundEffect("Click");
		// The padded name is expected to find the same clip; since that clip is already playing
		// without repeat, the same source comes back and no second channel is used.
		AudioSource second = sound.PlaySoundEffect(" Click ");

		Assert.NotNull(first);
		Assert.Same(first, second);
		Assert.True(first.isPlaying);
		Assert.Equal("Click", first.clip.name);
		Assert.Equal(sound.sfxVolume, first.volume);
	}

	[Theory]
	[InlineData("Missing", true)]
	[InlineData("Click", false)]
	public void UnknownOrSwitchedOffEffectPlaysNothing(string name, bool effectsOn)
	{
		SoundManager sound = BuildSoundManager();
		// The Missing row keeps effects on, so only the unknown name can cause the null; the Click
		// row names a known clip, so only the switch can.
		sound.EnableSFX = effectsOn;
		Assert.Null(sound.PlaySoundEffect(name));
	}

	// The scene picked beforehand (day or night) decides the scene-effect group, whose fog the load applies.
	[Theory]
	[InlineData(WeatherUtil.DayOrNight.Day, "GmWeatherDay", FogMode.Linear, 1f, 0.2f, 0f)]
	[InlineData(WeatherUtil.DayOrNight.Night, "GmWeatherNight", FogMode.Exponential, 0f, 0f, 0.4f)]
	public void LoadedMapSceneGetsTheFogOfItsEffectGroup(WeatherUtil.DayOrNight time, string scene, FogMode mode, float r, float g, float b)
	{
		string name = WeatherManager.Inst.GetSlgSceneNameBeforeLoadScene(9501, time);
		Assert.Equal(scene, name);
		Application.LoadLevel(name);
		EngineLoop.Tick();

		Assert.Equal(mode, RenderSettings.fogMode);
		Assert.Equal(r, RenderSettings.fogColor.r, 3);
		Assert.Equal(g, RenderSettings.fogColor.g, 3);
		Assert.Equal(b, RenderSettings.fogColor.b, 3);
		// Linear fog is set by its start and end distances and exponential fog by its density, so
		// each case checks only the values its mode uses.
		if (mode == FogMode.Linear)
		{
			Assert.Equal(12f, RenderSettings.fogStartDistance);
			Assert.Equal(240f, RenderSettings.fogEndDistance);
		}
		else
		{
			Assert.Equal(0.25f, RenderSettings.fogDensity);
		}
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void OtherLevelKeepsTheFog()
	{
		// The fog is set to values neither effect group uses, so any change made by the load would
		// show.
		RenderSettings.fogMode = FogMode.ExponentialSquared;
		RenderSettings.fogColor = Color.white;
		// A day scene is picked first, but the level loaded is not that scene, so its fog must be
		// left alone.
		WeatherManager.Inst.GetSlgSceneNameBeforeLoadScene(9501, WeatherUtil.DayOrNight.Day);
		Application.LoadLevel("GmOtherScene");
		EngineLoop.Tick();

		Assert.Equal(FogMode.ExponentialSquared, RenderSettings.fogMode);
		Assert.Equal(Color.white, RenderSettings.fogColor);
	}
}
