using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using LuaTable = Obf_R.Obf_ff;
using LuaFunction = Obf_R.Obf_Ef;

namespace LansaNix.ClientHooks;

public static partial class NativeIdleShop
{
    // A ordem das linhas da caça: "Onde cai" (do mapa que mais dá ao que
    // menos dá), "Faltam cartas", só MVPs, ou as sugeridas para o nível.
    private static IEnumerable<HuntEntry> MapRowsFiltered()
    {
        // The selected map stays listed even without a drop. Maps without a rate sort last at -1.
        if (_whereMaps is not null)
            return _huntList
                .Where(hunt => _whereMaps.ContainsKey(hunt.id) || hunt.id == _mapSelected)
                .OrderByDescending(hunt => _whereMaps.TryGetValue(hunt.id, out var rate) ? rate : -1);
        if (_huntCardsOnly)
            return _huntList
                .Where(hunt => hunt.cardsMissing > 0 || hunt.id == _mapSelected)
                .OrderBy(hunt => hunt.fit == "ideal" ? 0 : 1)
                .ThenBy(hunt => Math.Abs(hunt.typical - _huntLevel));
        if (_huntMvpOnly)
            return _huntList
                .Where(hunt => Mvps(hunt).Length != 0)
                .OrderBy(hunt => Mvps(hunt).Min(mvp => mvp.level))
                .ThenBy(hunt => hunt.id);
        // Sem nenhuma sugerida, mostra todas.
        var all = _huntAll || !_huntList.Any(hunt => hunt.fit == "ideal");
        // The current scene and the selected map always stay, even when only suggested hunts are
        // shown.
        return _huntList
            .Where(hunt => all || hunt.fit == "ideal" || hunt.id == _huntScene || hunt.id == _mapSelected)
            .OrderBy(hunt => hunt.fit == "ideal" ? 0 : 1)
            .ThenBy(hunt => Math.Abs(hunt.typical - _huntLevel))
            .ThenBy(hunt => hunt.id);
    }

    // A linha de detalhes de uma caça, conforme o filtro em uso.
    private static string SealLine(HuntEntry hunt, bool proof = true)
    {
        // Same priority as MapRowsFiltered, so the detail line matches the active filter.
        if (_whereMaps is not null && _whereMaps.TryGetValue(hunt.id, out var rate))
            return _whereName + ": " + Rate(rate) + " por abate";
        if (_huntCardsOnly && hunt.cardsMissing > 0)
            return "Faltam " + hunt.cardsMissing + ": "
                + string.Join(", ", hunt.cardsMissingNames ?? Array.Empty<string>());
        var parts = new List<string>();
        if (hunt.xpPercent > 0) parts.Add("XP " + hunt.xpPercent + "%");
        // Only values strictly between 0 and 100 are shown.
        if (hunt.dropPercent > 0 && hunt.dropPercent < 100) parts.Add("Drop " + hunt.dropPercent + "%");
        if (hunt.cardPer10k > 0) parts.Add("Carta " + Rate(hunt.cardPer10k));
        // With proof false, the proof part is left out.
        if (proof && hunt.proofNeed > 0)
            parts.Add(hunt.proven
                ? "Jogo fechado: provado"
                : "Jogo fechado: " + hunt.proofKills + "/" + hunt.proofNeed + " abates");
        return string.Join("  ·  ", parts);
    }

    /// <summary>
    /// A null hunt or a null MVP list gives an empty array.
    /// </summary>
    private static HuntMvp[] Mvps(HuntEntry? hunt) => hunt?.mvps ?? Array.Empty<HuntMvp>();

    // A caça que abre primeiro: a do mapa atual, senão a sugerida mais perto
    // do nível, senão a primeira.
    private static HuntEntry? InitialHunt() =>
        _huntList.FirstOrDefault(hunt => hunt.id == _huntScene)
        ?? _huntList.Where(hunt => hunt.fit == "ideal")
            .OrderBy(hunt => Math.Abs(hunt.typical - _huntLevel))
            .FirstOrDefault()
        ?? _huntList.FirstOrDefault();

