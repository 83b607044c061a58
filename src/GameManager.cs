using UnityEngine;
using DG.Tweening;

/// <summary>
/// Singleton GameManager
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Singleton variable
    /// </summary>
    private static GameManager instance;

    /// <summary>
    /// Reference Singleton
    /// </summary>
    public static GameManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Reference to AudioSource
    /// </summary>
    public AudioSource audioSourceComponent;

    /// <summary>
    /// Reference to AudioManger
    /// </summary>
    private AudioManager audioManager;
    public AudioManager AudioManager
    {
        get
        {
            return audioManager;
        }
    }

    /// <summary>
    /// Available markets of the game
    /// </summary>
    public enum Market
    {
        Bazaar,
    }
    public Market market;

    /// <summary>
    /// Available Scenes
    /// </summary>
    public enum Scene
    {
        MenuScreen,             // Displays main menu
        PackSelectorScreen,     // Displays pack seletor screen 
        LevelSelectorScreen,    // Displays level selecttor sreen
        LevelScreen,            // Displays main game
    }

    /// <summary>
    /// Available worlds containing different packs with their own wordlists + Saving each config data
    /// </summary>
    public enum World
    {
        T
    }

    /// <summary>
    /// Reference to VEventHandler (Game Event Handler)
    /// </summary>
    private VEventHandler handler;

    /// <summary>
    /// Curretn scene
    /// </summary>
    private Scene currentScene = GameManager.Scene.MenuScreen;
    /// <summary>
    /// Any assignment, even of the same scene, moves the old value into PreviousScene.
    /// </summary>
    public Scene CurrentScene
    {
        get
        {
            return currentScene;
        }
        set        // Save previous scene before assigning a new one
        {
            previousScene = currentScene;
            currentScene = value;
        }
    }
    /// <summary>
    /// Previous scene
    /// </summary>
    private Scene previousScene = GameManager.Scene.MenuScreen;
    public Scene PreviousScene
    {
        get
        {
            return previousScene;
        }
    }

    /// <summary>
    /// Boolean detecting first time launch
    /// </summary>
    private bool isFirstTime;
    /// <summary>
    /// Each read clears the stored flag, so only the first read ever returns true. Read it once and
    /// keep the result.
    /// </summary>
    public bool IsFirstTime
    {
        get
        {
            isFirstTime = PlayerPrefs.GetInt("firstTime", 1) == 1;
            PlayerPrefs.SetInt("firstTime", 0);                         // isFirstTime is only true the first time and false by calling IsFirstTime 
            return isFirstTime;
        }
    }

    /// <summary>
    /// Current world model is saved in this variable
    /// </summary>
    private WorldModel currentWorldModel;
    public WorldModel CurrentWorldModel
    {
        get
        {
            return currentWorldModel;
        }
    }


    private WorldModel tWorldModel;
    /// <summary>
    /// Define world models
    /// </summary>
    private void DefineWorldModels()
    {
        tWorldModel = new WorldModel(World.T);
        currentWorldModel = tWorldModel;
    }

    /// <summary>
    /// Coin value multipliers for caching
    /// </summary>
    private int mkpA = 11;
    private int mkpB = 44;
    private int nhA = 22;
    private int nhB = 333;

    /// <summary>
    /// Diamond value multipliers for caching
    /// </summary>
    private int ncrA = 33;
    private int ncrB = 99;
    private int bpA = 44;
    private int bpB = 888;

    /// <summary>
    /// Get cached coin value
    /// </summary>
    /// <returns>current coin value</returns>
    public int GetCoin()
    {
        // Coins are stored three times: plainly, as c*11+44 and as c*22+333. Example: 900 gives
        // 9944 and 20133. If all three agree, the plain value is returned. If only the two encoded
        // copies agree, the plain key is rewritten from them. Otherwise the balance becomes 0. A
        // new player starts with 900.
        if (!PlayerPrefs.HasKey("coin"))
        {
            SetCoin(900);
        }
        if(PlayerPrefs.GetInt("coin") == GetMkpCoin() && PlayerPrefs.GetInt("coin") == GetNhCoin())
        {
            return PlayerPrefs.GetInt("coin");
        }
        if (GetMkpCoin() == GetNhCoin())
        {
            SetCoin(GetMkpCoin());
            return GetMkpCoin();
        }
        SetCoin(0);
        return 0;
    }
    /// <summary>
    /// Get cached coin value from first backup PlayerPrefs
    /// </summary>
    /// <returns>first cached coin value</returns>
    private int GetMkpCoin()
    {
        // Integer division, so an encoded value not of the form c*11+44 still decodes, truncated.
        return (PlayerPrefs.GetInt("mkpcoin") - mkpB) / mkpA;
    }
    /// <summary>
    /// Get cached coin value from second backup PlayerPrefs
    /// </summary>
    /// <returns>second cached coin value</returns>
    private int GetNhCoin()
    {
        return (PlayerPrefs.GetInt("nhcoin") - nhB) / nhA;
    }

    /// <summary>
    /// Set coin value and cache
    /// </summary>
    /// <param name="c">coin value to be set</param>
    public void SetCoin(int c)
    {
        // All three keys must be written together, or the next GetCoin will repair or zero the
        // balance. Above 97,612,877 coins, c*22+333 overflows int.
        PlayerPrefs.SetInt("coin", c);
        PlayerPrefs.SetInt("mkpcoin", c * mkpA + mkpB);
        PlayerPrefs.SetInt("nhcoin", c * nhA + nhB);
    }
    /// <summary>
    /// Subtract coins from current coin value
    /// </summary>
    /// <param name="c">coin to be subtracted</param>
    public void SubtractCoin(int c)
    {
        // The result is not clamped, so subtracting more than the balance stores a negative value.
        SetCoin(GetCoin() - c);
    }
    /// <summary>
    /// Add coins to coin value
    /// </summary>
    /// <param name="c">coin to be added</param>
    public void AddCoin(int c)
    {
        SetCoin(GetCoin() + c);
    }

    /// <summary>
    /// How much coin is added when the level is finished
    /// </summary>
    public int LevelFinishedCoin
    {
        get
        {
            // Only world T is defined, so this gives 5.
            if(currentWorldModel == tWorldModel)
            {
                return 5;
            }
            return 8;
        }
    }
    /// <summary>
    /// How much coin should be subtracked when hintletter is called
    /// </summary>
    public int HintLetterCoin
    {
        get
        {
            return 30;
        }
    }
    /// <summary>
    /// Amount of coin added when Ad video is finished
    /// </summary>
    public int CoinForAd
    {
        get
        {
            return 25;
        }
    }

    /// <summary>
    /// Get cached diamond value
    /// </summary>
    /// <returns>current diamond value</returns>
    public int GetDiamond()
    {
        // Diamonds follow the coin scheme with c*33+99 and c*44+888. Example: the starting 2 gives
        // 165 and 976. Above 48,806,426, c*44+888 overflows int.
        if (!PlayerPrefs.HasKey("diamond"))
        {
            SetDiamond(2);
        }
        if (PlayerPrefs.GetInt("diamond") == GetNcrDiamond() && PlayerPrefs.GetInt("diamond") == GetBpDiamond())
        {
            return PlayerPrefs.GetInt("diamond");
        }
        // Both decoded copies are equal here, so returning either is the same.
        if (GetNcrDiamond() == GetBpDiamond())
        {
            SetDiamond(GetNcrDiamond());
            return GetBpDiamond();
        }
        SetDiamond(0);
        return 0;
    }
    /// <summary>
    /// Get cached diamond value from first backup PlayerPrefs
    /// </summary>
    /// <returns>first cached diamond value</returns>
    private int GetNcrDiamond()
    {
        return (PlayerPrefs.GetInt("ncrdiamond") - ncrB) / ncrA;
    }
    /// <summary>
    /// Get cached diamond value from second backup PlayerPrefs
    /// </summary>
    /// <returns>second cached diamond value</returns>
    private int GetBpDiamond()
    {
        return (PlayerPrefs.GetInt("bpdiamond") - bpB) / bpA;
    }

    /// <summary>
    /// Set diamond value and cache
    /// </summary>
    /// <param name="c">diamond value to be set</param>
    public void SetDiamond(int c)
    {
        PlayerPrefs.SetInt("diamond", c);
        PlayerPrefs.SetInt("ncrdiamond", c * ncrA + ncrB);
        PlayerPrefs.SetInt("bpdiamond", c * bpA + bpB);
    }
    /// <summary>
    /// Subtract diamonds from current diamond value
    /// </summary>
    /// <param name="c">diamonds to be subtracted</param>
    public void SubtractDiamond(int c)
    {
        SetDiamond(GetDiamond() - c);
    }
    /// <summary>
    /// Add diamonds to diamond value
    /// </summary>
    /// <param name="c">diamonds to be added</param>
    public void AddDiamond(int c)
    {
        SetDiamond(GetDiamond() + c);
    }

    /// <summary>
    /// How much diamond is added when the pack is finished
    /// </summary>
    public int PackFinishedDiamond
    {
        get
        {
            if (currentWorldModel == tWorldModel)
            {
                return 2;
            }
            return 2;
        }
    }


    /// <summary>
    /// Caled on first frame (Editor or Compiled View)
    /// </summary>
    void Awake()
    {
        // Only the first instance sets itself up. World models are defined before anything reads
        // CurrentWorldModel. Later copies loaded with a scene are destroyed.
        if (instance == null)
        {
            instance = this;

            // Create World Models as well as saving their config files
            DefineWorldModels();
            audioSourceComponent.Play();
            // Get reference to AudioManager
            audioManager = GetComponentInChildren<AudioManager>();
            DOTween.Init();
            PlayerPrefs.SetInt("numberOfAppStart", (PlayerPrefs.GetInt("numberOfAppStart", 0)) + 1);
            Amplitude amplitude = Amplitude.Instance;
            amplitude.logging = true;
            amplitude.init("AMPLITUDE_API_KEY");
            amplitude.logEvent("AppOpen");
            InitializeTapsell();
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Called after Awake method
    /// </summary>
    void Start()
    {
        handler = new VEventHandler();
        // This runs in Start, after every Awake has finished.
        Soomla.Store.SoomlaStore.Initialize(new VStoreAssetsImplementation());
    }



    //---------------------------------------START OF TAPSELL---------------------------------------//
    public static string Default_ZONE_ID = "TAPSELL_DEFAULT_ZONE_ID";
    public static string SHOP_ZONE_ID = "TAPSELL_SHOP_ZONE_ID";
    public static string XN_ZONE_ID = "TAPSELL_XN_ZONE_ID";
    public static string HOME_ZONE_ID = "TAPSELL_HOME_ZONE_ID";
    public static string GAME_ZONE_ID = "TAPSELL_GAME_ZONE_ID";
    private string appKey = "TAPSELL_APP_KEY";

    private void InitializeTapsell()
    {
        TapsellSDK.Tapsell.initialize(appKey);
    }
    private int GetTotalAdCount()
    {
        return PlayerPrefs.GetInt("TotalAdCount", 0);
    }

    private void SetTotalAdCount(int c)
    {
        PlayerPrefs.SetInt("TotalAdCount", c);
    }

    public void IncreaseTotalAdCount()
    {
        SetTotalAdCount(GetTotalAdCount() + 1);
    }

    public void Rate()
    {
        // RateCall is raised before the store opens. Once it is non-zero, UpdateItems offers the
        // rate dialog far less often.
        PlayerPrefs.SetInt("RateCall", PlayerPrefs.GetInt("RateCall") + 1);
        Amplitude.Instance.logEvent("RateInCafebazaar");
        
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        AndroidJavaClass contentUriClass = new AndroidJavaClass("android.net.Uri");

        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_EDIT"));
        // The intent is aimed at the store's package and uses its details URI for this app's
        // identifier.
        intentObject.Call<AndroidJavaObject>("setData", contentUriClass.CallStatic<AndroidJavaObject>("parse", "bazaar://details?id=" + Application.identifier));
        intentObject.Call<AndroidJavaObject>("setPackage", "com.farsitel.bazaar");

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentactivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentactivity.Call("startActivity", intentObject);
    }
    //---------------------------------------END OF TAPSELL---------------------------------------//


    private void OnApplicationQuit()
    {
		// PlayerPrefs writes are flushed to storage here on quit.
		PlayerPrefs.Save ();
    }
}
