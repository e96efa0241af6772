/*
 * Main menu panel. On wake it caches its widgets and wires the start, shop, music and head-frame
 * buttons. Init then either writes first-run defaults (gold, music on, role_0 owned and in use,
 * level 1 needing 20 exp, a generated name) and opens the guide, or restores the saved name, level
 * and exp. PlayerPrefs holds the state shared with the shop and MusicManager, and gold is reread
 * each time the panel is enabled. The static HidePanel and BtnSoundManager helpers are also used
 * by the other panels.
 */
using UnityEngine;
using System.Collections;
public class Menu : MonoBehaviour
{
    private UIButton startBtn;           //开始按钮
    private UIButton shopBtn;            //商店
    private UIButton musicBtn;          //音乐
    private UISprite musicSprite;
    private UILabel enterNameLabel;     //命名

    private Transform playerInfo;
    private Transform headFrame;        //头部边框
    private GameObject redPoint;        //菜单红点

    private UILabel nameLabel;          //姓名
    private UILabel LvLabel;            //等级
    private UILabel expLabel;           //经验
    private UILabel goldLabel;          //金钱
    private UISlider expSlider;
    private UIButton headFrameBtn;      //头部边框按钮

    private GameObject shopFace;

    private AudioSource _audio;
    private int startCount;

    private void Awake()
    {
        startBtn = transform.Find("startBtn").GetComponent<UIButton>();       //获取游戏开始按钮
        shopBtn = transform.Find("shopBtn").GetComponent<UIButton>();       //获得商店按钮
        enterNameLabel = transform.Find("nameSprite/nameLabel").GetComponent<UILabel>();

        startBtn.onClick.Add(new EventDelegate(this, "OnStartClick"));        //开始按钮添加事件：点击
        shopBtn.onClick.Add(new EventDelegate(this, "OnShopClick"));
        shopFace = transform.parent.Find("shopFace").gameObject;


        musicBtn = transform.Find("musicBtn").GetComponent<UIButton>();
        musicBtn.onClick.Add(new EventDelegate(this, "OnMusicCLick"));
        musicSprite = musicBtn.GetComponent<UISprite>();
        _audio = transform.parent.GetComponent<AudioSource>();

        playerInfo = transform.Find("playerInfo");
        headFrame = playerInfo.Find("headFrame");
        redPoint = playerInfo.Find("redPoint").gameObject;
        nameLabel = playerInfo.Find("nameLabel").GetComponent<UILabel>();
        LvLabel = playerInfo.Find("lvLabel").GetComponent<UILabel>();
        expSlider = playerInfo.Find("expSlider").GetComponent<UISlider>();
        expLabel = playerInfo.Find("expLabel").GetComponent<UILabel>();
        goldLabel = playerInfo.Find("goldLabel").GetComponent<UILabel>();
        headFrameBtn = headFrame.GetComponent<UIButton>();
        headFrameBtn.onClick.Add(new EventDelegate(this, "OnHeadFrameClick"));

        Init();
    }

    /// <summary>
    /// Runs at the end of Awake, after every widget is cached; the saved "once" flag reads 0 when
    /// it was never written, which selects the first-run branch.
    /// </summary>
    private void Init()
    {
        if(PlayerPrefs.GetInt("once")==0)
        {
            PlayerPrefs.SetInt("gold",0);
            PlayerPrefs.SetInt("music",1);
            PlayerPrefs.SetInt("guide", 1);
            PlayerPrefs.SetInt("role_0", 1);
            PlayerPrefs.SetString("useRole", "role_0");

            PlayerPrefs.SetInt("Lv",1);
            PlayerPrefs.SetInt("exp",0);
            PlayerPrefs.SetInt("upLvNeedExp",20);

            // Called after "useRole" is set, so the default role prefab can be loaded.
            InsHeadFrame();

            string newName="游客";
            // Six random digits are appended to the prefix, and the same name goes to both labels
            // and into PlayerPrefs.
            for(int i=0;i<6;i++)
            {
                newName+=Random.Range(0, 9).ToString();
            }
            nameLabel.text=enterNameLabel.text=newName;

            PlayerPrefs.SetString("name", newName);
            PlayerPrefs.SetInt("once",1);

            // The guide panel is opened only on this first run.
            transform.parent.Find("guideFace").gameObject.SetActive(true);
        }
        else
        {
            InsHeadFrame();

            nameLabel.text=enterNameLabel.text=PlayerPrefs.GetString("name");
            LvLabel.text = "Lv." + PlayerPrefs.GetInt("Lv").ToString();
            expLabel.text = PlayerPrefs.GetInt("exp").ToString() + "/" + PlayerPrefs.GetInt("upLvNeedExp").ToString();
            // The float cast keeps the fraction: 5 exp out of 20 needed gives 0.25 rather than 0.
            expSlider.value = (float)PlayerPrefs.GetInt("exp") / PlayerPrefs.GetInt("upLvNeedExp");

        }

        // Both branches reach this point, so the background audio and the music icon follow the
        // saved flag.
        if(PlayerPrefs.GetInt("music")==0)
        {
            _audio.enabled = false;
            musicSprite.spriteName = "music_off";

        }
        else
        {
            _audio.enabled = true;
            musicSprite.spriteName="music_on";
        }
    }