    private static void StartMvpFight(int cfg, int npc)
    {
        // _mvpAimAt 0 makes the first aim happen on the next tick. The first server check comes 5
        // s later.
        _huntPending = false;
        _mvpFightCfg = cfg;
        _mvpFightNpc = npc;
        _mvpAimChecks = MvpAimChecks;
        _mvpAimAt = 0f;
        _mvpCheckAt = Time.realtimeSinceStartup + MvpCheckSeconds;
        Debug.Log($"[LansaNix.IdleUI] luta com MVP {cfg}, alvo {npc}");
    }

    // A luta com o MVP em curso: a mira é refeita algumas vezes logo após a
    // escolha, e o servidor é consultado a cada 5 s.
    private static void MvpFightTick()
    {
        // A cfg of 0 means no MVP fight. EndMvpFight restores it.
        if (_mvpFightCfg == 0) return;
        // Seis miras em 18 s, com 3 s entre uma e outra.
        if (_mvpAimChecks > 0 && Time.realtimeSinceStartup >= _mvpAimAt)
        {
            _mvpAimChecks--;
            _mvpAimAt = Time.realtimeSinceStartup + 3f;
            AimAtMvp();
        }
        // The server check runs on its own timer, whether or not aims remain.
        if (Time.realtimeSinceStartup < _mvpCheckAt) return;
        _mvpCheckAt = Time.realtimeSinceStartup + MvpCheckSeconds;
        Send("mvpalive:" + _mvpFightCfg);
    }

    // Se o alvo do automático ainda é um MVP, solta a mira.
    private static void ClearStaleMvpTarget()
    {
        var info = _autoDal?.Obf_RuA<LuaFunction>("GetAutoBattleInfo")?.Obf_HuA(new object[] { _autoDal })?.FirstOrDefault();
        // A target that is not a number, such as the empty one after a release, leaves things as
        // they are.
        if (!long.TryParse((info as LuaTable)?.Obf_RuA<object>("monsterIds") as string, out var currentId)) return;
        var npcs = GameConfig("m_kCFG_NPCConfig");
        if (npcs?.Obf_RuA<LuaFunction>("IsMVP")?.Obf_HuA(new object[] { npcs, currentId })?.FirstOrDefault() is true)
            ReleaseAutoTarget();
    }

    // Liga o automático, se preciso, e nomeia o MVP como alvo.
    private static void AimAtMvp()
    {
        // Auto is switched on before reading its info, which is then assumed present.
        if (!AutoEnabled()) ToggleIdle(); // liga o auto: mirar sem lutar não serve
        var target = _mvpFightNpc.ToString();
        var info = _autoDal!.Obf_RuA<LuaFunction>("GetAutoBattleInfo")!.Obf_HuA(new object[] { _autoDal })?.FirstOrDefault();
        // Sent only when the target differs, so repeated aims do not restart the auto battle.
        if ((info as LuaTable)?.Obf_RuA<object>("monsterIds") as string != target)
            _autoDal.Obf_RuA<LuaFunction>("SetMonsterIdAndStartAutoBattle")!.Obf_HuA(new object[] { _autoDal, target });
    }

    // Encerra o modo de MVP e solta a mira. Sem efeito fora dele.
    private static void EndMvpFight()
    {
        // Keeps ReleaseAutoTarget from touching a target that was never set by an MVP fight.
        if (_mvpFightCfg == 0) return;
        _mvpFightCfg = 0;
        ReleaseAutoTarget();
    }

    // Com o auto ligado, limpa o alvo nomeado; senão prepara a caça de novo.
    private static void ReleaseAutoTarget()
    {
        if (AutoEnabled())
            _autoDal!.Obf_RuA<LuaFunction>("SetMonsterIdAndStartAutoBattle")!.Obf_HuA(new object[] { _autoDal, "" });
        else
            PrepareHunt();
    }

