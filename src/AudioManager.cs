/*
 * Sound plays through named channels. Each channel is its own AudioSource, added to Main's game
 * object the first time its name is asked for and then reused from a static dictionary. The
 * constructor must run before any static call, because creating a channel needs p_main; initialize
 * creates the music and effects channels up front.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Named sound channels, each an AudioSource on Main's game object.
/// </summary>
public class AudioManager
{
	private const string MUSIC_CHANNEL = "music1";
	private const string EFFECT_CHANNEL = "effects";

	private static Main p_main;
	private static Dictionary<string, AudioSource> m_channels = new Dictionary<string, AudioSource>();

	public AudioManager(Main _main)
	{
		p_main = _main;
	}

	public void initialize()
	{
		getChannel(MUSIC_CHANNEL);
		getChannel(EFFECT_CHANNEL);
	}

	private static AudioSource getChannel(string _channel)
	{
		AudioSource source;
		if (!m_channels.TryGetValue(_channel, out source))
		{
			source = p_main.gameObject.AddComponent<AudioSource>();
			m_channels[_channel] = source;
		}
		return source;
	}

	public static void play(string _channel, AudioClip _clip, bool _loop, float _volume)
	{
		AudioSource source = getChannel(_channel);
		source.clip = _clip;
		source.loop = _loop;
		source.volume = _volume;
		source.Play();
	}

	public static void stop(string _channel)
	{
		getChannel(_channel).Stop();
	}

	public static void setVolume(string _channel, float _volume)
	{
		getChannel(_channel).volume = _volume;
	}

	/// <summary>
	/// PlayOneShot leaves the channel's clip in place and lets effects overlap.
	/// </summary>
	public static void playEffect(AudioClip _clip, float _volume)
	{
		getChannel(EFFECT_CHANNEL).PlayOneShot(_clip, _volume);
	}

	public static void pauseMusic()
	{
		getChannel(MUSIC_CHANNEL).Pause();
	}

	public static void resumeMusic()
	{
		getChannel(MUSIC_CHANNEL).UnPause();
	}
}
