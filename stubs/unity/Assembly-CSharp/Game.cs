// Stand-in for the game's own managed types that the client hooks use: the Lua manager, the
// singletons, the game connection and its transport client, the chat manager with its IM adapter
// slot. The transport does no networking of its own: what the game sends is queued for the host,
// and the host hands in what arrives.
using System;
using System.Collections.Generic;
using ChatAdapters;
using HappyEngine.Base;
using Obf_R;
using UnityEngine;

namespace HappyEngine.Base
{
    /// <summary>A behaviour of which the scene holds one; Instance finds it.</summary>
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T _instance;
        public static T Instance
        {
            get
            {
                if (_instance == null) _instance = FindObjectOfType<T>();
                return _instance;
            }
        }
    }

    public delegate void OnGameMsgReceived(uint msgId, ReadOnlyMemory<byte> body);

    /// <summary>The game's transport client on the game gate connection.</summary>
    public class HappyEngineClient
    {
        /// <summary>Called for each message that arrives.</summary>
        public OnGameMsgReceived OnMsgReceived;

        /// <summary>What the game sent, oldest first, for the host to carry.</summary>
        public readonly Queue<(uint MsgId, byte[] Body)> Outbound = new Queue<(uint, byte[])>();

        public void Send(uint msgId, byte[] body) => Outbound.Enqueue((msgId, body ?? new byte[0]));

        /// <summary>A message arrives from the server.</summary>
        public void Receive(uint msgId, byte[] body) => OnMsgReceived?.Invoke(msgId, body);
    }
}

namespace ChatAdapters
{
    /// <summary>The IM service behind the game's chat.</summary>
    public interface IChatAdapter
    {
        void OnLoginLogic(string userId, string userSig);
        void OnIMSend(uint cmd, byte[] body, Action callback, LuaArrAccess array);
        void OnRegisterTokiMessageHandler(uint status, Action callback, LuaArrAccess array);
        void OnUpdate();
        void OnLogoutLogic();
        void OnClear();
    }
}

namespace Obf_R
{
    /// <summary>A Lua array handed to C# for the IM replies: items set by index from 1.</summary>
    public class LuaArrAccess
    {
        readonly Obf_ff _table;
        public LuaArrAccess(Obf_ff table) { _table = table; }
        public int Length => _table.Length;
        public void SetBytes(int index, byte[] value) => _table.RawSet((long)index, value);
        public void SetInt(int index, long value) => _table.RawSet((long)index, value);
        public void SetString(int index, string value) => _table.RawSet((long)index, value);
        public object Get(int index) => _table.Raw((long)index);
    }
}

/// <summary>The game's Lua manager: it owns the Lua environment.</summary>
public class LA_LuaManager : SingletonMonoBehaviour<LA_LuaManager>
{
    bool Obf_Fc;
    Obf_Cf Obf_Dc;

    // The environment is made when the manager starts.
    void Awake()
    {
        Obf_Dc = new Obf_Cf();
        Obf_Fc = true;
    }

    /// <summary>The Lua environment.</summary>
    public Obf_Cf Obf_jD() => Obf_Dc;

    /// <summary>Calls module[name](args...).</summary>
    public object[] Obf_OD(Obf_ff module, string name, object[] args)
    {
        Obf_Ef function = module?.Obf_RuA<Obf_Ef>(name);
        if (function == null)
        {
            Debug.LogWarning("LuaManager: " + name + " not found");
            return null;
        }
        return function.Obf_HuA(args ?? new object[0]);
    }

    /// <summary>require(name); a module that cannot be loaded gives nothing.</summary>
    public object[] Obf_MD(string name)
    {
        try { return Obf_Dc?.Obf_PTA().Obf_RuA<Obf_Ef>("require")?.Obf_HuA(name); }
        catch (Exception e)
        {
            Debug.LogWarning("LuaManager: require " + name + ": " + e.Message);
            return null;
        }
    }
}

/// <summary>The game's connection to the game gate.</summary>
public class NW_CBBNetworkManager : SingletonMonoBehaviour<NW_CBBNetworkManager>
{
    readonly HappyEngineClient _client = new HappyEngineClient();

    public HappyEngineClient GetHappyClient() => _client;

    /// <summary>Sends a message to the server; the callback, when given, takes the reply.</summary>
    public void Obf_jBd(uint msgId, byte[] body, int flag = 0, Action<byte[]> callback = null) => _client.Send(msgId, body);
}

/// <summary>The game's chat service: it drives its IM adapter each frame.</summary>
public class NW_ChatNetworkManager : SingletonMonoBehaviour<NW_ChatNetworkManager>
{
    /// <summary>The IM service in use.</summary>
    public IChatAdapter Adapter;
    public bool Started { get; private set; }

    public void OnIMStart(bool start)
    {
        Started = start;
        Debug.Log("Chat: IM " + (start ? "started" : "stopped"));
    }

    void Update() => Adapter?.OnUpdate();
}

/// <summary>The preview model renderer of the UI: camera offsets come from the delegates.</summary>
public class UIModelRenderManager : MonoBehaviour
{
    public delegate int GetCameraMaxOffset();
    public GetCameraMaxOffset GetCameraMaxNearOffset;
    public GetCameraMaxOffset GetCameraMaxFarOffset;
}
