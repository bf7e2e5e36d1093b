/*
 * Builds a forge screen by cloning the refine panel's art, then redraws it from a ForgeViewData
 * snapshot. ForgeBuild clones the source, copies transform, graphic and alpha state node by node,
 * removes refine-only nodes, and keeps containers and hidden templates in static fields. ForgeDraw
 * needs those fields, so it runs after ForgeBuild. It starts with ForgeClearCells and records
 * everything it instantiates in _fgDrawn, so the next clear removes it. Item icons come from
 * FgCell, which defers the widget's SetData to a callback that does nothing once a newer draw has
 * begun. The last methods keep a batch refine target level per grid type in _forgeTargets.
 */
using System;
using System.Linq;
using Obf_R;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace LansaNix.ClientHooks;

public static partial class NativeIdleShop
{
    // A Forja é um clone da cena de arte do Refino; os Transforms são
    // copiados folha a folha para que cada peça fique onde a arte a põe.
    private static void ForgeBuild(global::Obf_R.Obf_ff self)
    {
        var source = ForgeSource(self);
        // Without a source nothing is built, and every view field keeps its previous value.
        if (source == null) return;

        // worldPositionStays is false and the parent is the source's own parent, so the clone sits
        // in the same layout space as the refine art.
        var view = UnityEngine.Object.Instantiate(source.gameObject, source.parent, false);
        view.name = "RO3_ForgeView";
        var oldT = source.GetComponentsInChildren<Transform>(true);
        // Both arrays are taken with includeInactive true and in the same traversal order, so
        // index i pairs a source node with its clone; the copy loop depends on this pairing.
        var newT = view.GetComponentsInChildren<Transform>(true);
        ForgeUnbind(view);

        // The bound uses both lengths, so a count mismatch stops the loop early rather than
        // indexing past either array.
        for (var i = 0; i < oldT.Length && i < newT.Length; i++)
        {
            if (newT[i] == null) continue;
            var o = oldT[i];
            var c = newT[i];
            c.localPosition = o.localPosition;
            c.localScale = o.localScale;
            c.localRotation = o.localRotation;
            if (o is RectTransform os && c is RectTransform cs)
            {
                cs.anchorMin = os.anchorMin;
                cs.anchorMax = os.anchorMax;
                cs.pivot = os.pivot;
                cs.sizeDelta = os.sizeDelta;
                cs.anchoredPosition = os.anchoredPosition;
            }
            // Index 0 is the root itself, because GetComponentsInChildren lists the calling object
            // first; skipping it leaves the view's own active state untouched.
            if (c.gameObject.activeSelf != o.gameObject.activeSelf && i > 0)
                // fica ativo/oculto como na arte do Refino
                c.gameObject.SetActive(o.gameObject.activeSelf);
            var og = o.GetComponent<Graphic>();
            var cg = c.GetComponent<Graphic>();
            if (og != null && cg != null)
            {
                // Material and color are copied together only when both nodes carry a Graphic.
                cg.material = og.material;
                cg.color = og.color;
            }
            var oc = o.GetComponent<CanvasGroup>();
            var cc = c.GetComponent<CanvasGroup>();
            if (oc != null && cc != null) cc.alpha = oc.alpha;
        }

        // Fundo/abertura/comutações do Refino saem.
        var vt = view.transform;
        // These refine-only nodes are dropped before any lookup below.
        FgDrop(vt, "Settlement_RTransform", "BlurUI030", "Null_RTransform",
            "Transf_Refineresonance", "StrengthenRefine_Season_RTransform",
            "Bless_RTransform", "RO3_Batch", "Hint_Btn");

        var parts = FgFind(vt, "StrengthenParts_ScrollRect_LoopList");
        _fgScroll = parts.GetComponent<ScrollRect>();
        _fgRows = FgFind(parts, "Content");
        // The first child of Content becomes the hidden row template, and the rest are destroyed
        // immediately so they are gone from Content before drawing; an empty Content would make
        // rowTemplates[0] throw.
        var rowTemplates = _fgRows.Cast<Transform>().ToArray();
        _fgCellTemplate = rowTemplates[0].gameObject;
        _fgCellTemplate.SetActive(false);
        foreach (var extra in rowTemplates.Skip(1))
            UnityEngine.Object.DestroyImmediate(extra.gameObject);
        if (_fgScroll != null)
        {
            // The scroll is forced to vertical only, with Content as its content; the scrollbar
            // reference is cleared before that node is dropped below.
            _fgScroll.enabled = true;
            _fgScroll.horizontal = false;
            _fgScroll.vertical = true;
            _fgScroll.content = (RectTransform)_fgRows;
            _fgScroll.verticalScrollbar = null;
        }
        var fgCont = (RectTransform)_fgRows;
        {
            // Top-centre anchors and a top pivot at y 0 let ForgeDraw place rows at negative y,
            // counting down from the top edge.
            fgCont.anchorMin = fgCont.anchorMax = new Vector2(0.5f, 1f);
            fgCont.pivot = new Vector2(0.5f, 1f);
            fgCont.anchoredPosition = Vector2.zero;
        }
        FgDrop(parts, "Scrollbar Vertical");

        _fgInfo = FgFind(vt, "Pan_Strengthen_Info");
        _fgStats = FgFind(FgFind(_fgInfo, "Attribute_LoopList"), "Content");
        var statTemplates = _fgStats.Cast<Transform>().ToArray();
        // The stat template is optional; when it is missing, ForgeDraw writes plain labels
        // instead.
        _fgStatTemplate = statTemplates.FirstOrDefault()?.gameObject;
        if (_fgStatTemplate != null) _fgStatTemplate.SetActive(false);
        foreach (var extra in statTemplates.Skip(1))
            UnityEngine.Object.DestroyImmediate(extra.gameObject);

        var reqs = FgFind(_fgInfo, "Material_RTransform");
        // Every material child is removed, which leaves _fgCosts as an empty container for the
        // cost grid.
        foreach (var req in reqs.Cast<Transform>().ToArray())
            UnityEngine.Object.DestroyImmediate(req.gameObject);
        _fgCosts = reqs;

        var actions = FgFind(_fgInfo, "Pan_R");
        // The whole Pan_R node becomes the action template, stripped of its effect children and
        // hidden so that only clones show.
        _fgActionTemplate = actions != null ? actions.gameObject : null;
        if (_fgActionTemplate != null)
        {
            FgDrop(actions, "liuguang", "liuguang1", "Pan_EF", "RedDotNull");
            _fgActionTemplate.SetActive(false);
        }
        _fgCenter = FgFind(vt, "Pan_Equip");
        // The equipment icon nodes go, and the centre item is drawn later as a widget inside
        // Pan_Equip.
        FgDrop(_fgCenter, "Icon_Img", "Icon_Btn");

        _fgView = view;
        UnityEngine.Debug.Log("[LansaNix.IdleUI] forja: arte copiada do refino");
    }

