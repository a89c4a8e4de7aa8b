/*
 * Plays sound effects on AudioSource components it adds to its own GameObject, keeps them in a
 * list, and has a timer coroutine remove each one once its duration passes. A single instance
 * lives across scene loads. Playback is gated by a PlayerPrefs flag keyed by the GameObject's
 * name. Volume is the clip's own level times a stored effects volume, and a fade coroutine can
 * lower and restore it. Global mute goes through AudioListener.pause, driven by DataHelper,
 * GameController.OnSoundSwitched and app focus.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundController : MonoBehaviour {

    private static SoundController _instance;
    private List<AudioSource> sfxSources;
    /// <summary>
    /// Maps each source to the parameters of its newest timer, so older timers can tell they are
    /// stale.
    /// </summary>
    private Hashtable sfxTimers;
    public AudioContainer audioContainer;
    private float volume_Sfx;

    public bool isSfxOn
    {
        get
        {
            // Any stored value other than "ON" turns effects off; with no stored value they are
            // on.
            if (PlayerPrefs.GetString(this.name, "ON") == "ON")
            {
                return true;
            }
            return false;
        }
    }

    public static SoundController sharedInstance()
    {
        if (_instance == null)
        {
            Debug.LogError("Sound Conroller not Initialized");
        }
        return _instance;
    }

    void Awake()
    {
        if (_instance != null)
        {
            // The duplicate's OnDestroy then removes a handler it never added, which leaves the
            // event unchanged.
            Debug.LogWarning("Multiple Sound Conroller Instance");
            Destroy(gameObject);
        }
        else
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
            
            sfxSources = new List<AudioSource>();
            sfxTimers = new Hashtable();

            addListener();
        }
    }

    void Start ()
    {
        switchSound(DataHelper.isSoundOn);
        // This is set in Start, so effects played before Start use volume 0.
        volume_Sfx = PlayerPrefs.GetFloat("AUDIO_SFX_VOLUME", 1);
    }

    void OnDestroy()
    {
        removeListener();
    }

    void addListener()
    {
        GameController.OnSoundSwitched += onSoundSwitched;
    }

    void removeListener()
    {
        GameController.OnSoundSwitched -= onSoundSwitched;
    }

    public void PlaySFX(string clip, float duration = 0, bool rewind = false, float startFrom = 0, bool isNewClip = false, string targetClipName = "", float delay = 0)
    {
        if (!isSfxOn)
        {
            return;
        }

        AudioSource source = null;

        // A source is reused unless none exists or a new one is asked for, and reusing it replaces
        // its clip.
        if (sfxSources.Count == 0 || isNewClip)
        {
            sfxSources.Add(source = gameObject.AddComponent<AudioSource>());
        }
        else
        {
            for (int i = 0; i < sfxSources.Count; i++)
            {
                // With no target name the first source is taken. Otherwise it is the first source
                // whose lowercased clip name equals the target, falling back to the first source.
                // Only the clip name is lowercased, so the target must be written in lower case to
                // match.
                if (targetClipName == string.Empty)
                {
                    source = sfxSources[0];
                    break;
                }
                if (sfxSources[i].clip.name.ToLower().Equals(targetClipName))
                {
                    source = sfxSources[i];
                    break;
                }
                if (i == sfxSources.Count - 1)
                {
                    source = sfxSources[0];
                }
            }
        }

        if (rewind)
        {
            // Rewind stops the source before its clip is swapped.
            source.Stop();
        }

        source.clip = audioContainer.getSFX(clip);

        // A source left without a clip is removed, so no listed source has a null clip.
        if (source.clip == null)
        {
            Debug.LogWarning("audioClip: " + clip + " not found");
            sfxSources.Remove(source);
            Destroy(source);
            return;
        }

        if (duration == 0)
        {
            // A zero duration means the whole clip length.
            duration = source.clip.length;
        }

        Hashtable param = new Hashtable();
        param.Add("Duration", duration);
        param.Add("AudioSource", source);

        // Every call starts its own timer; only the latest one on a source destroys it.
        sfxTimers[source] = param;
        StartCoroutine("StopAudio", param);
        
        source.time = startFrom;
        source.volume = audioContainer.getSFXvol(clip) * volume_Sfx;
        source.PlayDelayed(delay);
    }
    
    IEnumerator StopAudio(Hashtable param)
    {
        float timeRemain = 0;
        while (timeRemain < (float)param["Duration"])
        {
            timeRemain += Time.deltaTime;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        // Hashtable does not overload !=, so this compares references: a newer call's table never
        // matches, even with equal values.
        if (sfxTimers[param["AudioSource"]] != param) yield break;
        sfxTimers.Remove(param["AudioSource"]);
        sfxSources.Remove((AudioSource)param["AudioSource"]);
        // Destroy on a component removes only the AudioSource, not the GameObject.
        GameObject.Destroy((AudioSource)param["AudioSource"]);
    }

    IEnumerator WaitForSourceClipEnd(AudioSource source)
    {
        float timer = 0;
        while (timer <= source.clip.length)
        {
            timer += Time.deltaTime;
            yield return 1;
        }
        sfxSources.Remove(source);
        Destroy(source);
    }

    public void setSFXVolume(float value)
    {
        // Only sources started afterwards and later fade targets pick up the new value; sources
        // already playing keep their volume.
        volume_Sfx = value;
    }

    public void FadeInOutSFXVolume(bool isFadeIn, float fadeRatio, float fadeTime, string targetClip = "")
    {
        // This works because FadeSFX is started by name, so only one fade runs at a time.
        StopCoroutine("FadeSFX");

        Hashtable param = new Hashtable();
        param.Add("Clip", targetClip);
        param.Add("FadeDuration", fadeTime);
        param.Add("Ratio", fadeRatio);
        param.Add("FadeIn", isFadeIn);
        StartCoroutine("FadeSFX", param);    
    }

    IEnumerator FadeSFX(Hashtable param)
    {
        // The target is fixed at the start. Progress i rises by deltaTime / FadeDuration each
        // frame and each step lerps toward the target by i, so the volume nears it faster than
        // linearly. With a zero fade time the first step lerps by 0 and the loop ends.
        float target = volume_Sfx * (float)param["Ratio"];
        for (float i = 0; i < 1; i += Time.deltaTime * 1 / (float)param["FadeDuration"])
        {
            for (int j = 0; j < sfxSources.Count; j++)
            {
                // Here the clip name must match exactly, unlike the lowercase match in PlaySFX.
                if ((string)param["Clip"] == string.Empty || sfxSources[j].clip.name == (string)param["Clip"])
                {
                    sfxSources[j].volume = Mathf.Lerp(sfxSources[j].volume, target, i);
                }
            }
            yield return 1;
        }
        // A fade-out is followed by a fade-in to the base volume over one second; that fade-in
        // ends there.
        if (!(bool)param["FadeIn"])
            FadeInOutSFXVolume(true, 1, 1, (string)param["Clip"]);
    }

    /// <summary>
    /// Applies the opposite of DataHelper.isSoundOn without changing it, so repeated calls apply
    /// the same state.
    /// </summary>
    public void switchSound()
    {
        if (DataHelper.isSoundOn)
        {
            switchSound(false);
        }
        else
        {
            switchSound(true);
        }
    }

    void onSoundSwitched(bool status)
    {
        switchSound(status);
    }

    public void switchSound(bool status)
    {
        // AudioListener.pause mutes all audio, not only effects.
        AudioListener.pause = !status;
    }

    void OnApplicationFocus(bool isFocus)
    {
        // Losing focus always mutes, and regaining it restores the stored setting.
        if (isFocus)
        {
            switchSound(DataHelper.isSoundOn);
        }
        else
        {
            switchSound(false);
        }
    }
}
