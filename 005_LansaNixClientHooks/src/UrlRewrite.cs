using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace LansaNix.ClientHooks
{
    /// <summary>
    /// The client opens purchase links with Application.OpenURL. Purchase links are
    /// rewritten to the server's purchase address; while none is set, the emulator's
    /// own "not set" marker stands in and the link is not opened.
    /// </summary>
    public static class UrlRewrite
    {
        /// <summary>
        /// The marker does not start with "http", so Fix returns null and the link is not opened.
        /// </summary>
        internal static string Target() => "lansanix:purchase-url-unset";

        /// <summary>Public so the host patches can rewrite the URL as well.</summary>
        public static string Fix(string url)
        {
            // Only links containing "playgenesis" are rewritten; every other address passes
            // through unchanged.
            if (string.IsNullOrEmpty(url) || url.IndexOf("playgenesis", StringComparison.OrdinalIgnoreCase) < 0)
                return url;
            var to = Target();
            // Null means no purchase address is set; callers must not open the link.
            return to.StartsWith("http", StringComparison.OrdinalIgnoreCase) ? to : null;
        }

        /// <summary>Opens a purchase link with the rewrite applied.</summary>
        public static void Open(string url)
        {
            if (string.IsNullOrEmpty(url)) return;
            // Only the purchase link becomes the in-client shop; other addresses
            // keep the browser.
            if (url.ToLowerInvariant().Contains("playgenesis") && NativeIdleShop.Open()) return;
            var fixedUrl = Fix(url);
            // Logging is wrapped so a failure to log cannot escape from Open.
            if (fixedUrl == null) { try { Debug.Log("[LansaNix.UrlRewrite] purchase link not opened (no purchase address on this server): " + url); } catch {} return; }
            url = fixedUrl;
            // UseShellExecute is needed for the system to open the URL in the default browser.
            try { Process.Start(new ProcessStartInfo(url) { UseShellExecute = true }); }
            catch (Exception ex) { try { Debug.LogWarning("[LansaNix.UrlRewrite] could not open " + url + ": " + ex.GetType().Name + ": " + ex.Message); } catch {} }
        }
    }
}