    // Faxina dos itens da forja: o contador invalida os SetData pendentes,
    // as widgets voltam ao gestor de UI e o resto desenhado é destruído.
    private static void ForgeClearCells()
    {
        // Raising the counter makes every SetData callback captured by an earlier FgCell return
        // without acting.
        _fgDrawing++;
        if (_global != null && _fgCells.Count > 0)
        {
            // Each widget is handed back through ReturnWidget inside its own try, so one failure
            // is logged and the others are still returned.
            var mgr = _global.Obf_RuA<Obf_ff>("Lua_UIManagerNewIns");
            var returnWidget = mgr?.Obf_RuA<Obf_Ef>("ReturnWidget");
            foreach (var cell in _fgCells)
                try { returnWidget?.Obf_HuA(mgr, cell); }
                catch (Exception ex)
                { UnityEngine.Debug.LogWarning($"[LansaNix.IdleUI] célula: {ex.Message}"); }
        }
        // Both lists are emptied whether or not the return step ran.
        _fgCells.Clear();
        // Null entries are skipped; the rest get the deferred Unity Destroy.
        foreach (var d in _fgDrawn)
            if (d != null) UnityEngine.Object.Destroy(d);
        _fgDrawn.Clear();
    }

    private static RectTransform FgHolder(Transform parent, Vector2 position, float size)
    {
        var box = NativeIdleTheme.Rect(parent, "RO3_Cell", position,
            new Vector2(size, size));
        // Registering the box in _fgDrawn means the next ForgeClearCells destroys it together with
        // whatever widget it holds.
        _fgDrawn.Add(box.gameObject);
        return box;
    }

