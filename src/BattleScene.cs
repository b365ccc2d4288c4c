/*
 * Holds battle data as static fields that outlive any instance. The constructor loads the basic
 * font and the sounds, so they stay null until a BattleScene is built. Pausing and resuming music
 * go straight to AudioManager.
 */
using UnityEngine;
using System.Collections.Generic;

public interface ICharacter
{
	bool isHuman();
	bool getHelmet();
	int getPlayerId();
	int getPoints();
}

/// <summary>
/// The battle's shared state that the menu and the achievements read; the battle itself is not in this source.
/// </summary>
public class BattleScene
{
	public static FFontEngine m_fontEngine_Basic;
	public static bool m_networked;
	public static List<ICharacter> m_players = new List<ICharacter>();
	public static Modes m_currentMode = Modes.Original;
	public static bool m_menuMode = true;
	public static AudioClip m_sound_title_music;
	public static AudioClip[] m_sound_spot_signature = new AudioClip[4];

	public BattleScene(Camera _uiCamera)
	{
		m_fontEngine_Basic = new FFontEngine("fonts/basic", 1000, _uiCamera, 8, false);
		m_sound_title_music = Resources.Load("sounds/title_music") as AudioClip;
		// Resource names count from 1, so slot 0 loads spot_signature_1 and slot 3 loads
		// spot_signature_4.
		for (int i = 0; i < m_sound_spot_signature.Length; i++)
		{
			m_sound_spot_signature[i] = Resources.Load("sounds/spot_signature_" + (i + 1)) as AudioClip;
		}
	}

	public static void pauseMusic()
	{
		AudioManager.pauseMusic();
	}

	public static void resumeMusic()
	{
		AudioManager.resumeMusic();
	}
}
