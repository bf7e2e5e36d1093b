/*
 * Returns a texture that holds only one sprite's pixels, copying its rectangle out of the atlas
 * page with Graphics.CopyTexture, so the page does not have to be CPU-readable. A sprite with no
 * texture is first matched by name against the loaded SpriteAtlas assets, and the match is kept in
 * Bound; copies are kept in Cache, keyed by sprite. When no copy is made (rotated packing, an
 * unpacked sprite with a misaligned rect, a textureRect that throws, or a failed copy), the whole
 * page texture is returned instead. Only sprites whose names contain "guild" are logged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

namespace LansaNix.ClientHooks;

/// <summary>
/// Cuts a live, non-readable region out of a sprite atlas into a new texture.
/// </summary>
public static class SpriteRegion
{
    private static readonly Dictionary<Sprite, Texture2D> Cache = new Dictionary<Sprite, Texture2D>();
    private static readonly Dictionary<string, Sprite> Bound = new Dictionary<string, Sprite>(StringComparer.Ordinal);
    private static SpriteAtlas[] _atlases = Array.Empty<SpriteAtlas>();
    private static float _lastScan = -999f;
    private static int _logs;

    private static void Log(Sprite s, string msg)
    {
        if (s == null || s.name == null || !s.name.Contains("guild", StringComparison.OrdinalIgnoreCase))
        {
            return;
        }
        // The counter rises only for guild sprites, and the check uses the value before the
        // increment, so at most 301 lines are written.
        if (_logs++ > 300)
        {
            return;
        }
        Debug.Log("[LansaNix.SpriteRegion] " + s.name + ": " + msg);
    }

    /// <summary>
    /// Strips the "(Clone)" suffix some atlas sprites carry
    /// </summary>
    private static string CleanName(string name)
    {
        if (name == null || !name.EndsWith("(Clone)", StringComparison.Ordinal))
        {
            return name;
        }
        return name.Substring(0, name.Length - "(Clone)".Length);
    }

    /// <summary>
    /// Resolves the loaded atlas entry for a textureless sprite
    /// </summary>
    private static Sprite? BindLateAtlas(Sprite sprite)
    {
        var name = CleanName(sprite.name);
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        // A cached binding is reused only while both the sprite and its texture are still alive.
        if (Bound.TryGetValue(name, out var cached) && cached != null && cached.texture != null)
        {
            return cached;
        }
        // Pass 0 searches the atlas list from the last scan; pass 1 rescans all loaded atlases,
        // but at most once per second, so misses within that second skip the rescan.
        for (var pass = 0; pass < 2; pass++)
        {
            if (pass == 1)
            {
                if (Time.realtimeSinceStartup - _lastScan < 1f)
                {
                    break;
                }
                _lastScan = Time.realtimeSinceStartup;
                _atlases = Resources.FindObjectsOfTypeAll<SpriteAtlas>();
            }
            foreach (var atlas in _atlases)
            {
                if (atlas == null)
                {
                    continue;
                }
                var canBind = false;
                try
                {
                    // If CanBindTo throws, the atlas counts as unable to bind, but the name-prefix
                    // test below can still accept its entry.
                    canBind = atlas.CanBindTo(sprite);
                }
                catch (Exception)
                {
                }
                var entry = atlas.GetSprite(name);
                if (entry == null || entry.texture == null)
                {
                    continue;
                }
                // GetSprite returns a clone, typically named with a "(Clone)" suffix, so the
                // prefix test accepts "icon(Clone)" when the cleaned name is "icon".
                if (canBind || entry.name.StartsWith(name, StringComparison.Ordinal))
                {
                    Bound[name] = entry;
                    Log(sprite, "bound to atlas " + atlas.name + " (" + atlas.spriteCount + " sprites)");
                    return entry;
                }
            }
        }
        return null;
    }

    public static Texture2D? TextureOf(Sprite? sprite)
    {
        if (sprite == null)
        {
            return null;
        }
        var texture = sprite.texture;
        if (texture == null)
        {
            var found = BindLateAtlas(sprite);
            if (found == null)
            {
                Log(sprite, "no texture and no loaded SpriteAtlas binds it yet; retrying later");
                return null;
            }
            sprite = found;
            texture = found.texture;
        }
        Rect rect;
        try
        {
            rect = sprite.textureRect;
        }
        catch (Exception e)
        {
            Log(sprite, "textureRect unavailable (" + e.GetType().Name + "), using full page");
            return texture;
        }
        int x = Mathf.RoundToInt(rect.x), y = Mathf.RoundToInt(rect.y);
        int w = Mathf.RoundToInt(rect.width), h = Mathf.RoundToInt(rect.height);
        if (x == 0 && y == 0 && w == texture.width && h == texture.height)
        {
            return texture;
        }
        // The cache is checked only after the full-page test, so only sub-rectangles are ever
        // cached.
        if (Cache.TryGetValue(sprite, out var cached) && cached != null)
        {
            return cached;
        }
        if (sprite.packed && sprite.packingRotation != SpritePackingRotation.None)
        {
            return texture;
        }
        // Offsets are snapped down and far edges snapped up to a 4-pixel grid, capped at the page
        // size; for example x=10, w=20 gives alignedX 8 and alignedRight 32, so the copy is 24
        // pixels wide.
        if (x % 4 != 0 || y % 4 != 0 || w % 4 != 0 || h % 4 != 0)
        {
            if (!sprite.packed)
            {
                return texture;
            }
            var alignedX = x / 4 * 4;
            var alignedY = y / 4 * 4;
            var alignedRight = Mathf.Min(texture.width, (x + w + 3) / 4 * 4);
            var alignedTop = Mathf.Min(texture.height, (y + h + 3) / 4 * 4);
            x = alignedX;
            y = alignedY;
            w = alignedRight - alignedX;
            h = alignedTop - alignedY;
        }
        try
        {
            // The copy has the page's format and no mipmaps; if creation or copying throws, the
            // page is returned and nothing is cached, so the next call tries again.
            var copy = new Texture2D(w, h, texture.format, false);
            copy.name = CleanName(sprite.name);
            cached = copy;
            Graphics.CopyTexture(texture, 0, 0, x, y, w, h, cached, 0, 0, 0, 0);
        }
        catch (Exception e)
        {
            Log(sprite, "CopyTexture failed: " + e.Message);
            return texture;
        }
        Cache[sprite] = cached;
        return cached;
    }
}
