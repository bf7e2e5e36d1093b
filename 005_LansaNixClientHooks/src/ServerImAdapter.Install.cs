namespace LansaNix.ClientHooks
{
    using System;
    using HappyEngine.Base;
    using UnityEngine;

    public sealed partial class ServerImAdapter
    {
        static int _installFrame = -1;

        // Puts the adapter in the game's chat service in place of its own IM service, once the
        // service exists. Called from the hooks the patched game runs from its first frames on,
        // at most once a frame until it is done.
        internal static void Install()
        {
            if (_installFrame == int.MaxValue || _installFrame == Time.frameCount) return;
            _installFrame = Time.frameCount;
            NW_ChatNetworkManager chat = SingletonMonoBehaviour<NW_ChatNetworkManager>.Instance;
            if (chat == null) return;
            if (!(chat.Adapter is ServerImAdapter))
            {
                chat.Adapter?.OnClear();
                chat.Adapter = new ServerImAdapter();
                Debug.Log("[LansaNix.Chat] IM over the game connection");
            }
            _installFrame = int.MaxValue;
        }

        // A reply or push goes to the game's IM layer: cmd, error and body into the array of the
        // last request, then its callback.
        void Deliver(Frame frame)
        {
            try
            {
                _requestArray?.SetInt(1, frame.Cmd);
                _requestArray?.SetInt(2, frame.Error);
                _requestArray?.SetBytes(3, frame.Body);
                _requestCallback?.Invoke();
            }
            catch (Exception ex)
            {
                Debug.LogWarning("[LansaNix.Chat] deliver " + frame.Cmd + ": " + ex.Message);
            }
        }
    }
}
