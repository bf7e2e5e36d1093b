// Stand-in for the game's types that the ClientTools patches edit: the HUD image and word cells,
// the text tables (LanguageMain, LauncherLanguage), the USE_YIM switch (LA_Utils) and the voice
// adapter over the GME voice SDK (whose native calls are a device: they need gmesdk.dll).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using HappyEngine.Base;
using Obf_R;
using UnityEngine;

namespace HUDUber
{
    /// <summary>A HUD image: its sprite's texture is written into the HUD's dynamic texture.</summary>
    public class Image
    {
        public Sprite m_sprite;
        public Texture2D Dynamic;

        public Image(Sprite sprite) { m_sprite = sprite; }

        public void WriteImageToDynamic()
        {
            Texture2D source = m_sprite == null ? null : m_sprite.texture;
            if (source == null)
            {
                Dynamic = null;
                return;
            }
            Dynamic = new Texture2D(source.width, source.height);
            Dynamic.SetPixels(source.GetPixels());
            Dynamic.Apply();
        }
    }
}

/// <summary>The HUD's word cells (names over heads).</summary>
public class HUDTextHelper
{
    public readonly List<string> Cells = new List<string>();

    public void SetWordCell(int index, string kName, Color color)
    {
        while (Cells.Count <= index) Cells.Add("");
        Cells[index] = kName;
    }

    public void SetWordCell(int index, long number) => SetWordCell(index, number.ToString(), Color.white);
}

/// <summary>The game's text table by id.</summary>
public class LanguageMain
{
    public static readonly Dictionary<long, string> Texts = new Dictionary<long, string>();

    public static string Obf_gO(long id)
    {
        if (Texts.TryGetValue(id, out string text)) return text;
        return "#" + id;
    }
}

namespace HappyEngine.Runtime.NewRuntimeSystem
{
    /// <summary>The login screen's text table.</summary>
    public static class LauncherLanguage
    {
        public static readonly Dictionary<string, string> Texts = new Dictionary<string, string>();

        public static string Get(string key)
        {
            if (string.IsNullOrEmpty(key)) return "";
            if (Texts.TryGetValue(key, out string text)) return text;
            return key;
        }
    }
}

public static class LA_Utils
{
    /// <summary>USE_YIM: whether the voice chat UI is on in this build.</summary>
    public static bool Obf_f => false;
}

namespace GME
{
    /// <summary>The GME voice SDK's native entry points.</summary>
    public static class GmeNative
    {
        [DllImport("gmesdk")] public static extern IntPtr QAVSDK_Context_GetInstance();
        [DllImport("gmesdk")] public static extern int QAVSDK_Context_Init(IntPtr context, string appId, string userId);
        [DllImport("gmesdk")] public static extern int QAVSDK_Context_Uninit(IntPtr context);
        [DllImport("gmesdk")] public static extern int QAVSDK_Context_Poll(IntPtr context);
        [DllImport("gmesdk")] public static extern int QAVSDK_Room_Enter(IntPtr context, string room, byte[] auth, int length);
        [DllImport("gmesdk")] public static extern int QAVSDK_Room_Exit(IntPtr context, string room);
        [DllImport("gmesdk")] public static extern int QAVSDK_Audio_EnableMic(IntPtr context, string room, bool on);
        [DllImport("gmesdk")] public static extern int QAVSDK_Audio_EnableSpeaker(IntPtr context, string room, bool on);
        [DllImport("gmesdk")] public static extern int QAVSDK_Audio_SetVolume(IntPtr context, string room, int kind, int volume);
    }

    /// <summary>The SDK's context object.</summary>
    public class ITMGContext
    {
        internal readonly IntPtr Handle;
        ITMGContext(IntPtr handle) { Handle = handle; }
        public static ITMGContext GetInstance() => new ITMGContext(GmeNative.QAVSDK_Context_GetInstance());
    }
}

namespace NetworkLib
{
    using GME;

    /// <summary>The game's voice chat over GME; Lua's VoiceCall_Util calls it and hears back.</summary>
    public class VoiceCallAdapter
    {
        string Obf_Zeb;
        Dictionary<string, bool> Obf_zeb;
        bool Obf_CEb;
        readonly ITMGContext _context;

        public VoiceCallAdapter()
        {
            _context = ITMGContext.GetInstance();
            Obf_zeb = new Dictionary<string, bool>();
        }

        // Hands an event to Lua's VoiceCall_Util.
        void Obf_XyC(string name, object[] args)
        {
            LA_LuaManager lua = SingletonMonoBehaviour<LA_LuaManager>.Instance;
            Obf_ff module = lua == null ? null : lua.Obf_jD()?.Obf_PTA()?.Obf_RuA<Obf_ff>("VoiceCall_Util");
            if (module != null) lua.Obf_OD(module, name, args);
        }

        // After leaving all: once the last channel is gone, Lua hears it.
        void Obf_QYC()
        {
            if (Obf_CEb && Obf_zeb.Count == 0)
            {
                Obf_CEb = false;
                Obf_XyC("OnLeaveAllChannel", new object[0]);
            }
        }

        /// <summary>Init(userId).</summary>
        public bool Obf_yyC(string userId)
        {
            if (string.IsNullOrEmpty(userId)) return false;
            Obf_Zeb = userId;
            return GmeNative.QAVSDK_Context_Init(_context.Handle, "ro3", userId) == 0;
        }

        /// <summary>Forgets the user.</summary>
        public bool Obf_AYC()
        {
            Obf_Zeb = null;
            Obf_zeb.Clear();
            return GmeNative.QAVSDK_Context_Uninit(_context.Handle) == 0;
        }

