// Stand-in for the game's running of its patched modules (see Program.cs).
using System.Text;
using ChatAdapters;
using HappyEngine.Base;
using HappyEngine.Runtime.NewRuntimeSystem;
using NetworkLib;
using Obf_R;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace Host;

public static class Game
{
    // A GM line in chat; its command comes back from the server as 77012.
    const string GmLine = "!client find Icon";

    static Wire _wire;
    static HappyEngineClient _client;

    public static int Run(Wire wire)
    {
        _wire = wire;
        // The scene: an event system, a canvas and the game's managers.
        new GameObject("EventSystem", typeof(EventSystem));
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster));
        var lua = new GameObject("LuaManager").AddComponent<LA_LuaManager>();
        var network = new GameObject("Network").AddComponent<NW_CBBNetworkManager>();
        var chat = new GameObject("Chat").AddComponent<NW_ChatNetworkManager>();
        Scripts(lua.Obf_jD());

        // A UI image comes on (Graphic.OnEnable).
        var icon = new GameObject("Icon", typeof(RectTransform), typeof(Image));
        icon.transform.SetParent(canvas.transform, false);
        Console.WriteLine("host: chat adapter " + chat.Adapter?.GetType().FullName);
        IChatAdapter im = chat.Adapter;
        if (im == null) return 1;

        // A purchase link before login, while no purchase address is set.
        Application.OpenURL("https://www.playgenesis.com/shop/recharge");

        // The login, the IM request and the frames that pump the hooks. On a server the request
        // is a GM line sent to chat (the chat request's content, field 3).
        _client = network.GetHappyClient();
        im.OnLoginLogic("1001", "sig");
        var replies = lua.Obf_jD().Obf_wTA();
        bool replied = false;
        im.OnIMSend(wire == null ? 7u : 3u, wire == null ? Encoding.UTF8.GetBytes("hello") : [0x1A, (byte)GmLine.Length, .. Encoding.ASCII.GetBytes(GmLine)], () =>
        {
            replied = true;
            var body = (byte[])replies.Obf_NuA(3L);
            Console.WriteLine("host: IM reply cmd=" + replies.Obf_NuA(1L) + " error=" + replies.Obf_NuA(2L) + " body=" + (wire == null ? Encoding.UTF8.GetString(body) : body.Length + " bytes"));
        }, new LuaArrAccess(replies));
        Frames(2);
        Console.WriteLine("host: chat started " + chat.Started);
        if (wire != null) Until(() => replied && wire.Delivered.Contains(77012));

        // The server's side: what the game sent, then its answers on the game connection.
        var client = _client;
        while (client.Outbound.Count > 0)
        {
            var (id, body) = client.Outbound.Dequeue();
            Console.WriteLine("host: game sent " + id + " (" + body.Length + " bytes)");
            if (id == 77010)
            {
                byte[] answer = new byte[8 + 2];
                BitConverter.GetBytes(BitConverter.ToUInt32(body, 0)).CopyTo(answer, 0);
                Encoding.UTF8.GetBytes("hi").CopyTo(answer, 8);
                client.Receive(77011, answer);
            }
        }
        if (wire == null) client.Receive(77012, Encoding.UTF8.GetBytes("find Icon"));
        // The idle shop's tip, which this server does not send.
        client.Receive(77031, Encoding.UTF8.GetBytes("{\"kind\":\"tip\",\"message\":\"Bem-vindo ao servidor\"}"));

        // Text on a label too small for it, and the login screen's and the game's texts.
        var label = new GameObject("Label", typeof(RectTransform), typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        label.transform.SetParent(canvas.transform, false);
        label.rectTransform.sizeDelta = new Vector2(160, 40);
        label.fontSize = 20;
        label.text = "确定";
        Console.WriteLine("host: label '" + label.text + "' at " + label.fontSize);
        Frames(40);
        Console.WriteLine("host: label '" + label.text + "' fits at " + label.fontSize + " (auto-size " + label.enableAutoSizing + ")");
        // A label from a prefab: its text is loaded as it was saved, before its Awake.
        typeof(TMP_Text).GetField("m_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(label, "登录");
        Console.WriteLine("host: prefab label '" + UnityEngine.Object.Instantiate(label).text + "'");
        LauncherLanguage.Texts["login"] = "登录";
        LanguageMain.Texts[5001] = "确定";
        var cells = new HUDTextHelper();
        cells.SetWordCell(0, "确定", Color.white);
        Console.WriteLine("host: login '" + LauncherLanguage.Get("login") + "' text 5001 '" + LanguageMain.Obf_gO(5001) + "' HUD cell '" + cells.Cells[0] + "'");

        // A HUD plate whose sprite is packed in an atlas page of 64x64.
        var page = new Texture2D(64, 64);
        var plate = Sprite.Packed("plate_guild", new Rect(16, 16, 32, 32));
        new SpriteAtlas("hud_plates", page, plate);
        var hud = new HUDUber.Image(plate);
        hud.WriteImageToDynamic();
        Console.WriteLine("host: HUD plate written " + (hud.Dynamic == null ? "nothing" : hud.Dynamic.width + "x" + hud.Dynamic.height));

        // Pictures the game sets, and the voice switch it reads.
        var banner = new GameObject("Banner", typeof(RectTransform), typeof(RawImage)).GetComponent<RawImage>();
        banner.texture = new Texture2D(8, 8) { name = "login_bg" };
        var logo = new GameObject("Logo", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        var sprite = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), new Vector2(0.5f, 0.5f));
        sprite.name = "login_logo";
        logo.sprite = sprite;
        logo.material = new Material(Shader.Find("UI/Default")) { mainTexture = new Texture2D(8, 8) { name = "login_bg" } };
        Console.WriteLine("host: banner " + banner.texture.width + " logo " + logo.sprite.texture.width + " material " + logo.material.mainTexture.width + " voice UI " + LA_Utils.Obf_f);

        // Voice: the game's voice adapter as Lua's VoiceCall_Util drives it, mic and speaker
        // muted (the sound devices are the game machine's).
        // On a server the channel is the role's team.
        if (wire != null) Until(() => wire.Team != null);
        string channel = wire?.Team ?? "101";
        var voice = new VoiceCallAdapter();
        voice.Obf_yyC("1001");
        voice.Obf_dYC(channel, null, 0);
        voice.Obf_iYC(channel, true);
        voice.Obf_hYC(channel, true);
        voice.Obf_jYC(channel, 80);
        voice.Obf_JYC(channel, 60);
        Console.WriteLine("host: voice joined any " + voice.Obf_fYC());
        Frames(2);
        while (client.Outbound.Count > 0) Console.WriteLine("host: game sent " + client.Outbound.Dequeue().MsgId);
        // The relay's ticket, the handshake and the join.
        if (wire != null) Until(() => wire.Delivered.Contains(77016));
        if (wire != null) Frames(50, 20);
        voice.Obf_gYC(channel);
        Frames(wire != null ? 10 : 1, 20);
        im.OnLogoutLogic();
        im.OnClear();
        return 0;
    }

    // Frames; on a server the connection is carried after each.
    static void Frames(int count, int milliseconds = 0)
    {
        for (int i = 0; i < count; i++)
        {
            MonoBehaviour.RunFrame();
            _wire?.Carry(_client);
            Thread.Sleep(milliseconds);
        }
    }

    // Frames until the server's side has come, for at most ten seconds.
    static void Until(Func<bool> done)
    {
        for (int i = 0; i < 500 && !done(); i++) Frames(1, 20);
    }

    // The game's Lua scripts: the modules and helpers the hooks look up.
    static void Scripts(Obf_Cf env)
    {
        var global = env.Obf_PTA();
        Obf_ff Table(params (string Key, object Value)[] fields)
        {
            var table = env.Obf_wTA();
            foreach (var (key, value) in fields) table.Obf_ouA(key, value);
            return table;
        }
        Obf_Ef Print(string what) => new(env, args =>
        {
            Console.WriteLine("lua: " + what + "(" + string.Join(", ", args.Skip(what.Contains(':') ? 1 : 0).Select(a => a?.ToString() ?? "nil")) + ")");
            return [];
        });
        var loaded = global.Obf_LuA<Obf_ff>("package.loaded");
        global.Obf_ouA("LC_ItemShowHelper", Table());
        loaded.Obf_ouA("lc_itemshowfunc", Table());
        loaded.Obf_ouA("lc_cardshowfunc", Table(("GetCardType", Print("GetCardType")), ("GetCardStar", Print("GetCardStar"))));
        loaded.Obf_ouA("publicparamconfig", Table());
        global.Obf_ouA("LC_TipHelper", Table(("PopCommonTips", Print("LC_TipHelper.PopCommonTips"))));
        global.Obf_ouA("VoiceCall_Util", Table(("OnJoinChannel", Print("VoiceCall_Util.OnJoinChannel")),
            ("OnLeaveChannel", Print("VoiceCall_Util.OnLeaveChannel")), ("OnLeaveAllChannel", Print("VoiceCall_Util.OnLeaveAllChannel"))));
        global.Obf_ouA("Lua_UIManagerNewIns", Table(("OpenPanel", Print("UIManager:OpenPanel")), ("OpenPanelDefault", Print("UIManager:OpenPanelDefault")),
            ("ClosePanelDefault", Print("UIManager:ClosePanelDefault"))));
        global.Obf_ouA("table", Table(("count", new Obf_Ef(env, a => [(long)((Obf_ff)a[0]).Obf_PuA().Cast<object>().Count()])),
            ("pack", global.Obf_LuA<Obf_Ef>("table.pack")), ("insert", global.Obf_LuA<Obf_Ef>("table.insert"))));
    }
}
