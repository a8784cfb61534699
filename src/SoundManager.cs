/*
 * Plays background music and pooled sound effects through a singleton reachable as Active that
 * survives scene loads. Start creates a fixed pool of effect AudioSources plus one music source,
 * then builds name-to-SoundClip maps from the two SoundClipList assets. Music requests go through
 * PlayBGM and PlayBGMWithFade, which either switch the clip at once or set fade fields that Update
 * advances every frame in UpdateBGMusic. Effect requests pass through overloads that turn distance
 * from a listener into volume and apply a per-clip random play rate. They end in a private routine
 * that reuses a channel, fills an idle one or takes over a busy one.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {

	private enum FadeMode { None, FadeIn, FadeOut }

	public SoundClipList backgroundMusicList;
	public SoundClipList soundClipList;

	[HideInInspector]
	public Dictionary<string, SoundClip>	bgSoundClipMap;

	private Dictionary<string, SoundClip> 	effectSoundClipMap;
	private AudioSource bgmSource;

	/// <summary>
	/// Allocated in Start with sfxChannelsNumber entries, so every effect method that indexes it
	/// assumes Start has already run.
	/// </summary>
	private AudioSource[] sfxChannel;		// play clip for each channel

	private string		lastMusicName;		// last BG music name
	/// <summary>
	/// Holds the clip to start once a fade-out finishes; UpdateBGMusic reads it when the fade-out
	/// timer expires.
	/// </summary>
	private AudioClip m_nextSoundClip;
	
	public float sfxVolume 					= 1.0f;
	public float bgmVolume 					= 1.0f;
	public static SoundManager Active 		= null;

	private string		loadingMusicName 	= null;
	private bool		isLoadingBGMusic 	= false;

	/// <summary>
	/// Shared state between PlayBGMWithFade, which arms a fade, and UpdateBGMusic, which advances
	/// it each frame; StopBGM resets the mode so the stop coroutine is not overridden.
	/// </summary>
	FadeMode			m_fadeMode 			= FadeMode.None;
	float				m_fadeOutTime 		= 0.0f;
	float				m_fadeOutTimer 		= 0.0f;
	float				m_fadeInTime 		= 0.0f;
	float				m_fadeInTimer 		= 0.0f;
	/// <summary>
	/// Set by each PlayBGM call and applied to every later Play of the music source, including the
	/// one UpdateBGMusic starts after a fade-out.
	/// </summary>
	bool				m_isLoop 			= false;

	//max sound effect channels
	int sfxChannelsNumber = 30;

    /// <summary>
    /// Static, so the setting is shared across instances and scenes; the properties below only wrap
    /// these fields.
    /// </summary>
    public static bool enableBGM = true;
    public static bool enableSFX = true;

    public bool EnableSFX
    {
        set { enableSFX = value; }
        get { return enableSFX; }
    }

    public bool EnableBGM
    {
        get { return enableBGM; }
        // Turning music off stops the source without clearing lastMusicName, so turning it back on
        // replays that track with a 0.1 s fade-in and no fade-out.
        set
        {
            if ( enableBGM && !value )
            {
                if ( bgmSource != null && bgmSource.isPlaying )
                {
                    bgmSource.Stop();
                }
            }
            else if ( !enableBGM && value )
            {
                if ( bgmSource != null ) 
                {
                    PlayBGMWithFade( lastMusicName, 0.100f, 0.0f );
                }
            }
            enableBGM = value;
        }
    }

	/// <summary>
	/// Resolves the name to a clip, falling back to a random entry of backgroundMusicList when the
	/// name is empty or unknown. A playing source either switches at once (fadeOutTime &lt;= 0) or
	/// enters FadeOut, leaving the switch to UpdateBGMusic. An idle source skips the fade-out and
	/// starts the new clip at once, at full volume or from zero in FadeIn mode.
	/// </summary>
	private void PlayBGMWithFade( string clipName, float fadeInTime, float fadeOutTime ) 
	{
		if ( bgSoundClipMap == null )
		{
			BuildDictionary();
		}

		string playClipName = null;
		SoundClipList soundClipList = backgroundMusicList;
		playClipName = clipName;
		
		SoundClip soundClip = null;
		
		if ( soundClipList != null )
		{
			int n = soundClipList.soundList.Length;
			if ( n > 0 )
			{
				if ( playClipName == string.Empty || !bgSoundClipMap.ContainsKey( playClipName ) ) 
				{
					// Range with int bounds excludes the upper bound, so idx lies in 0..n-1.
					int idx = UnityEngine.Random.Range( 0, n );
					playClipName = soundClipList.soundList[ idx ]._name;
					soundClip = soundClipList.soundList[ idx ];
				}
				else
				{
					soundClip = bgSoundClipMap[ playClipName ];
				}
			}
		}
			
		if ( playClipName == null )
		{
			Debug.Log( "[BG Music] Music not found: " + clipName );
			return;
		}
			
		// Records the requested name before the loading check, so a request made while loading
		// replaces any earlier pending name.
		loadingMusicName = playClipName;
		
		if ( isLoadingBGMusic )
		{
			return;
		}
		
		if ( bgmSource )
		{
			if ( bgmSource.isPlaying )
			{
				m_fadeOutTime 	= fadeOutTime;
				m_fadeInTime 	= fadeInTime;
				m_fadeOutTimer 	= 0.0f;
				m_fadeInTimer 	= 0.0f;

				if ( m_fadeOutTime <= 0.0f )
				{
					bgmSource.clip 	= soundClip.Clip;

					if ( m_fadeInTime <= 0.0f )
					{
						bgmSource.volume 	= bgmVolume;
						bgmSource.loop 		= m_isLoop;
						bgmSource.Play();
						m_fadeMode			= FadeMode.None;
					} 
					else
					{
						bgmSource.volume 	= 0.0f;
						bgmSource.loop 		= m_isLoop;
						bgmSource.Play();
						m_fadeMode			= FadeMode.FadeIn;	
					}
				}
				else
				{
					m_nextSoundClip 	= soundClip.Clip;
					m_fadeMode			= FadeMode.FadeOut;
				}
			}
			else
			{
				m_fadeInTime 		= fadeInTime;
				m_fadeInTimer 		= 0.0f;

				bgmSource.clip 	= soundClip.Clip;

				if ( m_fadeInTime <= 0.0f )
				{
					bgmSource.volume 	= bgmVolume;
					bgmSource.loop 		= m_isLoop;
					bgmSource.Play();
					m_fadeMode			= FadeMode.None;												
				} 
				else
				{
					bgmSource.volume 	= 0.0f;
					bgmSource.loop 		= m_isLoop;
					bgmSource.Play();
					m_fadeMode			= FadeMode.FadeIn;	
				}
			}
		}
	}

	// Use this for initialization
	void Awake()
	{
		// Only the first instance registers and persists across loads; later instances stay in
		// their scene and never become Active.
		if ( Active == null ) 
		{		
			Active 					= this;
			DontDestroyOnLoad( gameObject );
		}
	}

	void Start () {
		sfxChannel = new AudioSource[sfxChannelsNumber];
		for( int i = 0 ; i < sfxChannelsNumber ; i ++ )
		{
			// All channels and the music source are added to this same GameObject, so they share
			// its position.
			sfxChannel[i] = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
			sfxChannel[i].volume		= sfxVolume;
			sfxChannel[i].priority		= 128;
		}
			
		bgmSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		bgmSource.loop			= false;
		bgmSource.volume		= bgmVolume;
		bgmSource.playOnAwake	= false;
		// Unity plays lower priority values first, so 100 ranks music above the effect default of
		// 128.
		bgmSource.priority 		= 100;
		BuildDictionary();
	}
	
	void OnDestroy()
	{
		if ( Active == this )
		{
			Active = null;
		}
	}
	
	private void BuildDictionary()
	{
		effectSoundClipMap = new Dictionary<string, SoundClip>();
		// Names are trimmed before insertion, matching the Trim in PlaySoundEffect; on a
		// duplicate, Add throws and the first entry is kept.
		foreach ( SoundClip soundClip in soundClipList.soundList )
		{
			if ( soundClip._name == null )
			{
				Debug.LogError( "sound clip list" );
				continue;
			}
			

			try 
			{
				effectSoundClipMap.Add( soundClip._name.Trim(), soundClip );
			}
			catch 
			{
				Debug.LogError( "Duplicated sound name: " + soundClip._name );
			}

		}

		bgSoundClipMap	= new Dictionary<string, SoundClip>();

		foreach ( SoundClip soundClip in backgroundMusicList.soundList )
		{
			if ( soundClip._name == null )
			{
				continue;
			}
			
			try 
			{
				bgSoundClipMap.Add( soundClip._name.Trim(), soundClip );
			}
			catch 
			{
				Debug.LogError( "Duplicated sound name: " + soundClip._name );
			}
		}
	}

	public static bool debugForNvN = false;

	public void PlayBGM( string clipName, float fadeOutTime = 1.0f, float fadeInTime = 1.0f, bool isLoop = false ) 
	{
        // Skips music while the listener is muted unless UiLoading.IsCloseVolume is set.
        if ( AudioListener.volume == 0f && !UiLoading.IsCloseVolume )
        {
            return;
        }

        // Once an "NvNBGM" request has gone through, every later PlayBGM is ignored until StopBGM
        // clears the flag.
        if ( debugForNvN ) return;

        if ( clipName == "NvNBGM" )
        {
            debugForNvN = true;
        }

		m_isLoop = isLoop;

		lastMusicName = clipName;
					
		if ( clipName == null )
		{
			Debug.LogError( "PlayBGM name is null" );
			return;
		}

		if ( enableBGM ) 
		{
			// The arguments are passed in PlayBGMWithFade's (fadeIn, fadeOut) order.
			PlayBGMWithFade( clipName, fadeInTime, fadeOutTime );
		}
		else
		{
			// With music disabled, only the name is stored; clearing the clip and the loading
			// state leaves EnableBGM to start lastMusicName later.
			bgmSource.clip = null;
			loadingMusicName = null;
			isLoadingBGMusic = false;
		}
	}

	public void StopBGM( float _fadeTime = 0f )
	{
		if ( enableBGM ) 
		{
            debugForNvN = false;
			m_fadeMode = FadeMode.None;
			StartCoroutine( StopBGMWithFade( _fadeTime ) );
		}
	}
	
	/// <summary>
	/// Fades linearly to zero and then stops. For example, with _fadeTime 2 the volume is 0.75 ×
	/// bgmVolume after 0.5 s; with _fadeTime 0 the loop is skipped and the source stops at once.
	/// </summary>
	IEnumerator StopBGMWithFade( float _fadeTime )
	{
		if ( bgmSource != null && bgmSource.isPlaying ) 
		{
			float time = _fadeTime;
			while ( time > 0.0f )
			{
				bgmSource.volume	= ( time / _fadeTime ) * bgmVolume;				
				time -= Time.deltaTime;
				yield return null;
			}
			
			bgmSource.Stop();
		}

		loadingMusicName = null;
	}

	public void StopSoundEffect( string name )
	{

		SoundClip soundClip = null;
		if ( name != null )
		{
			// Looks up the exact key without trimming, unlike PlaySoundEffect.
			effectSoundClipMap.TryGetValue( name, out soundClip );
		}
		if ( soundClip == null )
		{
			Debug.LogError( "StopSoundEffect clip is null" );
			return ;
		}
		
		StopSoundEffect( soundClip );
		
	}

	public void StopAllSoundEffect()
	{
		if ( sfxChannel != null )
		{
			for ( int i = 0; i < sfxChannelsNumber; ++i )
			{
				if ( sfxChannel[i] != null )
				{
					sfxChannel[i].Stop();
				}
			}		
		}
	}
	
	private void StopSoundEffect( SoundClip audioToStop )
	{
		for( int i = 0 ; i < sfxChannelsNumber ; i ++ )
		{
			// Matches on the AudioClip asset name against the SoundClip's _name, stopping every
			// channel that holds that clip, whether it is playing or not.
			if( sfxChannel[i].clip != null && sfxChannel[i].clip.name == audioToStop._name )
			{
				sfxChannel[i].Stop();
			}
		}	
	}

	public AudioSource PlaySoundEffectAtPos( string name, Vector3 pos, Transform listenerPos, bool loop ) 
	{
		return PlaySoundEffectAtPos( name, pos, listenerPos, loop, false );
	}

	public AudioSource PlaySoundEffectAtPos( string name, Vector3 pos, Transform listenerPos, bool loop, bool ignoreRate )
	{
		float volume = 1.0f;

		if ( name == null || name == string.Empty ) 
		{
			return null;	
		}
		
		// Get Distance
		Vector3 listenerPosTmp 	= listenerPos.position;
		listenerPosTmp.y 		= 0.0f;
		pos.y					= 0.0f;
		
		// Height is zeroed on both points first, so only horizontal distance lowers the volume.
		float dist 				= Vector3.Distance( listenerPosTmp, pos );
		float distDiv			= 30.0f;

		if ( Spawner.Active )
		{
			if ( Spawner.Active.enemyHeroActor != null )
			{
				if ( Spawner.Active.enemyHeroActor.IsDragonBoss )
				{
					distDiv = 60.0f;
				}
			}

            if (Spawner.Active.IsLadderBattle)
            {
                distDiv = 60.0f;
            }
		}
		
		// Linear falloff clamped to [0.1, 1]. With distDiv 30, a sound 15 units away plays at 0.5;
		// at 45 units the result is -0.5, which becomes 0.1. Dragon-boss and ladder battles double
		// the range to 60.
		volume 					= ( 1.0f - ( dist / distDiv ) );
		
		if ( volume < 0.1f ) 
		{
			volume = 0.1f;
		} 
		else if ( volume > 1.0f )
		{
			volume = 1.0f;
		}

		return PlaySoundEffect( name, loop, volume * sfxVolume, ignoreRate );
	}

	public AudioSource PlaySoundEffectAtPos( string name, Vector3 pos, Transform listenerPos )
	{
		return PlaySoundEffectAtPos( name, pos, listenerPos, false, false );
	}

	public AudioSource PlaySoundEffect(string name, Vector3 pos ) 
	{
		if ( Camera.main != null )
		{
			return PlaySoundEffect( name, pos, false );
		}
		else
		{
			return null;
		}
	}

	public AudioSource PlaySoundEffect(string name, Vector3 pos, bool loop )
	{
		return PlaySoundEffect( name, pos, loop, false );
	}

	public AudioSource PlaySoundEffect(string name, Vector3 pos, bool loop, bool ignoreRate )
	{
		if ( Camera.main != null )
		{
			return PlaySoundEffectAtPos( name, pos, Camera.main.gameObject.transform, loop, ignoreRate );
		}
		else
		{
			return null;
		}
	}

	public AudioSource PlaySoundEffect(string name) 
	{
		// This overload passes sfxVolume, while the loop overload below passes 1.0.
		return PlaySoundEffect( name, false, sfxVolume );
	}

	public AudioSource PlaySoundEffect(string name, bool loop) 
	{
		return PlaySoundEffect( name, loop, 1.0f );
	}

	public AudioSource PlaySoundEffect(string name, bool loop, float volume)
	{
		return  PlaySoundEffect( name, loop, volume, false );
	}

	public AudioSource PlaySoundEffect(string name, bool loop, float volume, bool ignoreRate)
	{
		if (!enableSFX)
			return null;
		
		if (name == null)
			return null;
		
		if (name == string.Empty)
			return null;
		
		name = name.Trim();

		if ( !effectSoundClipMap.ContainsKey( name ) ) 
		{
			return null;
		}
		
		SoundClip soundClip = effectSoundClipMap[ name ];

		// The roll is 0..99 and the clip plays when the roll is at most _rate. With _rate 30,
		// rolls 0..30 play, which is 31 of 100 cases; rates of 100 or more always play.
		if ( !ignoreRate && soundClip._rate < 100 )
		{
			int playingRate = UnityEngine.Random.Range ( 0, 100 );
			if ( playingRate > soundClip._rate ) 
			{
				return null;
			}
		}

		return PlaySoundEffect( soundClip, loop, volume );
	}
	
	/// <summary>
	/// The first pass looks for a channel already holding this clip. When _repeate is 0, that
	/// channel is restarted only if idle and is returned either way, so copies never overlap. When
	/// _repeateTime is positive, a new copy goes on an idle channel once the timing check passes.
	/// Otherwise the matching channel is reused only when idle. The second pass takes the first
	/// idle channel.
	/// </summary>
	AudioSource PlaySoundEffect(SoundClip soundClip, bool loop, float volume) 
	{
		if ( enableSFX && !string.IsNullOrEmpty( soundClip._path ) )
		{
			int		loaded	= 0;							
			int 	ref_max = 0;
			
			AudioClip clip = soundClip.Clip;
			if ( clip == null )
			{
				// Loaded from Resources only when the SoundClip has no preloaded Clip.
				clip		= Resources.Load( soundClip._path ) as AudioClip;
			}
						
			for( ; loaded < sfxChannelsNumber ; loaded ++ ){

				if( sfxChannel[loaded].clip == null )
				{
					continue;
				}

				if( sfxChannel[loaded].clip.name == clip.name ){

					if( soundClip._repeate == 0 ){
						if( !sfxChannel[ loaded ].isPlaying ){
							sfxChannel[ loaded ].volume = volume;
							sfxChannel[ loaded ].Play();
						}
						return sfxChannel[loaded];
					}
					else if( soundClip._repeateTime > 0.0f )
					{
						// A new copy starts only when every playing copy is at least _repeateTime
						// seconds in. When no copy is playing, a new copy starts at once.
						float time = FindMinTimeForClip( clip.name );
						if( time >= soundClip._repeateTime || !IsClipPlaying( clip.name ) )
						{
							AudioSource audioSource = FindFreeSfxAudioSource();
							if( audioSource != null )
							{
								audioSource.clip		= clip;
								audioSource.loop		= loop;
								audioSource.priority	= soundClip._priority;
								audioSource.volume		= volume;
								audioSource.Play();
								return audioSource;
							}
						} else {
							return null;
						}
					}
					else{
						if( !sfxChannel[ loaded ].isPlaying ){
							sfxChannel[ loaded ].volume = volume;
							sfxChannel[ loaded ].Play();
							return sfxChannel[loaded];
						}
					}
				}
			}
			
			for( loaded = 0 ; loaded < sfxChannelsNumber ; loaded ++ ){
				if( sfxChannel[loaded].isPlaying == false ){
					sfxChannel[loaded].clip		= clip;
					sfxChannel[loaded].loop		= loop;
					sfxChannel[loaded].priority	= soundClip._priority;
					sfxChannel[loaded].volume 	= volume;
					sfxChannel[loaded].Play();
					return sfxChannel[loaded];
				}else{
					// Tracks the busy channel with the largest priority value, which is the least
					// important in Unity's ordering, starting from channel 0.
					if( sfxChannel[ref_max].priority < sfxChannel[loaded].priority ){
						ref_max = loaded;
					}
				}
			}
			
			if( loaded == sfxChannelsNumber )
			{
				// Reached only when every channel is busy; the tracked channel is cut off and
				// reused for the new clip.
				sfxChannel[ref_max].Stop();
				sfxChannel[ref_max].clip		= clip;
				sfxChannel[ref_max].loop		= loop;
				sfxChannel[ref_max].priority	= soundClip._priority;
				sfxChannel[ref_max].volume		= volume;
				sfxChannel[ref_max].Play();
				return sfxChannel[ref_max];
			}
			
		}
		return null;
	}	
	
	AudioSource FindFreeSfxAudioSource()
	{
		for( int loaded = 0 ; loaded < sfxChannelsNumber ; loaded ++ )
		{
			if( sfxChannel[ loaded ].isPlaying == false )
			{
				return sfxChannel[ loaded ];
			}
		}
		
		return null;
	}
	
	bool IsClipPlaying( string clipName )
	{
		for( int loaded = 0 ; loaded < sfxChannelsNumber ; loaded ++ )
		{
			if( sfxChannel[ loaded ].isPlaying && sfxChannel[ loaded ].clip != null && sfxChannel[ loaded ].clip.name == clipName )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the largest playback time among playing channels holding the clip, or 0 when none is
	/// playing.
	/// </summary>
	float FindMinTimeForClip( string clipName )
	{
		float retTime = 0.0f;
		
		
		for( int loaded = 0 ; loaded < sfxChannelsNumber ; loaded ++ )
		{
			if( sfxChannel[ loaded ].isPlaying && sfxChannel[ loaded ].clip.name == clipName )
			{
				if( retTime < sfxChannel[ loaded ].time ){
					retTime = sfxChannel[ loaded ].time;
				}
			}
		}
		
		return retTime;
	}

	void Update()
	{
		UpdateBGMusic();
	}

	/// <summary>
	/// Both fades are linear. For example, with m_fadeOutTime 1, the volume after 0.25 s is 0.75 ×
	/// bgmVolume. Each mode is entered only when its time is positive, so the divisions never use
	/// zero.
	/// </summary>
	void UpdateBGMusic()
	{
		if ( m_fadeMode == FadeMode.FadeOut )
		{
			m_fadeOutTimer += Time.deltaTime;

			bgmSource.volume = ( 1.0f - ( m_fadeOutTimer / m_fadeOutTime ) ) * bgmVolume;

			if ( m_fadeOutTimer >= m_fadeOutTime  )
			{
				// Swaps in the pending clip and restarts playback; a fade-in then runs from zero
				// volume when one was requested.
				bgmSource.clip = m_nextSoundClip;
				bgmSource.loop		= m_isLoop;
				bgmSource.Play();

				if ( m_fadeInTime > 0.0f )
				{
					m_fadeMode 		= FadeMode.FadeIn;
					m_fadeOutTimer 	= 0.0f;
					bgmSource.volume 	= 0.0f;
				}
				else
				{
					m_fadeMode 			= FadeMode.None;
					bgmSource.volume 	= bgmVolume;
				}
			}
		}
		else if ( m_fadeMode == FadeMode.FadeIn )
		{
			m_fadeInTimer += Time.deltaTime;	

			bgmSource.volume = ( m_fadeInTimer / m_fadeInTime  ) * bgmVolume;

			if ( m_fadeInTimer >= m_fadeInTime  )
			{
				m_fadeMode 		= FadeMode.None;
				m_fadeInTimer 	= 0.0f;
				
				bgmSource.volume = bgmVolume;
			}
		}	
	}
}
