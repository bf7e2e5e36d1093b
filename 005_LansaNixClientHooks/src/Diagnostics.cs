/*
 * Runs text debug commands against the live Unity scene. Results go either to the [LansaNix.Diag]
 * log or to files under lansanix/dump, beside the data folder. Run splits a line into a command
 * word and its argument, then dispatches to one query: a name search with renderer details, a list
 * of top-level UI panels, a node-tree dump, a texture export, a sprite listing or a single sprite
 * export. Node queries walk Resources.FindObjectsOfTypeAll and keep only objects whose scene name
 * is not null; Path renders their hierarchy path and FileName makes names usable on disk. Texture
 * exports render through a temporary RenderTexture so that pixels can be read back, and AutoDump
 * reuses DumpTextures on a call count when an environment filter is set.
 */
using System.IO;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace LansaNix.ClientHooks;

// 调试查询：77012 消息带来的命令行在这里执行，结果写 Unity 日志（[LansaNix.Diag]）。
public static class Diagnostics
{
    /// <summary>
    /// Command lines arriving in message 77012 are dispatched through Run; results go to the Unity
    /// log tagged [LansaNix.Diag].
    /// </summary>
    public const uint MsgId = 77012;

    /// <summary>
    /// Read once, when the class is first used. An unset or empty variable leaves AutoDump doing
    /// nothing.
    /// </summary>
    static readonly string AutoDumpFilter = System.Environment.GetEnvironmentVariable("LANSANIX_DUMPTEX");
    /// <summary>
    /// Counts AutoDump calls only while a filter is set; only every 300th call dumps.
    /// </summary>
    static int _autoDumpFrame;