    /// <summary>
    /// Refreshes gold whenever the menu reappears, for example when ShopFace reactivates it after a
    /// purchase.
    /// </summary>
    void OnEnable()
    {
        goldLabel.text=PlayerPrefs.GetInt("gold").ToString();

    }

    private void Start()
    {
        // Copies the saved flag into the shared MusicManager so that sound effects follow it.
        MusicManager._instance.music = PlayerPrefs.GetInt("music");
        
    }

    //添加头像
    public void InsHeadFrame()
    {
        // Clears the previous portrait. Destroy is deferred to the end of the frame, so childCount
        // does not shrink while this loop runs.
        for(int i=0;i<headFrame.childCount;i++)
        {
            Destroy(headFrame.GetChild(i).gameObject);
        }
        // Loads the prefab named by the saved "useRole" from the same path the shop preview uses,
        // then scales, offsets and rotates it inside the frame.
        GameObject role = Instantiate(Resources.Load("Prefab/shop/" + PlayerPrefs.GetString("useRole"), typeof(GameObject))
            , headFrame) as GameObject;
        role.transform.localScale = new Vector3(0.8f, 0.8f, 1);
        role.transform.localPosition = new Vector2(0, 3);
        role.transform.localEulerAngles = new Vector3(0, 0, -90);
    }

    private void OnHeadFrameClick()
    {
    }

    //开始按钮事件
    private void OnStartClick()
    {
        // startCount becomes 1 once the Game scene starts loading, so further clicks do nothing.
        if (startCount==1)
        {
            return;
        }
        BtnSoundManager(startBtn);

        //非法命名
        if(enterNameLabel.text==string.Empty || enterNameLabel.text.Contains(" ") || enterNameLabel.text.Length>10)
        {
            // A rejected name is replaced by this prompt in the label itself, so the player has to
            // edit the label before Start can succeed.
            enterNameLabel.text = "Enter the correct name";
            return;
        }

        PlayerPrefs.SetString("name",enterNameLabel.text);

        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Game");
        startCount = 1;
    }

    //商店按钮事件
    private void OnShopClick()
    {
        BtnSoundManager(shopBtn);
        shopFace.SetActive(true);
        // Activating the shop runs its OnEnable, which slides it in; the menu is then hidden at
        // once.
        gameObject.SetActive(false);
    }

    //音乐按钮事件
    private void OnMusicCLick()
    {
        BtnSoundManager(musicBtn);

        // The saved flag, the icon and the background AudioSource are flipped together, and the
        // new flag is then pushed to MusicManager.
        if (PlayerPrefs.GetInt("music")==0)
        {
            musicSprite.spriteName = "music_on";
            PlayerPrefs.SetInt("music",1);
            transform.parent.GetComponent<AudioSource>().enabled = true;

        }else
        {
            musicSprite.spriteName = "music_off";
            PlayerPrefs.SetInt("music", 0);
            transform.parent.GetComponent<AudioSource>().enabled = false;
        }
        MusicManager._instance.music = PlayerPrefs.GetInt("music");
    }

    /// <summary>
    /// Coroutine helper shared by the panels: it waits the given number of seconds, usually a
    /// tween's duration, then deactivates the object.
    /// </summary>
    public static IEnumerator  HidePanel(GameObject go,float time)
    {
        yield return new WaitForSeconds(time);
        go.SetActive(false);
    }

    /// <summary>
    /// The button passed in must carry a UIPlaySound component.
    /// </summary>
    public static void BtnSoundManager(UIButton btn)
    {
        // Button clicks follow the music switch: a saved "music" of 0 disables the click sound.
        if(PlayerPrefs.GetInt("music")==0)
        {
            btn.GetComponent<UIPlaySound>().enabled = false;
        }else
        {
            btn.GetComponent<UIPlaySound>().enabled = true;
        }
    }
}
