/*
 * Plays named sounds and music from the sounds array assigned in the inspector, giving each entry
 * its own AudioSource on a child object created in Awake. Lookups search the array by name, and
 * sound effects and music each respect their own mute flag in PersistentDataManager. The last
 * requested music track is remembered so that volume changes, ToggleMusic and StopSounds can act
 * on it.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    [SerializeField]
    public Sound[] sounds; 

    public static SoundManager Instance 
    {
        get
        {
            if(_instance == null)
            {
                Debug.LogError("SoundManager not present in the scene. Please add GameManager object");
            }
            return _instance; 
        }

    }
    private static SoundManager _instance = null; 
	private void Awake()
    {
        // There is no duplicate check: a later SoundManager replaces the registered one. Sources
        // are created here so that Play already works from other objects' Start.
        _instance = this; 
        _instance.Init(); 
    }

    private void Init()
    {
        for(int i = 0; i < sounds.Length; i++)
        {
            GameObject _go = new GameObject("Sound" + i + "_" + sounds[i].name, typeof(AudioSource));

            _go.transform.SetParent( this.transform);
            sounds[i].SetSource( _go.GetComponent<AudioSource>());
        }
    }

    /// <summary>
    /// Returns the first entry whose name matches, or null after logging a warning.
    /// </summary>
    private Sound getSound(string soundName)
    {
        for( int i = 0; i < sounds.Length; i++)
        {
            if( sounds[i].name == soundName)
            {
                return sounds[i]; 
            }
        }

        Debug.LogWarning( "SoundManager: No sound found (" + soundName + ")"); 

        return null; 
    }

	// Use this for initialization
	void Start () {
		
	}
	
    public void Play( string soundName)
    {
        Sound s = getSound( soundName);
        if( s != null)
        {
            if (PersistentDataManager.Instance.soundMuted == true) {
                return;
            }
			s.Play();
        }
    }

    /// <summary>
    /// Random.Range with int bounds excludes the maximum, so quantity 3 picks suffix 1, 2 or 3,
    /// giving names such as "hit2".
    /// </summary>
    public void PlayRandom(string soundName, int quantity)
    {
        Play(soundName + (Random.Range(0, quantity) + 1).ToString());
    }

    Sound lastMusic;

    public void PlayMusic(string soundName)
    {
        Sound s = getSound(soundName);
        // Stored even when the lookup fails or music is muted, so ToggleMusic can start this track
        // later. SetMusicVolume and ToggleMusic both need it to be non-null.
        lastMusic = s;
        if (s != null && !PersistentDataManager.Instance.musicMuted)
        {
            SetMusicVolume(PersistentDataManager.Instance.musicVolume);
            lastMusic.PlayMusic();
        }
    }

    public void SetMusicVolume(float vol)
    {
        lastMusic.source.volume = vol;
    }

    public void Stop( string soundName)
    {
        Sound s = getSound(soundName);
        if (s != null)
        {
            s.Stop();
        }
    }

    public void StopAll()
    {
        for (int i = 0; i < sounds.Length; i++)
        {
            sounds[i].Stop();
        }
    }

    /// <summary>
    /// Stops every entry except the remembered music track.
    /// </summary>
    public void StopSounds()
    {
        for (int i = 0; i < sounds.Length; i++)
        {
            if (sounds[i] != lastMusic)
            {
                sounds[i].Stop();
            }
        }
    }

    public void ToggleMute()
    {
    }

    public void ToggleMusic()
    {
        if (PersistentDataManager.Instance.musicMuted)
        {
            lastMusic.Stop();
        }
        else
        {
            SetMusicVolume(PersistentDataManager.Instance.musicVolume);
            lastMusic.PlayMusic();
        }
    }
}
