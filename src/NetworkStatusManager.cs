/*
 * Keeps one persistent MonoBehaviour that receives status bytes from NetworkManager and translates
 * them into EConnectionState. A relogin or reconnect state raises the public event. A connected
 * state notifies the registered listeners, resets the timer and closes the tip and waiting panels.
 */
using System;
using System.Linq;
using UnityEngine;

public class NetworkStatusManager : MonoBehaviour
{
    public static NetworkStatusManager instance;

    private float elapsedTime;
    private float connectInterval = 6;
    public EConnectionState ConnectionState { get; private set; }

    public event Action OnNeedReloginOrReconnect;
    private event Action OnNetworkConnected;

    /// <summary>
    /// 适用于客户端请求时，需要网络连接情况下
    /// </summary>
    /// <param name="onConnected"></param>
    public void RegisterOnNetworkConnectedOnce(Action onConnected)
    {
        // Registration only prevents duplicates, compared by delegate equality. Listeners stay
        // subscribed after firing until UnRegisterOnNetworkConnected removes them.
        if (OnNetworkConnected == null)
        {
            OnNetworkConnected += onConnected;
        }
        else if (!OnNetworkConnected.GetInvocationList().ToList().Contains(onConnected))
        {
            OnNetworkConnected += onConnected;
        }
    }

    public void UnRegisterOnNetworkConnected(Action onConnected)
    {
        OnNetworkConnected -= onConnected;
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            Init();
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            // Destroys later copies, so only the first instance registers a handler with
            // NetworkManager.
            Destroy(this.gameObject);
        }
    }

    private void Init()
    {
        NetworkManager.Instance.RegisterNetworkStatusProcessor(OnNetworkStatusChanged);
    }

    private void OnNetworkStatusChanged(byte status)
    {
        // An unchecked cast: a byte with no matching enum member is stored as-is and triggers
        // neither branch.
        this.ConnectionState = (EConnectionState)status;

        if (ConnectionState == EConnectionState.NEED_RELOGIN ||
        ConnectionState == EConnectionState.NEED_RECONNECT)
        {
            OnNeedReloginOrReconnect?.Invoke();
        }
        else if (ConnectionState == EConnectionState.CONNECTED)
        {
            OnNetworkConnected?.Invoke();
            elapsedTime = 0;
            TipUIManager.Instance.ClosePanel(false);
            MessageWaitingUIManager.Instance.ClosePanel();
        }
    }
}
