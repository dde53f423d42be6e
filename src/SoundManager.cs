/*
 * Keeps a single sound manager alive across scenes, sets up the Ak sound engine on it, and loads
 * each bank named in a text config. It then passes event posts and state changes on to the engine.
 * A second copy destroys its own object in Awake before any setup runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    private static SoundManager instance;
    public readonly string SOUND_BANKS_BASE_PATH = "Audio/GeneratedSoundBanks";
    public readonly string BANKS_DATA_CONFIG_PATH = ResourcePathInfo.CREATEROLE_CONFIG_PATH + "BanksData";

    List<uint> bankIDs = new List<uint>();

    static int MEMORY_POOL_ID = 0;

    public static SoundManager Instance
    {
        get
        {
            return instance;
        }

        private set
        {
            instance = value;
        }
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        InitAKSound();
    }

    void Update()
    {
        // Checked every frame, so the camera of a newly loaded scene also gets a listener.
        if (Camera.main.GetComponent<AkAudioListener>() == null)
        {
            Camera.main.gameObject.AddComponent<AkAudioListener>();
        }
    }

    void InitAKSound()
    {
        AkInitializer akInit = gameObject.AddComponent<AkInitializer>();
        akInit.basePath = SOUND_BANKS_BASE_PATH;
        akInit.language = "English(US)";
        akInit.defaultPoolSize = 8192;

        TextAsset bankDatas = Resources.Load<TextAsset>(BANKS_DATA_CONFIG_PATH);
        // The config names one bank per line; Trim strips stray whitespace such as a carriage
        // return, and only banks that load successfully have their IDs kept.
        string[] banks = bankDatas.text.Split('\n');
        for (int i = 0; i < banks.Length; i++)
        {
            uint bankId = 0;
            AKRESULT result = AkSoundEngine.LoadBank(banks[i].Trim(), -1, out bankId);
            if (result == AKRESULT.AK_Success)
            {
                bankIDs.Add(bankId);
            }
        }

    }
    
    public void PlaySfxEvent(string eventName)
    {
        // Events are posted on the manager's own object, so sounds are tied to it.
        AkSoundEngine.PostEvent(eventName, gameObject);
    }

    public void PlaySfxState(string stateGroupName, string stateName)
    {
        AkSoundEngine.SetState(stateGroupName, stateName);
    }
}
