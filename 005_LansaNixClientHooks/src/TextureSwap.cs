using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace LansaNix.ClientHooks
{
    /// <summary>
    /// Replacement art for the client's static images: a PNG named like a texture or sprite in
    /// lansanix/textures beside the data folder takes its place. The patched RawImage.texture,
    /// Image.sprite and Image.material setters call the Map methods, and every Graphic.OnEnable
    /// calls Enabled.
    /// </summary>
    public static class TextureSwap
    {
        private static readonly Dictionary<string, Texture2D> Loaded = new Dictionary<string, Texture2D>(StringComparer.Ordinal);
        private static readonly Dictionary<Sprite, Sprite> Swapped = new Dictionary<Sprite, Sprite>();
        private static readonly Dictionary<Material, Material> Materials = new Dictionary<Material, Material>();
        private static readonly HashSet<Texture> Ours = new HashSet<Texture>();
        private static string _folder;

        private static string Folder => _folder ??= Path.Combine(Path.GetDirectoryName(Application.dataPath) ?? ".", "lansanix", "textures");

        // The replacement for a name, loaded once; null when there is none.
        private static Texture2D Load(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (Loaded.TryGetValue(name, out var cached)) return cached;
            Texture2D texture = null;
            var path = Path.Combine(Folder, name + ".png");
            if (File.Exists(path))
            {
                texture = new Texture2D(2, 2, TextureFormat.RGBA32, false) { name = name };
                if (ImageConversion.LoadImage(texture, File.ReadAllBytes(path))) Ours.Add(texture);
                else { UnityEngine.Object.Destroy(texture); texture = null; Debug.LogWarning("[LansaNix.TextureSwap] unreadable " + path); }
            }
            Loaded[name] = texture;
            return texture;
        }

        public static Texture MapTexture(Texture texture)
        {
            if (texture == null || Ours.Contains(texture)) return texture;
            return (Texture)Load(texture.name) ?? texture;
        }

        public static Sprite MapSprite(Sprite sprite)
        {
            if (sprite == null || Ours.Contains(sprite.texture)) return sprite;
            if (Swapped.TryGetValue(sprite, out var done)) return done;
            var texture = Load(sprite.name);
            // The replacement keeps the sprite's pivot and borders, over the whole new picture.
            var swap = texture == null ? sprite
                : Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height),
                    new Vector2(sprite.pivot.x / Math.Max(1f, sprite.rect.width), sprite.pivot.y / Math.Max(1f, sprite.rect.height)),
                    sprite.pixelsPerUnit, 0, SpriteMeshType.FullRect, sprite.border);
            if (swap != sprite) swap.name = sprite.name;
            Swapped[sprite] = swap;
            return swap;
        }

        public static Material MapUIMaterial(Material material)
        {
            if (material == null || material.mainTexture == null || Ours.Contains(material.mainTexture)) return material;
            if (Materials.TryGetValue(material, out var done)) return done;
            var texture = Load(material.mainTexture.name);
            var swap = texture == null ? material : new Material(material) { name = material.name, mainTexture = texture };
            Materials[material] = swap;
            return swap;
        }

        /// <summary>A graphic comes on: images set without the setters get their swap here.</summary>
        public static void Enabled(Graphic graphic)
        {
            ServerImAdapter.Install();
            switch (graphic)
            {
                case Image image when image.sprite != null:
                    var sprite = MapSprite(image.sprite);
                    if (sprite != image.sprite) image.sprite = sprite;
                    break;
                case RawImage raw when raw.texture != null:
                    var texture = MapTexture(raw.texture);
                    if (texture != raw.texture) raw.texture = texture;
                    break;
            }
        }

        /// <summary>LansaNix's own picture by name, or the fallback when there is none.</summary>
        public static Sprite Custom(string name, Sprite fallback = null)
        {
            var texture = Load(name);
            if (texture == null) return fallback;
            var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            sprite.name = name;
            return sprite;
        }
    }

    /// <summary>
    /// The HUD plates (names and marks over heads): before a plate image is written into the
    /// HUD's texture, its sprite takes its replacement art.
    /// </summary>
    public static class PlateSprites
    {
        public static void Prepare(HUDUber.Image image)
        {
            if (image?.m_sprite == null) return;
            try { image.m_sprite = TextureSwap.MapSprite(image.m_sprite); }
            catch (Exception ex) { Debug.LogWarning("[LansaNix.PlateSprites] " + ex.Message); }
        }
    }
}