        /// <summary>JoinChannel(channel, auth, role).</summary>
        public bool Obf_dYC(string channel, byte[] auth, int role)
        {
            if (channel == null) return false;
            return GmeNative.QAVSDK_Room_Enter(_context.Handle, channel, auth, auth?.Length ?? 0) == 0;
        }

        /// <summary>The SDK's answer to a join.</summary>
        public void Obf_PYC(object sender, string channel, string userId, int code, string message)
        {
            Obf_zeb[channel] = code == 0;
            Obf_XyC("OnJoinChannel", new object[] { channel, userId, code, message });
        }

        /// <summary>LeaveChannel(channel).</summary>
        public bool Obf_gYC(string channel)
        {
            if (channel == null) return false;
            return GmeNative.QAVSDK_Room_Exit(_context.Handle, channel) == 0;
        }

        /// <summary>The SDK's answer to a leave.</summary>
        public void Obf_qYC(object sender, string channel, string userId)
        {
            Obf_zeb.Remove(channel);
            Obf_XyC("OnLeaveChannel", new object[] { channel });
            Obf_QYC();
        }

        /// <summary>LeaveChannelAll().</summary>
        public bool Obf_GYC()
        {
            Obf_CEb = true;
            foreach (string channel in new List<string>(Obf_zeb.Keys)) GmeNative.QAVSDK_Room_Exit(_context.Handle, channel);
            return true;
        }

        /// <summary>Whether any channel is joined.</summary>
        public bool Obf_fYC() => GmeNative.QAVSDK_Context_Poll(_context.Handle) == 0 && Obf_zeb.Count > 0;

        public bool Obf_iYC(string channel, bool mute) => GmeNative.QAVSDK_Audio_EnableMic(_context.Handle, channel, !mute) == 0;
        public bool Obf_hYC(string channel, bool mute) => GmeNative.QAVSDK_Audio_EnableSpeaker(_context.Handle, channel, !mute) == 0;
        public bool Obf_jYC(string channel, int volume) => GmeNative.QAVSDK_Audio_SetVolume(_context.Handle, channel, 0, volume) == 0;
        public bool Obf_JYC(string channel, int volume) => GmeNative.QAVSDK_Audio_SetVolume(_context.Handle, channel, 1, volume) == 0;

        // The SDK's other calls, each of which reaches the native SDK.
        public int Obf_YyC(string key) => GmeNative.QAVSDK_Context_Poll(_context.Handle);
        public bool Obf_zyC() => GmeNative.QAVSDK_Context_Poll(_context.Handle) == 0;
        public void Obf_ZyC() => GmeNative.QAVSDK_Context_Poll(_context.Handle);
        public void Obf_aYC() => GmeNative.QAVSDK_Context_Poll(_context.Handle);
        public void Obf_CYC(string channel) => GmeNative.QAVSDK_Room_Exit(_context.Handle, channel);
        public void Obf_eYC(string channel, string userId, int kind) => GmeNative.QAVSDK_Audio_SetVolume(_context.Handle, channel, kind, 100);
        public bool Obf_FYC(string channel) => GmeNative.QAVSDK_Context_Poll(_context.Handle) == 0;
        public bool Obf_HYC(string channel) => GmeNative.QAVSDK_Audio_EnableMic(_context.Handle, channel, true) != 0;
        public bool Obf_IYC(string channel) => GmeNative.QAVSDK_Audio_EnableSpeaker(_context.Handle, channel, true) != 0;
        public int Obf_kYC(string channel) => GmeNative.QAVSDK_Audio_SetVolume(_context.Handle, channel, 0, -1);
        public int Obf_KYC(string channel) => GmeNative.QAVSDK_Audio_SetVolume(_context.Handle, channel, 1, -1);
        public bool Obf_oYC(string channel, string userId) => GmeNative.QAVSDK_Audio_EnableSpeaker(_context.Handle, channel, true) == 0;
        public bool Obf_OYC(string channel, string userId) => GmeNative.QAVSDK_Audio_EnableSpeaker(_context.Handle, channel, false) == 0;
        public string Obf_pYC(string channel, string userId) => GmeNative.QAVSDK_Context_Poll(_context.Handle).ToString();
        public int Obf_TYC(string channel) => GmeNative.QAVSDK_Context_Poll(_context.Handle);
        public int Obf_uYC() => GmeNative.QAVSDK_Context_Poll(_context.Handle);
        public int Obf_UYC() => GmeNative.QAVSDK_Context_Poll(_context.Handle);
        public void Obf_vYC(string channel) => GmeNative.QAVSDK_Context_Poll(_context.Handle);
        public void Obf_VYC(string channel) => GmeNative.QAVSDK_Context_Poll(_context.Handle);
        public void Obf_wYC(string channel) => GmeNative.QAVSDK_Context_Poll(_context.Handle);
        public void Obf_WYC(string channel) => GmeNative.QAVSDK_Context_Poll(_context.Handle);
        public void Obf_xYC(string channel) => GmeNative.QAVSDK_Context_Poll(_context.Handle);
        public void Obf_XYC(string channel) => GmeNative.QAVSDK_Context_Poll(_context.Handle);
        public int Obf_yYC(string channel) => GmeNative.QAVSDK_Context_Poll(_context.Handle);
        public int Obf_YYC(string channel, int value) => GmeNative.QAVSDK_Context_Poll(_context.Handle);
        public int Obf_zYC(string channel) => GmeNative.QAVSDK_Context_Poll(_context.Handle);
        public int Obf_ZYC() => GmeNative.QAVSDK_Context_Poll(_context.Handle);
        public int Obf_azC(string channel) => GmeNative.QAVSDK_Context_Poll(_context.Handle);
        public int Obf_AzC(string channel) => GmeNative.QAVSDK_Context_Poll(_context.Handle);
    }
}
