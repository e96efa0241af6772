/*
 * Sound-effect player that survives scene loads. The first instance loads seven clips from
 * Resources and reads the saved music flag; any later instance destroys its own object.
 * SoundManager plays the clip at the given index, 0 to 6, once on the caller's AudioSource. It
 * plays nothing while music is 0, a value that Menu keeps in step with the saved setting.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {

    public static MusicManager _instance;
    private AudioClip[] clips;

    private void Awake()
    {
        if(_instance==null)
        {
            clips=new AudioClip[7];

            _instance = this;
            clips[0] = Resources.Load("Music/吐舌头音效", typeof(AudioClip)) as AudioClip;
            clips[1] = Resources.Load("Music/攻击音效", typeof(AudioClip)) as AudioClip;
            clips[2] = Resources.Load("Music/击中音效", typeof(AudioClip)) as AudioClip;
            clips[3] = Resources.Load("Music/死亡音效", typeof(AudioClip)) as AudioClip;
            clips[4] = Resources.Load("Music/吃钻石音效", typeof(AudioClip)) as AudioClip;
            clips[5] = Resources.Load("Music/胜利音效", typeof(AudioClip)) as AudioClip;
            clips[6] = Resources.Load("Music/失败音效", typeof(AudioClip)) as AudioClip;

            music = PlayerPrefs.GetInt("music");
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public int music;

    public void SoundManager(AudioSource _audio,int clipIndex)
    {
        if (music==0)
        {
            return;
        }
        else
        {
            _audio.PlayOneShot(clips[clipIndex]);
        }
    }
}