    public static void Run(string line)
    {
        // Splits into at most two parts, the command word and the untouched rest, so "spritepng a
        // b" gives "spritepng" and "a b". Leading spaces are dropped, and a blank or all-space
        // line returns without logging.
        var parts = line.Split(new[] { ' ' }, 2, System.StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
        {
            return;
        }
        // Any handler exception, including int.Parse failing on a bad tree depth, is logged here
        // with the whole line instead of reaching the caller. For spritepng, an exception also
        // skips the names after the failing one.
        try
        {
            // Without an argument, each command falls back to a default filter, such as "weapon"
            // for find or "icon" for sprites.
            switch (parts[0])
            {
                case "find":
                    Find(parts.Length > 1 ? parts[1] : "weapon");
                    break;
                case "panels":
                    Panels();
                    break;
                case "tree":
                    Tree(parts.Length > 1 ? parts[1] : "");
                    break;
                case "idleui":
                    NativeIdleShop.Diagnose(parts.Length > 1 ? parts[1] : "status");
                    break;
                case "dumptex":
                    DumpTextures(parts.Length > 1 ? parts[1] : "Txt");
                    break;
                case "sprites":
                    Sprites(parts.Length > 1 ? parts[1] : "icon");
                    break;
                case "spritepng":
                    // 把图集里的一个帧切出来存成 PNG（ReadPixels 从可读 RenderTexture 拷）
                    foreach (var name in (parts.Length > 1 ? parts[1] : "").Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries))
                    {
                        // Each space-separated name is exported on its own; an empty argument
                        // exports nothing.
                        SpritePng(name);
                    }
                    break;
                default:
                    Debug.Log("[LansaNix.Diag] unknown command " + line);
                    break;
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("[LansaNix.Diag] " + line + " failed: " + e);
        }
    }

    // 带坐标/尺寸的节点树，写到 lansanix/dump/tree-<名>.txt。
    static void Tree(string argument)
    {
        // The argument is "<name fragment> [depth]". For example, "tree Shop 3" roots at the first
        // node whose name contains "Shop" and prints levels 0 through 3; leaving out the depth
        // means 12.
        var words = argument.Split(' ');
        int depth = words.Length > 1 ? int.Parse(words[1]) : 12;
        // 优先找激活的节点，找不到再退到场景里任意同名节点。
        Transform root = null;
        // The first pass accepts only active nodes with a non-null scene name, so the first active
        // match wins.
        foreach (var t in Resources.FindObjectsOfTypeAll<Transform>())
        {
            if (t.gameObject.scene.name != null && t.gameObject.activeInHierarchy
                && t.name.IndexOf(words[0], System.StringComparison.OrdinalIgnoreCase) >= 0)
            {
                root = t;
                break;
            }
        }
        // The fallback pass drops the active requirement, so an inactive match is still dumped.
        root = root ?? System.Linq.Enumerable.FirstOrDefault(Resources.FindObjectsOfTypeAll<Transform>(), t => t.gameObject.scene.name != null && t.name.IndexOf(words[0], System.StringComparison.OrdinalIgnoreCase) >= 0);
        if (root == null)
        {
            Debug.Log("[LansaNix.Diag] tree " + words[0] + ": not found");
            return;
        }
        var sb = new StringBuilder();
        sb.Append(Path(root)).Append('\n');
        TreeNode(root, 0, depth, sb);
        // 落地到文件（长行日志会把树截成一行）。
        var treeDir = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Application.dataPath), "lansanix", "dump");
        Directory.CreateDirectory(treeDir);
        // Parentheses are removed before sanitizing, so "Foo(Clone)" becomes tree-FooClone.txt.
        // Repeating the same query overwrites its file.
        var treeFile = System.IO.Path.Combine(treeDir, "tree-" + FileName(words[0].Replace("(", "").Replace(")", "")) + ".txt");
        File.WriteAllText(treeFile, sb.ToString());
        Debug.Log("[LansaNix.Diag] tree " + words[0] + " -> " + treeFile);
    }

    /// <summary>
    /// Appends one indented line per node: its name, [off] when the node itself is inactive, the
    /// RectTransform anchored position and size, then a short entry for each other component. It
    /// then recurses into the children.
    /// </summary>
    static void TreeNode(Transform node, int level, int depth, StringBuilder sb)
    {
        sb.Append(' ', level * 2).Append(node.name).Append(node.gameObject.activeSelf ? "" : " [off]");
        var rt = node as RectTransform;
        if (rt != null)
        {
            sb.Append(" @").Append(rt.anchoredPosition.ToString("F0")).Append(' ').Append(rt.rect.size.ToString("F0"));
        }
        foreach (var c in node.GetComponents<Component>())
        {
            // These two component types are left out of the component summary.
            if (c is RectTransform || c is CanvasRenderer)
            {
                continue;
            }
            if (c is Image img)
            {
                sb.Append(" | img:").Append(img.sprite != null ? img.sprite.name : "-")
                    .Append(img.type == Image.Type.Sliced ? " sliced" : "")
                    .Append(" #").Append(img.color.ToString("F2"));
            }
            else if (c is TMP_Text t)
            {
                sb.Append(" | txt:\"").Append(t.text).Append("\" ").Append(t.fontSize.ToString("F0")).Append(" #").Append(t.color.ToString("F2"));
            }
            else if (c != null)
            {
                // Null entries returned by GetComponents are skipped rather than named.
                sb.Append(" | ").Append(c.GetType().Name);
            }
        }
        sb.Append('\n');
        // Lines at level == depth are still written; only their children are cut off.
        if (level >= depth)
        {
            return;
        }
        foreach (Transform child in node)
        {
            TreeNode(child, level + 1, depth, sb);
        }
    }

    /// <summary>
    /// Lists nodes whose name contains the filter (case-insensitive), with activity, layer, world
    /// position and lossy scale, followed by every renderer beneath each node.
    /// </summary>
    static void Find(string filter)
    {
        var all = Resources.FindObjectsOfTypeAll<Transform>();
        var sb = new StringBuilder();
        int n = 0;
        foreach (var t in all)
        {
            if (t.name.IndexOf(filter, System.StringComparison.OrdinalIgnoreCase) < 0 || t.gameObject.scene.name == null)
            {
                continue;
            }
            // The listing is capped at 60 nodes, so one log entry stays bounded.
            if (++n > 60)
            {
                break;
            }
            sb.Append("\n  ").Append(Path(t))
                .Append(" active=").Append(t.gameObject.activeInHierarchy)
                .Append(" layer=").Append(t.gameObject.layer)
                .Append(" pos=").Append(t.position.ToString("F2"))
                .Append(" scale=").Append(t.lossyScale.ToString("F3"));
            // Passing true includes renderers on inactive children, so hidden ones appear with
            // their enabled and visible flags.
            foreach (var r in t.GetComponentsInChildren<Renderer>(true))
            {
                sb.Append("\n      renderer ").Append(r.GetType().Name).Append(' ').Append(r.name)
                    .Append(" enabled=").Append(r.enabled).Append(" visible=").Append(r.isVisible)
                    .Append(" layer=").Append(r.gameObject.layer)
                    .Append(" bounds=").Append(r.bounds.size.ToString("F2"))
                    .Append(" mat=").Append(r.sharedMaterial != null ? r.sharedMaterial.name + "/" + (r.sharedMaterial.shader != null ? r.sharedMaterial.shader.name : "-") : "null");
            }
        }
        Debug.Log("[LansaNix.Diag] find '" + filter + "': " + n + " hit(s)" + sb);
    }

    // UI 面板：场景里激活的顶层 UI_Sys_/UI_Com_ 节点。
    static void Panels()
    {
        var sb = new StringBuilder();
        int n = 0;
        // Only active nodes with a non-null scene name whose names start with UI_Sys_ or UI_Com_
        // are considered.
        foreach (var t in Resources.FindObjectsOfTypeAll<Transform>())
        {
            if (t.gameObject.scene.name == null || !t.gameObject.activeInHierarchy)
            {
                continue;
            }
            if (!(t.name.StartsWith("UI_Sys_", System.StringComparison.Ordinal) || t.name.StartsWith("UI_Com_", System.StringComparison.Ordinal)))
            {
                continue;
            }
            // 嵌在另一个 UI_Sys_/UI_Com_ 节点下的是面板内部的子控件，跳过。
            bool inner = false;
            // Walks every ancestor, not just the parent, so a match nested at any depth below
            // another panel is skipped.
            for (var p = t.parent; p != null && !inner; p = p.parent)
            {
                inner = p.name.StartsWith("UI_Sys_", System.StringComparison.Ordinal) || p.name.StartsWith("UI_Com_", System.StringComparison.Ordinal);
            }
            if (inner)
            {
                continue;
            }
            // At most 120 panels are listed.
            if (++n > 120)
            {
                break;
            }
            sb.Append("\n  ").Append(Path(t)).Append(" children=").Append(t.childCount);
        }
        Debug.Log("[LansaNix.Diag] panels: " + n + sb);
    }

    // 自动落盘：LANSANIX_DUMPTEX=关键字 时每 300 帧把匹配的贴图 dump 到 lansanix/dump/。
    public static void AutoDump()
    {
        // The counter advances only when a filter is set, so calls 300, 600, 900 and so on run
        // DumpTextures.
        if (string.IsNullOrEmpty(AutoDumpFilter) || ++_autoDumpFrame % 300 != 0)
        {
            return;
        }
        // Failures are logged and swallowed so that the caller keeps running.
        try
        {
            DumpTextures(AutoDumpFilter);
        }
        catch (System.Exception e)
        {
            Debug.LogError("[LansaNix.Diag] autodump: " + e);
        }
    }

    // dumptex <关键字> — 列出匹配节点与其贴图, 并导出 PNG 到 lansanix/dump/ (只导前 40 个).
    static void DumpTextures(string filter)
    {
        // The dump folder is the parent of Application.dataPath joined with lansanix/dump.
        var dir = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(UnityEngine.Application.dataPath), "lansanix", "dump");
        System.IO.Directory.CreateDirectory(dir);
        var sb = new StringBuilder();
        int n = 0;
        foreach (var t in Resources.FindObjectsOfTypeAll<Transform>())
        {
            if (t.gameObject.scene.name == null || t.name.IndexOf(filter, System.StringComparison.OrdinalIgnoreCase) < 0)
            {
                continue;
            }
            // A RawImage texture wins. Otherwise the Image sprite's texture is used, which is the
            // whole texture the sprite is cut from, not just the sprite's region.
            Texture tex = null;
            var raw = t.GetComponent<RawImage>();
            if (raw != null)
            {
                tex = raw.texture;
            }
            if (tex == null)
            {
                var img = t.GetComponent<Image>();
                if (img != null && img.sprite != null)
                {
                    tex = img.sprite.texture;
                }
            }
            if (tex == null)
            {
                continue;
            }
            // n keeps counting every textured match, so the logged total can exceed the 40 that
            // are saved and listed.
            if (++n > 40)
            {
                continue;
            }
            // The texture name is sanitized for the file system, and an empty name becomes tex<n>.
            // Textures with the same name write to one file, and the last one wins.
            var safe = tex.name;
            foreach (var c in System.IO.Path.GetInvalidFileNameChars())
            {
                safe = safe.Replace(c, '_');
            }
            var file = System.IO.Path.Combine(dir, (safe.Length > 0 ? safe : "tex" + n) + ".png");
            // A failed save is written in place of the path, so the remaining matches still
            // export.
            try
            {
                SavePng(tex, file);
            }
            catch (System.Exception e)
            {
                file = "save failed: " + e.Message;
            }
            sb.Append("\n  ").Append(Path(t)).Append(" tex=").Append(tex.name).Append(' ').Append(tex.width).Append('x').Append(tex.height).Append(" -> ").Append(file);
            var im = t.GetComponent<Image>();
            if (im != null && im.sprite != null)
            {
                // The cast assumes that any node with an Image sits on a RectTransform.
                sb.Append(" sprite=").Append(im.sprite.name).Append(" rect=").Append(im.sprite.textureRect.ToString("F0")).Append(" size=").Append(((RectTransform)t).rect.size.ToString("F0")).Append(" color=").Append(im.color);
            }
        }
        Debug.Log("[LansaNix.Diag] dumptex '" + filter + "': " + n + sb);
    }

    // sprites <关键字> — 列出名字匹配的精灵：先列各图集里的切图（最多 200 个），
    // 再列已加载的 Sprite 资源（合计最多 400 个）。
    static void Sprites(string filter)
    {
        var sb = new StringBuilder();
        int n = 0;
        foreach (var atlas in Resources.FindObjectsOfTypeAll<SpriteAtlas>())
        {
            // SpriteAtlas.GetSprites fills the array with clones of the sprites, which is why
            // "(Clone)" is stripped from the printed name.
            var all = new Sprite[atlas.spriteCount];
            atlas.GetSprites(all);
            foreach (var s in all)
            {
                if (s == null || s.name.IndexOf(filter, System.StringComparison.OrdinalIgnoreCase) < 0)
                {
                    continue;
                }
                // The 200 cap breaks only the current atlas. Because n stays above 200, each later
                // atlas breaks on its first match, and the second loop can still add entries until
                // n passes 400.
                if (++n > 200)
                {
                    break;
                }
                sb.Append("\n  atlas ").Append(atlas.name).Append(": ").Append(s.name.Replace("(Clone)", ""));
                Object.Destroy(s); // GetSprites 给的是新建包装, 用完销毁
            }
        }
        // 再列已加载的 Sprite 资源本体（跳过 (Clone) 包装）及其贴图。
        foreach (var s in Resources.FindObjectsOfTypeAll<Sprite>())
        {
            // Loaded sprites whose names end in "(Clone)" are skipped, which leaves out atlas
            // copies that are still alive.
            if (s == null || s.name.IndexOf(filter, System.StringComparison.OrdinalIgnoreCase) < 0 || s.name.EndsWith("(Clone)", System.StringComparison.Ordinal))
            {
                continue;
            }
            if (++n > 400)
            {
                break;
            }
            sb.Append("\n  sprite ").Append(s.name).Append(" tex=").Append(s.texture != null ? s.texture.name : "-");
        }
        Debug.Log("[LansaNix.Diag] sprites '" + filter + "': " + n + sb);
    }

    // spritepng <名字...> — 把图集里的一个帧切出来存 lansanix/dump/<名>.png
    // (ReadPixels 只能读 RenderTexture.active)
    static void SpritePng(string name)
    {
        var sprite = FindSprite(name);
        if (sprite == null)
        {
            Debug.Log("[LansaNix.Diag] spritepng " + name + ": not found");
            return;
        }
        var tex = sprite.texture;
        var r = sprite.textureRect;
        // The whole source texture is blitted at full size into a temporary sRGB ARGB32 target,
        // and only the sprite's textureRect is read back. For example, a 64x48 sprite at (128,
        // 256) yields a 64x48 PNG.
        var rt = RenderTexture.GetTemporary(tex.width, tex.height, 0, RenderTextureFormat.ARGB32, RenderTextureReadWrite.sRGB);
        var prev = RenderTexture.active;
        Graphics.Blit(tex, rt);
        RenderTexture.active = rt;
        var copy = new Texture2D((int)r.width, (int)r.height, TextureFormat.RGBA32, false);
        copy.ReadPixels(r, 0, 0);
        copy.Apply();
        // The previous active target is restored before the temporary one is released, so
        // RenderTexture.active never points at a released texture.
        RenderTexture.active = prev;
        RenderTexture.ReleaseTemporary(rt);
        var dir = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(UnityEngine.Application.dataPath), "lansanix", "dump");
        System.IO.Directory.CreateDirectory(dir);
        var file = System.IO.Path.Combine(dir, FileName(name) + ".png");
        System.IO.File.WriteAllBytes(file, copy.EncodeToPNG());
        // The readback texture is needed only for encoding and is destroyed right after.
        Object.Destroy(copy);
        Debug.Log("[LansaNix.Diag] spritepng " + name + " " + r.ToString("F0") + " -> " + file);
    }

    // 名字精确匹配：先找已加载的 Sprite，再到各图集里取。
    internal static Sprite FindSprite(string name)
    {
        // Tries an exact, case-sensitive name match against loaded sprites first; only then asks
        // each atlas, whose GetSprite returns a clone.
        foreach (var s in Resources.FindObjectsOfTypeAll<Sprite>())
        {
            if (s.name == name)
            {
                return s;
            }
        }
        foreach (var atlas in Resources.FindObjectsOfTypeAll<SpriteAtlas>())
        {
            var s = atlas.GetSprite(name);
            if (s != null)
            {
                return s;
            }
        }
        // Returns null when neither a loaded sprite nor any atlas has the name.
        return null;
    }


    // 把一张贴图导出成 PNG（先 blit 到 sRGB 的临时 RenderTexture 再读回编码, 压缩贴图也能导）。
    internal static void SavePng(Texture tex, string file)
    {
        // ReadPixels reads from the active RenderTexture, so the texture is first blitted into a
        // same-sized temporary target and read back whole.
        var rt = RenderTexture.GetTemporary(tex.width, tex.height, 0, RenderTextureFormat.ARGB32, RenderTextureReadWrite.sRGB);
        var prev = RenderTexture.active;
        Graphics.Blit(tex, rt);
        RenderTexture.active = rt;
        var copy = new Texture2D(tex.width, tex.height, TextureFormat.RGBA32, false);
        copy.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);
        copy.Apply();
        // The previous active target is put back before the temporary one is released.
        RenderTexture.active = prev;
        RenderTexture.ReleaseTemporary(rt);
        System.IO.File.WriteAllBytes(file, copy.EncodeToPNG());
        Object.Destroy(copy);
    }

    // 文件名里不允许的字符（含路径分隔符）换成下划线。
    static string FileName(string name)
    {
        foreach (var c in System.IO.Path.GetInvalidFileNameChars())
        {
            name = name.Replace(c, '_');
        }
        return name;
    }

    /// <summary>
    /// Builds "Root/Parent/Name" by prepending each ancestor's name; for example, Leaf under
    /// Root/Mid gives Root/Mid/Leaf.
    /// </summary>
    static string Path(Transform t)
    {
        var sb = new StringBuilder(t.name);
        for (var p = t.parent; p != null; p = p.parent)
        {
            sb.Insert(0, p.name + "/");
        }
        return sb.ToString();
    }
}
