using System;
using System.IO;
using UnityEngine;

namespace LansaNix.ClientHooks {
  // Reports an install ID and a short system label once each time the main panel appears.
  public static class DeviceReport {
    private static bool _sent;

    internal static void Tick() {
      // Clearing the flag while the main panel is absent means each new appearance reports again.
      if (GameObject.Find("UI_Sys_MainPanel(Clone)") == null) { _sent = false; return; }
      if (_sent) return;
      // Set before the attempt, so a failing report is not retried until the panel appears anew.
      _sent = true;
      try {
        var body = "device:" + InstallId() + "|" + Label();
        NativeIdleShop.Request(body);
        Debug.Log("[LansaNix.Device] reported");
      } catch (Exception e) {
        Debug.LogWarning("[LansaNix.Device] " + e.Message);
      }
    }

    // A random id minted on the first run and kept in a file beside the game.
    // Never derived from hardware.
    private static string InstallId() {
      var dir = Path.Combine(Path.GetDirectoryName(Application.dataPath) ?? ".", "lansanix");
      var file = Path.Combine(dir, "device.id");
      if (File.Exists(file)) {
        var existing = File.ReadAllText(file).Trim();
        // A 32-character GUID in "N" form is reused; any other content is replaced by a fresh ID.
        if (existing.Length == 32) return existing;
      }
      var fresh = Guid.NewGuid().ToString("N");
      Directory.CreateDirectory(dir);
      File.WriteAllText(file, fresh);
      return fresh;
    }

    // "Windows 11" from Unity's "Windows 11 (10.0.26200) 64bit", plus the GPU when
    // there is one.
    private static string Label() {
      var os = SystemInfo.operatingSystem ?? "";
      var paren = os.IndexOf('(');
      // Cuts at the first parenthesis only when it is not the first character, so "Windows 11
      // (10.0.26200) 64bit" becomes "Windows 11".
      if (paren > 0) os = os.Substring(0, paren);
      os = os.Replace("64bit", "").Trim();
      var gpu = (SystemInfo.graphicsDeviceName ?? "").Trim();
      var line = gpu.Length > 0 ? os + " · " + gpu : os;
      // Capped at 80 characters, and "|" replaced because it separates the ID from the label in
      // the request.
      return (line.Length > 80 ? line.Substring(0, 80) : line).Replace("|", "/");
    }
  }
}