    // Abre o mapa grande do jogo no mapa da caça escolhida.
    private static void ShowHuntMap(long id)
    {
        try
        {
            // Antes de trocar o mapa aberto: onde a lista estava, para voltar
            if (_mapRows != null) _mapScrollY = _mapRows.anchoredPosition.y;
            // Closing resets the open flags, so it has to come before they are set again.
            if (_mapOpen) CloseHuntMap(); // trocar de mapa: fecha e reabre
            _mapSelected = id;
            _mapOpen = _mapAttaching = true;
            _mapOpenedAt = Time.realtimeSinceStartup;
            ListMvps(_huntList.FirstOrDefault(hunt => hunt.id == id));
            var manager = _global!.Obf_RuA<LuaTable>("Lua_UIManagerNewIns")!;
            manager.Obf_RuA<LuaFunction>("OpenPanelDefault")!.Obf_HuA(new object[] { manager,
                _global.Obf_LuA<object>("UINames.UI_Sys_BigMapPanel"), MapPanelOpened });
        }
        catch (Exception ex)
        {
            // sem o mapa: volta para a lista de caças.
            Debug.LogWarning("[LansaNix.IdleUI] mapa nativo: " + ex.Message);
            // Any failure while opening goes back to the hunt list.
            OpenHuntList();
        }
    }

    // A vista do mapa grande: entre todas as vistas, a que não é a do minimapa.
    private static LuaTable? BigMapView()
    {
        var factory = _global!.Obf_RuA<LuaTable>("LC_MapViewFactory");
        if (factory is null) return null;
        var mini = factory.Obf_RuA<LuaFunction>("GetMiniMapView")?.Obf_HuA(Array.Empty<object>())?.FirstOrDefault() as LuaTable;
        var all = factory.Obf_RuA<LuaFunction>("GetAllMapView")?.Obf_HuA(Array.Empty<object>())?.FirstOrDefault() as LuaTable;
        var next = _global.Obf_RuA<LuaFunction>("next");
        if (all is null || next is null) return null;
        LuaTable? big = null;
        object? key = null;
        // Walks the Lua table with next for at most 16 entries. The last view that is not the
        // minimap wins.
        for (var i = 0; i < 16; i++)
        {
            var pair = next.Obf_HuA(new object[] { all, key });
            // A nil key ends the table walk.
            if (pair is null || pair.Length < 2 || pair[0] is null) break;
            key = pair[0];
            if (pair[1] is LuaTable view && !view.Equals(mini)) big = view;
        }
        return big;
    }

    // Uma tabela de configuração do jogo, pelo gerenciador de banco do cliente.
    private static LuaTable? GameConfig(string table)
    {
        var dbManager = _global?.Obf_RuA<LuaTable>("Lua_DBManager");
        var db = dbManager?.Obf_RuA<LuaFunction>("GetInstance")?.Obf_HuA(new object[] { dbManager })?.FirstOrDefault() as LuaTable;
        return db?.Obf_RuA<LuaTable>(table);
    }

    // Substitui IsShowInNPCList: com o mapa aberto, os MVPs da caça entram
    // na lista; o resto segue a função original do jogo.
    private static object? ShowsInMapList(object self, object npc)
    {
        // Only while the map is open. Elsewhere the game's own rule applies.
        if (_mapOpen && _mvpInList.Contains(LuaPatches.ToLong(npc))) return true;
        return _showInList!.Obf_HuA(new object[] { self, npc })?.FirstOrDefault();
    }

