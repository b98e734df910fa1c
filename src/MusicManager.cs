using UnityEngine;

/// <summary>
/// The background music, made on first use and kept across scenes; fades change its volume by
/// a steady amount each second.
/// </summary>
public class MusicManager : MonoBehaviour
{
    static MusicManager instance;
    float fade;

    public static MusicManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("MusicManager");
                go.AddComponent<AudioSource>();
                instance = go.AddComponent<MusicManager>();
                DontDestroyOnLoad(go);
            }
            return instance;
        }
    }

    public void FadeStop(float seconds)
    {
        fade = -1.0f / seconds;
    }

    public void FadePlay(float seconds)
    {
        if (!base.audio.isPlaying)
        {
            base.audio.Play();
        }
        fade = 1.0f / seconds;
    }

    void Update()
    {
        if (fade == 0.0f)
        {
            return;
        }
        base.audio.volume = Mathf.Clamp(base.audio.volume + fade * Time.deltaTime, 0.0f, 1.0f);
        if (base.audio.volume == 0.0f)
        {
            base.audio.Stop();
            fade = 0.0f;
        }
        else if (base.audio.volume == 1.0f)
        {
            fade = 0.0f;
        }
    }
}
