using Obf_R;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace LansaNix.ClientHooks;

/// <summary>
/// Derives a day/night colour layer from the PC clock and draws it as a
/// translucent canvas in front of the main camera.
/// </summary>
internal static class NightCycle
{
    /// <summary>
    /// DontDestroyOnLoad object in the hierarchy root.
    /// </summary>
    private const string LayerName = "LansaNix_NightLayer";

    /// <summary>
    /// Layer opacity at full night.
    /// </summary>
    private const float NightAlpha = 0.55f;

    /// <summary>
    /// Tint used at full night and as the end colour of the dusk blend; dusk starts from
    /// DuskColour.
    /// </summary>
    private static readonly Color NightColour = new Color(0.02f, 0.05f, 0.16f);
    private static readonly Color DuskColour = new Color(0.35f, 0.14f, 0.04f);
    /// <summary>
    /// Update runs at most twice a second; the hour changes too slowly for per-frame checks.
    /// </summary>
    private const float CheckSeconds = 0.5f;
    /// <summary>
    /// Caps this class's log lines for the whole session, not per scene.
    /// </summary>
    private const int MaxLogs = 60;

    private static GameObject? _layer;
    private static Canvas? _canvas;
    private static Image? _image;
    private static Camera? _camera;
    /// <summary>
    /// Switched on by a command; while off no layer is shown
    /// </summary>
    private static bool _enabled;

    /// <summary>
    /// Set with `place ...`; false hides the layer
    /// </summary>
    private static bool? _outdoor;

    /// <summary>
    /// Setting made with `nightcycle &lt;value&gt;`; null follows the clock
    /// </summary>
    private static string? _gm;

    /// <summary>
    /// Compared against realtimeSinceStartup, so the throttle keeps running while the game is
    /// paused or time-scaled.
    /// </summary>
    private static float _nextCheck;
    private static string? _lastState;
    private static string? _lastScene;
    private static int _logs;
    /// <summary>
    /// Set by any exception in Update; only a later Command clears it, so a broken scene does not
    /// log every half second.
    /// </summary>
    private static bool _failed;

    internal static void Tick()
    {
        // A failed state stops all ticking until a command clears _failed.
        if (_failed || Time.realtimeSinceStartup < _nextCheck)
        {
            return;
        }
        _nextCheck = Time.realtimeSinceStartup + CheckSeconds;
        Update();
    }

    /// <summary>
    /// "nightcycle [on|auto|&lt;hour&gt;|night|dusk|dawn|day|place &lt;where&gt;]".
    /// </summary>
    internal static void Command(string value)
    {
        // A null argument counts as "auto". Lowercasing makes "NIGHT" and "night" match the Hour
        // switch.
        value = (value ?? "auto").Trim().ToLowerInvariant();
        if (value == "on")
        {
            _enabled = true;
        }
        else if (value.StartsWith("place ", System.StringComparison.Ordinal))
        {
            // Any "place" value not ending in "outdoor" counts as indoor and hides the layer.
            var outdoor = value.EndsWith("outdoor", System.StringComparison.Ordinal);
            if (outdoor != _outdoor)
            {
                Log("place: " + (outdoor ? "town or field" : "dungeon, raid or story (no night layer)"));
            }
            _outdoor = outdoor;
        }
        else
        {
            _enabled = true;
            // Any other text, including an unparsable one, is stored; Hour falls back to the clock
            // when it neither names a phase nor parses as a number.
            _gm = value.Length == 0 || value == "auto" ? null : value;
            Log("GM setting: " + (_gm ?? "auto (clock)"));
        }
        // A command retries after an earlier failure.
        _failed = false;
        Update();
    }

    /// <summary>
    /// Shows, hides and colours the layer for the current scene and hour
    /// </summary>
    private static void Update()
    {
        try
        {
            var main = Camera.main;
            var scene = SceneManager.GetActiveScene().name;
            var hour = Hour();
            Shade(hour, out var colour, out var alpha, out var state);
            // The layer is hidden when the cycle is off, the place is explicitly indoor, there is
            // no main camera, or the scene is character creation or login. An unset _outdoor
            // (null) still shows the layer.
            var indoor = !_enabled || _outdoor == false || main == null || scene.StartsWith("sc_creator", System.StringComparison.OrdinalIgnoreCase) || scene.Contains("login", System.StringComparison.OrdinalIgnoreCase);
            var shownState = state + (indoor ? " (not shown here)" : "");
            // The threshold treats the near-zero alpha at the very end of dawn as hidden.
            if (indoor || alpha <= 0.001f)
            {
                if (_layer != null && _layer.activeSelf)
                {
                    _layer.SetActive(false);
                }
            }
            else
            {
                // Reached only when main is non-null, since a null camera sets indoor.
                Ensure(main!);
                _image!.color = new Color(colour.r, colour.g, colour.b, alpha);
                if (!_layer!.activeSelf)
                {
                    _layer.SetActive(true);
                }
            }
            // Logs only on a change of state or scene, so the half-second tick does not flood the
            // capped log.
            if (shownState == _lastState && scene == _lastScene)
            {
                return;
            }
            _lastState = shownState;
            _lastScene = scene;
            Log("map " + scene + ", clock " + hour.ToString("F2") + (_gm != null ? " (GM: " + _gm + ")" : "") + ": " + shownState + ", layer " + (alpha * 100f).ToString("F0") + "%");
        }
        catch (System.Exception e)
        {
            _failed = true;
            Log("stopped: " + e.GetType().Name + ": " + e.Message);
        }
    }