    // Põe os MVPs da caça no começo da lista de monstros do mapa.
    private static void ListMvps(HuntEntry? hunt)
    {
        var mvps = Mvps(hunt);
        if (mvps.Length == 0) return;
        try
        {
            var list = GameConfig("m_kCFG_NPCConfig");
            // The hook goes in only once. The original function is kept in _showInList so
            // ShowsInMapList can call it for everything else.
            if (_showInList is null && list is not null)
            {
                _showInList = list.Obf_RuA<LuaFunction>("IsShowInNPCList");
                list.Obf_luA<string, ShowInList>("IsShowInNPCList", MapShowsMvp);
            }
            var maps = GameConfig("m_kCFG_MapConfig");
            var entry = maps?.Obf_RuA<LuaFunction>("GetAllMonster")?.Obf_HuA(new object[] { maps, hunt!.id })?.FirstOrDefault() as LuaTable;
            if (entry is null) return;
            var insert = _global!.Obf_LuA<LuaFunction>("table.insert")!;
            var pack = _global.Obf_LuA<LuaFunction>("table.pack")!;
            // Reversed, because each row goes in at index 1. This leaves the MVPs on top in their
            // own order.
            foreach (var mvp in Enumerable.Reverse(mvps))
            {
                // The set is never cleared here, so reopening a map does not insert the same MVP
                // twice.
                if (!_mvpInList.Add(mvp.npc)) continue;
                if (pack.Obf_HuA(Array.Empty<object>())?.FirstOrDefault() is not LuaTable row) continue;
                row.Obf_luA<string, object>("m_iNpcId", mvp.npc);
                insert.Obf_HuA(new object[] { entry, 1, row });
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning("[LansaNix.IdleUI] mapa nativo: lista de MVPs: " + ex.Message);
        }
    }

    // Com o mapa aberto: atualiza os relógios dos MVPs todo quadro e pede as
    // caças ao servidor a cada 30 s.
    private static void MapClockTick()
    {
        // While attaching, the rows are not built yet.
        if (!_mapOpen || _mapAttaching) return;
        // If the game closed the panel, the map state is reset here.
        if (_mapRows == null || !_mapRows.gameObject.activeInHierarchy)
        { _mapOpen = false; _mvpClocks.Clear(); return; }
        foreach (var (clock, mvp) in _mvpClocks)
            if (clock != null) clock.text = MvpClockText(mvp);
        if (Time.realtimeSinceStartup < _mapRefreshAt) return;
        _mapRefreshAt = Time.realtimeSinceStartup + MapRefreshSeconds;
        Send("hunts");
    }

    // Quanto falta para o MVP voltar, contado a partir da última informação
    // de caças do servidor.
    private static string MvpClockText(HuntMvp mvp)
    {
        if (mvp.alive) return "Vivo agora";
        // Time left counts from the last hunts reply. With 300 s sent and 120 s gone, 180 s are
        // left, shown as 3 min. With 61 s left it shows 2 min, because minutes round up.
        var left = mvp.seconds - (Time.realtimeSinceStartup - _huntsAt);
        if (left <= 0f) return "Volta em instantes";
        if (left < 60f) return "Volta em " + Mathf.CeilToInt(left) + " s";
        return "Volta em " + Mathf.CeilToInt(left / 60f) + " min";
    }

    // Um ponto no mapa: imagem com a cor pedida, sem receber cliques.
    private static RectTransform MapMark(Transform parent, string name, Vector2 anchor,
        float size, Color color, Sprite sprite)
    {
        var mark = new GameObject(name, typeof(RectTransform)).transform;
        mark.SetParent(parent, false);
        var rect = (RectTransform)mark;
        rect.anchorMin = rect.anchorMax = anchor;
        rect.anchoredPosition = Vector2.zero;
        rect.sizeDelta = new Vector2(size, size);
        var image = mark.gameObject.AddComponent<Image>();
        image.sprite = sprite;
        image.color = color;
        image.raycastTarget = false;
        return rect;
    }

    private static void DrawSpawnDots(int[] points, MvpSpot[] mvps)
    {
        static float X(object[] pair) => Convert.ToSingle(pair[0]);
        static float Y(object[] pair) => Convert.ToSingle(pair[1]);
        // At least one x,z pair is needed. An odd trailing value is ignored by the loop.
        if (_mapDots == null || points.Length < 2) return;
        // Posição do mundo → posição no mapa, pela própria vista do mapa.
        var bigMap = BigMapView();
        var toMap = bigMap?.Obf_RuA<LuaFunction>("GetMapOffsetPos");
        if (toMap is null)
        { Debug.LogWarning("[LansaNix.IdleUI] mapa nativo: sem a vista do mapa"); return; }
        // Drawing again replaces the earlier dots.
        var prior = _mapDots.Find("RO3_HuntDots");
        if (prior != null) Object.Destroy(prior.gameObject);
        var holder = new GameObject("RO3_HuntDots", typeof(RectTransform));
        var dots = (RectTransform)holder.transform;
        dots.SetParent(_mapDots, false);
        // First sibling, so the dots sit under the panel's other children.
        dots.SetAsFirstSibling();
        dots.anchorMin = Vector2.zero;
        dots.anchorMax = Vector2.one;
        dots.offsetMin = dots.offsetMax = Vector2.zero;
        var half = bigMap!.Obf_RuA<LuaFunction>("GetHalfMapSize")?.Obf_HuA(new object[] { bigMap })?.FirstOrDefault();
        // A zero or negative half size would divide by zero in the anchor below.
        if (half is not Vector2Int { x: > 0, y: > 0 } size)
        { Debug.LogWarning("[LansaNix.IdleUI] mapa nativo: sem o tamanho do mapa: " + half); return; }
        Debug.Log($"[LansaNix.IdleUI] mapa de caça: {points.Length / 2} pontos");
        var dotSprite = DotSprite();
        for (var i = 0; i + 1 < points.Length; i += 2)
        {
            // Points come as x,z pairs, the same as the MVP spots.
            var pos = toMap.Obf_HuA(new object[] { bigMap, (float)points[i], (float)points[i + 1] });
            if (pos is not { Length: >= 2 }) continue;
            // The anchor is the offset from the map centre over the full map size, plus 0.5. With
            // a half size of 500x400 and an offset of (250, -200), the anchor is (0.75, 0.25).
            MapMark(dots, "RO3_Dot", new Vector2(
                0.5f + X(pos) / (2f * size.x), 0.5f + Y(pos) / (2f * size.y)),
                9f, new Color(0.93f, 0.27f, 0.29f, 0.95f), dotSprite);
        }
        foreach (var mvp in mvps)
        {
            var pos = toMap.Obf_HuA(new object[] { bigMap, (float)mvp.x, (float)mvp.z });
            if (pos is not { Length: >= 2 }) continue;
            var mark = MapMark(dots, "RO3_MvpMark", new Vector2(
                0.5f + X(pos) / (2f * size.x), 0.5f + Y(pos) / (2f * size.y)),
                36f, MvpRing, dotSprite);
            MapMark(mark, "RO3_MvpCore", new Vector2(0.5f, 0.5f),
                26f, MvpColor, dotSprite);
            Label(mark, "MVP", new Vector2(0f, 32f), new Vector2(90f, MvpNoteHeight),
                22f, MvpColor);
        }
        NativeIdleTheme.RefreshText(dots);
    }

    // Bolinha branca de 16x16 com a borda suave, criada uma vez só.
    private static Sprite DotSprite()
    {
        // Built once and reused by every mark.
        if (_dotSprite != null) return _dotSprite;
        const int size = 16;
        const float radius = 8f;
        var texture = new Texture2D(size, size, TextureFormat.RGBA32, false);
        for (var y = 0; y < size; y++)
            for (var x = 0; x < size; x++)
            {
                // Alpha is the radius minus the distance from the pixel centre to the texture
                // centre, clamped to 0..1. Pixel (8,8) gets 1, edge pixel (0,8) gets about 0.48,
                // and corner pixel (0,0) gets 0.
                var alpha = Mathf.Clamp01(radius -
                    Vector2.Distance(new Vector2(x + .5f, y + .5f),
                        new Vector2(radius, radius)));
                texture.SetPixel(x, y, new Color(1f, 1f, 1f, alpha));
            }
        texture.Apply();
        return _dotSprite = Sprite.Create(texture,
            new Rect(0, 0, size, size), new Vector2(.5f, .5f));
    }

    // O painel do mapa grande: mapa da caça, sem teletransporte, sem botão do
    // mapa-múndi e sem coordenadas; o próprio jogador só no mapa atual.
    private static void ConfigureMapPanel(LuaTable panel)
    {
        void Set(string method, object? value) =>
            panel.Obf_RuA<LuaFunction>(method)?.Obf_HuA(new object[] { panel, value });
        // The player's own marker only makes sense when the hunt map is the current scene.
        var self = _mapSelected == _huntScene;
        _mapPanel = panel;
        Set("SetMapId", _mapSelected);
        Set("SetFlyBtnShow", false);
        Set("SetWorldMapBtnShow", false);
        Set("SetSelfNodeShow", self);
        Set("SetOpenType", _global!.Obf_LuA<object>("enum_BigMapOpenType.WorldMapBigMap"));
        Set("SetInitOpenMapInfo", true);
        Set("SetCoordinateShow", false);
        Debug.Log($"[LansaNix.IdleUI] mapa de caça: painel configurado, mapa={_mapSelected}");
    }

    private static void OpenHuntList()
    {
        _mapOpen = _mapAttaching = false;
        _huntMode = true;
        // If the host fails to open, hunt mode is undone and idle mode is kept.
        if (!OpenHost(true, false, false)) { _huntMode = false; return; }
        _idleMode = false;
    }

    private static void CloseHuntMap()
    {
        _mapOpen = _mapAttaching = false;
        _mapRows = null;
        _mapFilter = _mapMvpFilter = _mapCardFilter = null; _mapCards = null;
        _mvpClocks.Clear();
        _mapPanel = null;
        _mapDots = null;
        var manager = _global?.Obf_RuA<LuaTable>("Lua_UIManagerNewIns");
        manager?.Obf_RuA<LuaFunction>("ClosePanelDefault")?.Obf_HuA(new object[] { manager,
            _global!.Obf_LuA<object>("UINames.UI_Sys_BigMapPanel") });
    }

    // Espera a aba Monstro do mapa grande aparecer; com a moldura achada,
    // monta a coluna de botões e pede os pontos de respawn do mapa.
    private static void HuntMapTick()
    {
        if (!_mapAttaching) return;
        // Scans every TMP text each frame until the tab shows up or time runs out.
        var tab = Object.FindObjectsOfType<TMP_Text>()
            .FirstOrDefault(label => Array.IndexOf(MonsterTabLabels, label.text?.Trim()) >= 0
                && InsideBigMap(label.transform));
        RectTransform? rail = tab == null ? null : FrameOf(tab.transform);
        if (rail == null)
        {
            // Gives the panel 5 s to load before falling back to the list.
            if (Time.realtimeSinceStartup - _mapOpenedAt < MapAttachTimeout) return; // ainda na carga
            Debug.LogWarning("[LansaNix.IdleUI] mapa nativo: moldura não encontrada"
                + (tab == null ? ", sem a aba Monstro" : ""));
            CloseHuntMap();
            OpenHuntList();
            return;
        }
        // Cleared first, so later ticks do not attach a second time.
        _mapAttaching = false;
        BuildMapColumn(rail);
        ShowMonsterTab(tab!);
        // Inactive children are included in the search.
        _mapDots = rail.GetComponentsInChildren<RectTransform>(true)
            .FirstOrDefault(rect => rect.name.Contains("MagnifierNode"));
        if (_mapDots == null)
        { Debug.LogWarning("[LansaNix.IdleUI] mapa nativo: sem o nó do mapa"); return; }
        // Spawns are asked for only once there is a node to draw them on.
        Send("spawns:" + _mapSelected);
    }
}