    // O SetData só corre se a forja não foi redesenhada entretanto.
    private static void FgCell(Transform holder, string widget, long entry,
        long guid, long need, long have)
    {
        // An entry of zero or less draws nothing, and the holder stays empty.
        if (entry <= 0) return;
        var mgr = _global.Obf_RuA<Obf_ff>("Lua_UIManagerNewIns");
        var itemHelper = _global.Obf_RuA<Obf_ff>("LC_ItemHelper");
        // A positive need chooses the variant that takes need and have, so a cost icon can show
        // both amounts; otherwise the item data is built with a quantity of 1.
        var row = (need > 0
            ? itemHelper.Obf_RuA<Obf_Ef>("CreateItemDataByDataAndNeed")
                .Obf_HuA(entry, need, true, have)
            : itemHelper.Obf_RuA<Obf_Ef>("CreateItemDataByData")
                .Obf_HuA(entry, (long)1, true))
            ?.FirstOrDefault() as Obf_ff;
        if (row == null) return;
        row.Obf_luA<string, object>("iSpecialID", entry);
        // Base info is attached only for a positive guid with no need, so cost icons never get it.
        if (guid > 0 && need <= 0 &&
            itemHelper.Obf_RuA<Obf_Ef>("GetItemBaseInfo")
                .Obf_HuA(guid)?.FirstOrDefault() is Obf_ff baseInfo)
            row.Obf_luA<string, object>("kData", baseInfo);
        // The callback captures the counter as it stands now; a later clear raises _fgDrawing and
        // turns this SetData into a no-op.
        var drawing = _fgDrawing;
        var setData = new LuaPatches.SelfMethod(self =>
        {
            if (drawing != _fgDrawing) return;
            self.Obf_RuA<Obf_Ef>("SetData")?.Obf_HuA(self, row, (object)(long)1);
        });
        // The widget name is resolved as "UINames." plus the argument and created under
        // _forgePanel in the given holder; only a non-null result is tracked for return.
        var created = mgr.Obf_RuA<Obf_Ef>("CreateWidget")
            .Obf_HuA(mgr, _global.Obf_LuA<object>("UINames." + widget),
            _forgePanel, (object)holder, setData)
            ?.FirstOrDefault() as Obf_ff;
        if (created != null) _fgCells.Add(created);
    }

    private static void FgRowText(TMP_Text label, string text, float y, float size)
    {
        if (label == null) return;
        // Size fitters are switched off so the fixed rect set below stays in place.
        foreach (var fitter in label.GetComponents<ContentSizeFitter>())
            fitter.enabled = false;
        var rt = label.rectTransform;
        {
            rt.anchorMin = rt.anchorMax = new Vector2(0.5f, 0.5f);
            // With a left pivot at x -104 every label starts at the same column; its 344-unit
            // width cuts long text with an ellipsis.
            rt.pivot = new Vector2(0f, 0.5f);
            rt.anchoredPosition = new Vector2(-104f, y);
            rt.sizeDelta = new Vector2(344f, 34f);
            label.enableAutoSizing = false;
            label.fontSize = size;
            label.enableWordWrapping = false;
            label.overflowMode = TextOverflowModes.Ellipsis;
            label.alignment = TextAlignmentOptions.Left | TextAlignmentOptions.Midline;
            label.text = text ?? "";
        }
    }