    /// <summary>
    /// Hour of day: the GM setting `night`/`dusk`/`dawn`/`day` or an hour, otherwise the local time of the PC
    /// </summary>
    private static float Hour()
    {
        switch (_gm)
        {
            case "night": return 22f;
            case "dusk": return 18f;
            case "dawn": return 5.5f;
            case "day": return 12f;
            default:
                if (_gm != null && float.TryParse(_gm, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var hour))
                {
                    // Wraps hours outside the range, e.g. 25 becomes 1 and -2 becomes 22.
                    return Mathf.Repeat(hour, 24f);
                }
                break;
        }
        var now = System.DateTime.Now;
        // For example, 18:30:00 gives 18.5.
        return now.Hour + now.Minute / 60f + now.Second / 3600f;
    }

    /// <summary>
    /// From hour of day, colour and layer strength: no layer from 6 to 17, dusk until 19, night until 5, dawn until 6
    /// </summary>
    private static void Shade(float hour, out Color colour, out float alpha, out string state)
    {
        colour = NightColour;
        if (hour >= 6f && hour < 17f)
        {
            alpha = 0f;
            state = "day";
        }
        else if (hour >= 19f || hour < 5f)
        {
            alpha = NightAlpha;
            state = "night";
        }
        else if (hour >= 17f)
        {
            // t runs 0..1 over the two dusk hours. The colour reaches night at t = 2/3 (about
            // 18:20), while alpha keeps rising from 0.15 to 0.55 until 19:00. At 18:00, t = 0.5
            // and alpha = 0.35.
            float t = (hour - 17f) / 2f;
            colour = Color.Lerp(DuskColour, NightColour, Mathf.Clamp01(t * 1.5f));
            alpha = Mathf.Lerp(0.15f, NightAlpha, t);
            state = "dusk";
        }
        else
        {
            // Reached only for 5 <= hour < 6. Alpha fades linearly from 0.55 to 0 over that hour;
            // at 5:30 it is 0.275. The colour stays the night colour.
            alpha = Mathf.Lerp(NightAlpha, 0f, hour - 5f);
            state = "dawn";
        }
    }

    /// <summary>
    /// Creates the layer on first use and attaches it to the visible camera
    /// </summary>
    private static void Ensure(Camera cam)
    {
        if (_layer == null)
        {
            _layer = new GameObject(LayerName);
            // Survives scene loads, so the layer is built once per session; only the camera
            // binding is refreshed.
            Object.DontDestroyOnLoad(_layer);
            _canvas = _layer.AddComponent<Canvas>();
            // Screen-space-camera mode makes the canvas render through the chosen camera at
            // planeDistance, so the camera's culling mask must include its layer.
            _canvas.renderMode = RenderMode.ScreenSpaceCamera;
            // A high sorting order draws the shade above other canvases on the same camera.
            _canvas.sortingOrder = 32000;
            var shade = new GameObject("Shade", typeof(RectTransform));
            shade.transform.SetParent(_layer.transform, false);
            var rect = (RectTransform)shade.transform;
            // Stretches the image over the whole canvas with zero margins.
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.offsetMin = Vector2.zero;
            rect.offsetMax = Vector2.zero;
            _image = shade.AddComponent<Image>();
            // Clicks pass through the shade to the UI below.
            _image.raycastTarget = false;
            Log("night layer made");
        }
        // Rebinds only when Camera.main has changed, for example after a scene swap.
        if (_camera == cam)
        {
            return;
        }
        _camera = cam;
        _canvas!.worldCamera = cam;
        // Places the plane just beyond the near clip so world geometry lies behind it: at least
        // 0.05 beyond near, or 1.5 times near if that is farther.
        _canvas.planeDistance = Mathf.Max(cam.nearClipPlane + 0.05f, cam.nearClipPlane * 1.5f);
        var layer = FirstLayer(cam.cullingMask);
        _layer!.layer = layer;
        _image!.gameObject.layer = layer;
        Log("night layer on camera " + cam.name + " (near " + cam.nearClipPlane.ToString("F2") + ", layer " + layer + ")");
    }

    /// <summary>
    /// Lowest layer in the camera's culling mask, so the camera renders the layer.
    /// </summary>
    private static int FirstLayer(int mask)
    {
        // Checked first so the common Default layer wins directly; the loop below would give the
        // same result.
        if ((mask & (1 << 0)) != 0)
        {
            return 0;
        }
        for (var i = 0; i < 32; i++)
        {
            if ((mask & (1 << i)) != 0)
            {
                return i;
            }
        }
        // An empty mask falls back to layer 0, which that camera does not render.
        return 0;
    }

    private static void Log(string message)
    {
        // The counter keeps increasing after the cap, but nothing more is logged.
        if (_logs++ < MaxLogs)
        {
            Debug.Log("[LansaNix.NightCycle] " + message);
        }
    }
}