    private static void ForgeDraw(ForgeViewData v)
    {
        // Every call starts from an empty view, so the data v fully describes what is shown.
        ForgeClearCells();
        var view = _fgView.transform;
        var partRows = v.rows ?? Array.Empty<ForgeRow>();

        // ---- Lista de peças ------------------------------------------------
        ((RectTransform)_fgRows).sizeDelta = new Vector2(560,
            partRows.Length * CellStep + 10);
        for (var i = 0; i < partRows.Length; i++)
        {
            var row = partRows[i];
            var cell = UnityEngine.Object.Instantiate(_fgCellTemplate,
                _fgRows, false);
            cell.name = "RO3_Row";
            cell.SetActive(true);
            _fgDrawn.Add(cell);
            var crt = (RectTransform)cell.transform;
            crt.anchorMin = crt.anchorMax = new Vector2(0.5f, 1f);
            crt.pivot = new Vector2(0.5f, 0.5f);
            crt.anchoredPosition = new Vector2(0f, -((i + 0.5f) * CellStep));
            // Decoration that the forge rows don't use is dropped from each clone.
            FgDrop(cell.transform, "PartsIcon_Img", "Selection_Img",
                "Strengthen_Img", "RedDot_RedDot",
                "StrengthenPartsWidget_Light_01",
                "StrengthenPartsWidget_Light_02", "Max_Img");
            FgRowText(FgText(cell.transform, "Name_TTxt"), row.name, 22f, 24f);
            // o subtítulo sai do grupo de layout do pai e fica abaixo do nome
            var sub = FgText(cell.transform, "PartsName_TTxt");
            if (sub != null)
            {
                var score = sub.transform.parent;
                foreach (var lg in score.GetComponents<LayoutGroup>())
                    lg.enabled = false;
                sub.transform.SetParent(score.parent, false);
                FgRowText(sub, row.sub, -22f, 20f);
            }
            var sel = FgFind(cell.transform, "SelectBG_Img");
            if (sel != null) sel.gameObject.SetActive(row.selected);
            var pick = FgFind(cell.transform, "Select_Btn")?
                .GetComponent<Button>();
            if (pick != null)
            {
                // Each listener calls ForgeClick with the cmd of its own row.
                var pcmd = row.cmd;
                pick.onClick.AddListener(() => ForgeClick(pcmd));
            }
            var pic = FgFind(cell.transform, "Pic_Equip_Bg");
            if (pic != null)
            {
                // The icon holder sits at a fixed offset in the parent of Pic_Equip_Bg, 96 units
                // square.
                var box = FgHolder(pic.parent,
                    new Vector2(-177f, -2f), 96f);
                FgCell(box, "UI_Com_ItemNewWidget", row.entry, row.guid, 0, 0);
            }
        }
        // Stopping movement drops any scroll inertia left over from the previous content.
        if (_fgScroll != null) _fgScroll.StopMovement();

        // ---- Centro --------------------------------------------------------
        var center = FgFind(view, "Equip_GraphicSwitchG");
        if (center != null)
        {
            // The first label not named Strengthen_TTxt receives the title; the break leaves any
            // others as they are.
            foreach (var lbl in center.GetComponentsInChildren<TMP_Text>(true))
                if (lbl.name != "Strengthen_TTxt")
                {
                    lbl.gameObject.SetActive(true);
                    lbl.text = v.title;
                    break;
                }
            FgSet(FgText(center, "Strengthen_TTxt"), v.sub);
        }
        // The centre icon is drawn only for a positive centerEntry; the 180-unit box is scaled by
        // 1.3, about 234 units on screen.
        if (_fgCenter != null && v.centerEntry > 0)
        {
            var big = (Transform)FgHolder(_fgCenter, Vector2.zero, 180f);
            big.localScale = new Vector3(1.3f, 1.3f, 1f);
            FgCell(big, "UI_Com_ItemNewWidget_XL", v.centerEntry, v.centerGuid, 0, 0);
        }

        FgSet(FgText(_fgInfo, "ConsumeRes_TTxt"), v.infoLabel);
        FgSet(FgText(_fgInfo, "CurrentNum_TTxt"), v.infoNow);
        var arrow = FgFind(_fgInfo, "Promote_RTransform");
        if (arrow != null)
            arrow.gameObject.SetActive(!string.IsNullOrEmpty(v.infoNext));
        FgSet(FgText(_fgInfo, "UpNum_TTxt"), v.infoNext);
        var bg = FgFind(_fgInfo, "Success_Bg");
        // A negative rate hides the success background and leaves the rate text and fill bars
        // unchanged.
        if (bg != null) bg.gameObject.SetActive(v.rate >= 0);
        if (v.rate >= 0)
        {
            FgSet(FgText(_fgInfo, "SuccessRate_TTxt"), v.rate + "%");
            // Each Fill spans from the left edge to rate / 100 of its parent's width, so a rate of
            // 75 fills three quarters; zero offsets make the fill match its anchors exactly.
            foreach (RectTransform fill in _fgInfo.GetComponentsInChildren<Transform>(true)
                .Where(t => t.name == "Fill"))
            {
                fill.anchorMin = Vector2.zero;
                fill.anchorMax = new Vector2(v.rate / 100f, 1f);
                fill.offsetMax = fill.offsetMin = Vector2.zero;
            }
        }
        FgSet(FgText(_fgInfo, "Tips_TTxt"), v.tip);

        FgSet(FgText(_fgInfo, "Attribute_TTxt"), v.statTitle);
        FgSet(FgText(_fgInfo, "Title_TTxt"), v.note);

        // atributos
        var costs = v.costs ?? Array.Empty<ForgeCost>();
        var costPan = FgFind(_fgInfo, "Pan_Material");
        // The material panel shows only when there is at least one cost.
        if (costPan != null) costPan.gameObject.SetActive(costs.Length > 0);
        FgSet(FgText(_fgInfo, "Material_TTxt"), v.costTitle);
        // Stat lines start at y 258 and step down 34 per stat, so the third sits at 190; the picks
        // below use the final value.
        var sy = 258f;
        foreach (var stat in v.stats ?? Array.Empty<ForgeStat>())
        {
            if (_fgStatTemplate == null)
            {
                // The fallback label joins name, current value and, when present, " > " and the
                // next value on one line.
                var raw = NativeIdleTheme.Label(_fgStats,
                    stat.name + "  " + stat.now +
                    (string.IsNullOrEmpty(stat.next) ? "" : " > " + stat.next),
                    new Vector2(0f, sy), new Vector2(520f, 36f), 22f,
                    NativeIdleTheme.Gold);
                _fgDrawn.Add(raw.gameObject);
            }
            else
            {
                var line = UnityEngine.Object.Instantiate(_fgStatTemplate,
                    _fgStats, false);
                line.name = "RO3_Stat";
                line.SetActive(true);
                _fgDrawn.Add(line);
                // colado por posição, uma linha abaixo da outra
                ((RectTransform)line.transform).anchoredPosition = new Vector2(6f, sy);
                FgSet(FgText(line.transform, "ListName_TTxt"), stat.name);
                FgSet(FgText(line.transform, "CurrentNum_TTxt"), stat.now);
                // A stat with neither value is a header, so its name is widened to 490 units.
                if (string.IsNullOrEmpty(stat.now) && string.IsNullOrEmpty(stat.next))
                {
                    // cabeçalho: sem valores, o nome ocupa a linha toda
                    var nm = FgText(line.transform, "ListName_TTxt");
                    if (nm != null)
                    {
                        nm.enableWordWrapping = false;
                        nm.rectTransform.SetSizeWithCurrentAnchors(
                            RectTransform.Axis.Horizontal, 490f);
                    }
                }
                var gain = FgFind(line.transform, "Gain_RTransform");
                // The gain arrow shows only when a next value exists.
                if (gain != null)
                    gain.gameObject.SetActive(!string.IsNullOrEmpty(stat.next));
                FgSet(FgText(line.transform, "UpNum_TTxt"), stat.next);
            }
            sy -= 34f;
        }

        // bolsa: escolhas concretas
        var picks = v.picks ?? Array.Empty<ForgeRow>();
        for (var i = 0; i < picks.Length; i++)
        {
            var pk = picks[i];
            // Picks run left to right 120 units apart, 60 below the last stat line: x is -180,
            // -60, 60 for the first three.
            var pos = new Vector2(-180f + i * 120f, sy - 60f);
            FgCell(FgHolder(_fgStats, pos, 112f), "UI_Com_ItemNewWidget_L",
                pk.entry, 0, 0, 0);
            var badge = NativeIdleTheme.Image(_fgStats, "RO3_Pick", pos,
                new Vector2(126f, 126f), "common_monster_select_17",
                pk.selected ? Color.white : Color.clear);
            _fgDrawn.Add(badge.gameObject);
            badge.raycastTarget = true;
            var hot = badge.gameObject.AddComponent<Button>();
            hot.targetGraphic = badge;
            var vcmd = pk.cmd;
            hot.onClick.AddListener(() => ForgeClick(vcmd));
            var nm = NativeIdleTheme.Label(_fgStats, pk.name,
                new Vector2(pos.x, pos.y - BagCell),
                new Vector2(118f, 40f), 16f, NativeIdleTheme.Gold);
            _fgDrawn.Add(nm.gameObject);
        }

        // matérias: grade centrada, 5 por linha e menores quando passam de 4
        var many = costs.Length > 4;
        var cellSize = many ? 84 : 126;
        var perRow = many ? 5 : 4;
        var rows = (costs.Length + perRow - 1) / perRow;
        for (var i = 0; i < costs.Length; i++)
        {
            var co = costs[i];
            var col = i % perRow;
            var rowIdx = i / perRow;
            var inRow = rowIdx == rows - 1 ? costs.Length - rowIdx * perRow : perRow;
            FgCell(FgHolder(_fgCosts, new Vector2(
                (col - (inRow - 1) / 2f) * cellSize,
                (rows - 1) / 2f * cellSize - rowIdx * cellSize),
                many ? 72 : 112),
                many ? "UI_Com_ItemNewWidget_S" : "UI_Com_ItemNewWidget_L",
                co.entry, co.guid, co.need, co.have);
        }

        // ---- Ações: as da arte do refino, lado a lado ou empilhadas ---------
        var acts = v.actions ?? Array.Empty<ForgeButton>();
        var note = FgText(_fgInfo, "Title_TTxt");
        if (note != null)
        {
            // The note's original y is cached on the first draw, so repeated draws never stack the
            // offset. More than two actions raise it by 64 per action after the first, so 3
            // actions give +128.
            _fgNoteY ??= note.rectTransform.anchoredPosition.y;
            note.rectTransform.anchoredPosition = new Vector2(
                note.rectTransform.anchoredPosition.x,
                _fgNoteY.Value + (acts.Length > 2 ? 64 * (acts.Length - 1) : 0));
        }
        // Without an action template no buttons are drawn, though the note is still moved.
        for (var i = 0; i < acts.Length && _fgActionTemplate != null; i++)
        {
            var act = acts[i];
            var clone = UnityEngine.Object.Instantiate(_fgActionTemplate,
                _fgActionTemplate.transform.parent, false);
            clone.name = "RO3_Action";
            clone.SetActive(true);
            _fgDrawn.Add(clone);
            var crt = (RectTransform)clone.transform;
            {
                var pos = ((RectTransform)_fgActionTemplate.transform).anchoredPosition;
                // Two actions sit side by side at ±140 from the template's x. Any other count
                // stacks upward with the first highest: for 3 actions the offsets are +128, +64
                // and 0.
                crt.anchoredPosition = acts.Length == 2
                    ? new Vector2(pos.x + (i == 0 ? -140f : 140f), pos.y)
                    : new Vector2(pos.x, pos.y + 64 * (acts.Length - 1 - i));
            }
            // The root and each named part are resized to 270 for a pair, 360 otherwise; the None
            // node is dropped after resizing.
            var shrunk = acts.Length == 2 ? 270f : 360f;
            foreach (var part in new[] { crt,
                FgFind(clone.transform, "R_Btn") as RectTransform,
                FgFind(clone.transform, "R_Img") as RectTransform,
                FgFind(clone.transform, "None") as RectTransform,
                FgFind(clone.transform, "Empty") as RectTransform })
                if (part != null)
                    part.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, shrunk);
            FgDrop(clone.transform, "None");
            NativeIdleTheme.Label(FgFind(clone.transform, "R_Btn"), act.label,
                Vector2.zero, new Vector2(shrunk - 16f, 44f), 22f, NativeIdleTheme.Ink);
            var btnImg = FgFind(clone.transform, "R_Img")?.GetComponent<Image>();
            if (btnImg != null)
                btnImg.color = act.primary ? Color.white
                    : new Color(0.62f, 0.62f, 0.62f, 1f);
            var btn = FgFind(clone.transform, "R_Btn")?.GetComponent<Button>();
            if (btn != null)
            {
                var cmd = act.cmd;
                btn.onClick.AddListener(() => ForgeClick(cmd));
            }
        }
    }

    // ---- Forjar em lote ------------------------------------------------

    // Tipo de grid escolhido no painel do Refino (0 sem painel).
    private static long ForgeGrid()
    {
        // With no panel or no refine view the grid is 0, which ForgeStep treats as nothing to
        // adjust.
        var refineView = _forgePanel?.Obf_RuA<object>("m_kRefineView") as Obf_ff;
        return refineView != null ? LuaPatches.ToLong(
            refineView.Obf_RuA<object>("m_eCurStrengthenGridType")) : 0;
    }

    /// <summary>
    /// The first value returned by GetStrengthenGridRefineLevel is converted to long and then
    /// narrowed to int.
    /// </summary>
    private static int ForgeLevel(long grid) => (int)LuaPatches.ToLong(
        _global.Obf_RuA<Obf_ff>("LC_EquipmentHelper")
            ?.Obf_RuA<Obf_Ef>("GetStrengthenGridRefineLevel")
            ?.Obf_HuA(grid)?.FirstOrDefault());

    private static int ForgeTarget(long grid)
    {
        var level = ForgeLevel(grid);
        // The target is never below the next level and is written back each call. At level 5 a
        // saved 4 gives 6, while a saved 9 stays 9.
        var target = _forgeTargets.TryGetValue(grid, out var saved)
            ? Math.Max(saved, level + 1) : level + 1;
        _forgeTargets[grid] = target;
        return target;
    }

    // Ajusta o nível-alvo do lote do grid atual, nunca abaixo do próximo nível.
    private static void ForgeStep(int by)
    {
        var grid = ForgeGrid();
        if (grid <= 0) return;
        // ForgeTarget has already stored a valid target, and the step is then clamped to at least
        // the next level. At level 5 with target 6, stepping by -1 stays 6.
        _forgeTargets[grid] = Math.Max(ForgeLevel(grid) + 1, ForgeTarget(grid) + by);
        if (_batchLabel != null)
            _batchLabel.text = "Refinar até +" + _forgeTargets[grid];
    }
}
