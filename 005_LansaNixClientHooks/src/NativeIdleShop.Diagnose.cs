using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace LansaNix.ClientHooks
{
public static partial class NativeIdleShop
{
    // Comandos de teste no formato 'comando argumento'; todos terminam registrando
    // o estado do modo automático.
    internal static void Diagnose(string command)
    {
        string argument = "";
        // The split happens at the first space, and only when it is not at position 0. "row 12"
        // gives command "row" and argument "12". A leading space leaves the whole text as the
        // command, which matches no case. Only the argument is trimmed.
        int split = command.IndexOf(' ');
        if (split > 0)
        {
            argument = command.Substring(split + 1).Trim();
            command = command.Substring(0, split);
        }
        // An unknown command matches no case but still reaches the auto-battle log below. Any
        // exception thrown inside a case (long.Parse, float.Parse, a missing comma or word) leaves
        // the method before that log.
        switch (command)
        {
            case "shot":
                var taker = new GameObject("RO3_Shot").AddComponent<ShotTaker>();
                taker.Name = argument.Length > 0 ? argument : "tela";
                break;
            case "tour":
                new GameObject("RO3_WindowTour").AddComponent<WindowTour>();
                break;
            case "shop":
                Open();
                break;
            case "fold":
                NativeIdleEntries.FoldForTest();
                break;
            case "idle":
                OpenIdle();
                break;
            case "toggle":
                ToggleIdle();
                break;
            case "warn":
                WarningAction(argument);
                break;
            case "req":
                Send(argument);
                break;
            case "forge":
                // Without an argument, the plain "forge" is sent.
                Send(argument.Length > 0 ? "forge:" + argument : "forge");
                break;
            case "forgeyes":
                ForgeAskYes.Invoke();
                break;
            case "askyes":
                AskYes.Invoke();
                break;
            case "askcheck":
                if (_askToggle != null)
                    _askToggle.isOn = argument != "0";
                break;
            case "prompt":
                OnPromptSubmit(null, argument);
                UnityEngine.Debug.Log("[LansaNix.IdleUI] prompt: " + argument);
                break;
            case "press":
                PressByText(argument);
                break;
            case "cards":
                ToggleCardFilter();
                break;
            case "close":
                CloseRecharge();
                break;
            case "apoio":
                SupportPage.Toggle();
                break;
            case "autoreturn":
                DiagnoseAutoReturn(argument);
                break;
            case "nativeshop":
                // With no argument, 130 is used. A non-numeric argument throws.
                OpenOriginalItems(argument.Length > 0 ? long.Parse(argument) : 130L);
                break;
            case "go":
                Send("hunt:" + argument);
                break;
            case "diag":
                UnityEngine.Debug.Log("[LansaNix.Feedback] " + FeedbackButton.Diagnosis());
                break;
            case "monsters":
                OpenMonsterPanel();
                break;
            case "func":
                OpenFunction(long.Parse(argument));
                break;
            case "native":
                OpenNative(argument);
                break;
            case "market":
                OpenMarket();
                break;
            case "eventshop":
                OpenEventShop();
                break;
            case "voteshop":
                OpenVoteShop();
                break;
            case "vote":
                OpenVoting();
                break;
            case "voteask":
                _voteRemindAt = 0f;
                _voteBookCheckAt = 0f;
                // With _voteBook null, the key reduces to VoteSnoozeKey alone. The timers set to 0
                // and nextVoteAt make the reminder due at once.
                UnityEngine.PlayerPrefs.DeleteKey(VoteSnoozeKey + _voteBook?.playerIdentifier);
                if (_voteBook != null)
                    _voteBook.nextVoteAt = 0L;
                break;
            case "nativeon":
                OpenNativeOn(argument);
                break;
            case "map":
                OpenHunts();
                break;
            case "row":
                ShowHuntMap(long.Parse(argument));
                break;
            case "closemap":
                CloseHuntMap();
                break;
            case "scroll":
                // Posição vertical da lista do mapa.
                if (_mapRows != null)
                    _mapRows.anchoredPosition = new Vector2(0f,
                        float.Parse(argument, System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "scrollend":
            {
                // Leva ao fim as listas roláveis sob um objeto cujo nome começa pelo argumento.
                var scrollCount = 0;
                foreach (var scrollRect in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.ScrollRect>())
                {
                    var scrollMatch = false;
                    for (var scrollNode = scrollRect.transform; scrollNode != null && !scrollMatch;
                            scrollNode = scrollNode.parent)
                        scrollMatch = scrollNode.name.StartsWith(argument, StringComparison.Ordinal);
                    if (!scrollMatch)
                        continue;
                    // A vertical position of 0 is the bottom of the list, and a horizontal
                    // position of 1 is the right end.
                    if (scrollRect.vertical)
                        scrollRect.verticalNormalizedPosition = 0f;
                    if (scrollRect.horizontal)
                        scrollRect.horizontalNormalizedPosition = 1f;
                    scrollCount++;
                }
                UnityEngine.Debug.Log("[LansaNix.IdleUI] scrollend " + argument + ": " + scrollCount);
                break;
            }
            case "analyser":
                // Abre o painel na aba indicada.
                if (argument.Length > 0)
                    _idleTab = argument;
                OpenIdle();
                break;
            case "closeall":
                var closeAllManager = _global.Obf_RuA<Obf_R.Obf_ff>("Lua_UIManagerNewIns");
                // The manager is passed again as the first argument.
                closeAllManager.Obf_RuA<Obf_R.Obf_Ef>("CloseAllWindow").Obf_HuA(closeAllManager);
                break;
            case "closenative":
                var closeNativeManager = _global.Obf_RuA<Obf_R.Obf_ff>("Lua_UIManagerNewIns");
                closeNativeManager.Obf_RuA<Obf_R.Obf_Ef>("ClosePanelDefault").Obf_HuA(closeNativeManager,
                    _global.Obf_LuA<object>("UINames." + argument));
                break;
            case "closeui":
                var closeUiManager = _global.Obf_RuA<Obf_R.Obf_ff>("Lua_UIManagerNewIns");
                // Unlike closenative, this names the POPUP layer explicitly.
                closeUiManager.Obf_RuA<Obf_R.Obf_Ef>("ClosePanel").Obf_HuA(closeUiManager,
                    _global.Obf_LuA<object>("UILayers.POPUP"), _global.Obf_LuA<object>("UINames." + argument));
                break;
            case "selectact":
                // A non-numeric argument or a missing SetSelectActivity does nothing.
                if (_eventsCtrl != null && long.TryParse(argument, out var activityId))
                    _eventsCtrl.Obf_RuA<Obf_R.Obf_Ef>("SetSelectActivity")?.Obf_HuA(_eventsCtrl, activityId);
                break;
            case "luamods":
                // Filtra os módulos Lua carregados pelo nome.
                var loaded = _global.Obf_LuA<Obf_R.Obf_ff>("package.loaded");
                // An empty argument matches every module. The count is complete, but at most 60
                // names are listed.
                var luaList = loaded == null ? null : loaded
                    .Obf_quA<string>()
                    .Where(n => n.IndexOf(argument, StringComparison.OrdinalIgnoreCase) >= 0)
                    .OrderBy(n => n).ToList();
                UnityEngine.Debug.Log("[LansaNix.IdleUI] luamods " + argument + ": "
                    + (luaList == null ? "nada" : luaList.Count + " " + string.Join(" ", luaList.Take(60))));
                break;
            case "luakeys":
                // Chaves de um módulo Lua carregado e das suas metatabelas (__index ou super).
                var luaModule = _global.Obf_LuA<Obf_R.Obf_ff>("package.loaded." + argument);
                var luaGetMeta = _global.Obf_LuA<Obf_R.Obf_Ef>("getmetatable");
                var luaSeen = new HashSet<string>();
                for (var luaDepth = 0; luaModule != null && luaDepth < 4; luaDepth++)
                {
                    var luaKeys = luaModule.Obf_quA<string>().OrderBy(n => n).ToList();
                    UnityEngine.Debug.Log("[LansaNix.IdleUI] luakeys " + argument + " nível " + luaDepth + ": "
                        + luaKeys.Count + " " + string.Join(" ",
                            luaKeys.Where(n => luaSeen.Add(n)).Take(150)));
                    var luaMeta = luaGetMeta?.Obf_HuA(luaModule)?.FirstOrDefault() as Obf_R.Obf_ff;
                    var luaIndex = luaMeta?.Obf_RuA<object>("__index") as Obf_R.Obf_ff;
                    // This follows __index only when it is a different table, and otherwise falls
                    // back to "super". A class whose __index points back to itself therefore moves
                    // on instead of listing itself again. The depth limit of 4 (levels 0 to 3)
                    // bounds any other cycle.
                    luaModule = luaIndex != null && luaIndex != luaModule
                        ? luaIndex : luaModule.Obf_RuA<object>("super") as Obf_R.Obf_ff;
                }
                break;
            case "hud":
                // Imagens do HUD à esquerda (Bag_Img etc.) e onde estão. Só as imagens sob o
                // LeftGroup_RTransform.
                foreach (var hudImage in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Image>()
                             .Where(i => i.name == "Bag_Img" || (i.name.EndsWith("_Img")
                                 && i.transform.parent?.parent?.parent?.parent?.parent != null
                                 && i.transform.parent.parent.parent.parent.parent.name
                                        == "LeftGroup_RTransform")))
                    UnityEngine.Debug.Log("[LansaNix.IdleUI] hud "
                        + hudImage.transform.parent.parent.parent.parent.name + " " + hudImage.name
                        + " x=" + hudImage.transform.position.x.ToString("F3")
                        + " y=" + hudImage.transform.position.y.ToString("F3")
                        + " tam=" + hudImage.rectTransform.rect.size);
                break;
            // Positions are world coordinates rounded to three decimals.
            case "presstab":
                // Aperta a aba do menu pelo texto (Select_TTxt → Select_Btn).
                var tabText = UnityEngine.Object.FindObjectsOfType<TMPro.TMP_Text>()
                    .FirstOrDefault(t => t.isActiveAndEnabled && t.name == "Select_TTxt"
                        && t.text != null && t.text.Trim() == argument);
                var tabButton = default(UnityEngine.UI.Button);
                // The search widens one parent at a time. The first ancestor with a Select_Btn
                // anywhere under it supplies the button, so the one closest to the text wins.
                for (var tabNode = tabText != null ? tabText.transform : null; tabNode != null && tabButton == null;
                        tabNode = tabNode.parent)
                    tabButton = tabNode.GetComponentsInChildren<UnityEngine.UI.Button>()
                        .FirstOrDefault(b => b.name == "Select_Btn");
                tabButton?.onClick.Invoke();
                UnityEngine.Debug.Log("[LansaNix.IdleUI] presstab " + argument + ": "
                    + (tabButton != null ? "apertou" : "não achou"));
                break;
            case "clickcell":
            {
                // Aciona o botão de uma célula – formato "caminho[/filho] índice" – por eventos
                // de ponteiro e pelo onClick do Unity.
                var cellArgs = argument.Split(' ');
                // The split count of 2 keeps any further slashes in the child part. "A/B/C 3"
                // gives root "A" and child "B/C", which Transform.Find resolves as a path.
                var cellPath = cellArgs[0].Split(new[] { '/' }, 2);
                var cellRoot = UnityEngine.Object.FindObjectsOfType<UnityEngine.Transform>()
                    .FirstOrDefault(t => t.gameObject.activeInHierarchy && t.name == cellPath[0]);
                if (cellRoot != null && cellPath.Length > 1)
                    cellRoot = cellRoot.Find(cellPath[1]);
                // A missing or non-numeric index means cell 0. An index past childCount gives an
                // empty list and "não achou".
                var cellIndex = cellArgs.Length > 1 && int.TryParse(cellArgs[1], out var cellParsed) ? cellParsed : 0;
                var cell = cellRoot != null && cellIndex < cellRoot.childCount
                    ? cellRoot.GetChild(cellIndex).GetComponentsInChildren<UnityEngine.Transform>() ?? new UnityEngine.Transform[0]
                    : new UnityEngine.Transform[0];
                // This tries, in order: a name ending in "Btn", then a Button component, then any
                // pointer click or down handler. GetComponentsInChildren lists the cell itself
                // first, so the cell wins over its children at the same rule.
                var cellTarget = cell.FirstOrDefault(t => t.name.EndsWith("Btn", StringComparison.Ordinal))
                    ?? cell.FirstOrDefault(t => t.GetComponent<UnityEngine.UI.Button>() != null)
                    ?? cell.FirstOrDefault(t => t.GetComponents<UnityEngine.Component>()
                        .Any(c => c is UnityEngine.EventSystems.IPointerClickHandler
                               || c is UnityEngine.EventSystems.IPointerDownHandler));
                if (cellTarget != null)
                {
                    // Button reacts only to the left button, so it is set explicitly. Down, up and
                    // click are sent in the order of a real tap.
                    var cellData = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current)
                        { button = UnityEngine.EventSystems.PointerEventData.InputButton.Left };
                    UnityEngine.EventSystems.ExecuteEvents.Execute(cellTarget.gameObject, cellData, UnityEngine.EventSystems.ExecuteEvents.pointerDownHandler);
                    UnityEngine.EventSystems.ExecuteEvents.Execute(cellTarget.gameObject, cellData, UnityEngine.EventSystems.ExecuteEvents.pointerUpHandler);
                    UnityEngine.EventSystems.ExecuteEvents.Execute(cellTarget.gameObject, cellData, UnityEngine.EventSystems.ExecuteEvents.pointerClickHandler);
                    // onClick.Invoke runs the listeners directly, even where the Button is not
                    // interactable and the click event would do nothing.
                    cellTarget.GetComponent<UnityEngine.UI.Button>()?.onClick.Invoke();
                }
                UnityEngine.Debug.Log("[LansaNix.IdleUI] clickcell " + argument + ": "
                    + (cellTarget != null ? "clicou " + cellTarget.name : "não achou"));
                break;
            }
            case "clicknode":
            {
                // Aciona um nó pelo caminho "raiz/filho" por eventos de ponteiro e pelo onClick.
                var clickNode = new ClickNodeTarget();
                clickNode.names = argument.Split('/');
                var nodeRoot = UnityEngine.Object.FindObjectsOfType<UnityEngine.Transform>()
                    .FirstOrDefault(clickNode.MatchesRoot);
                var nodeTarget = clickNode.names.Length < 2
                    ? nodeRoot
                    : nodeRoot?.GetComponentsInChildren<UnityEngine.Transform>().FirstOrDefault(clickNode.MatchesChild);
                if (nodeTarget != null)
                {
                    var nodeData = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current)
                        { button = UnityEngine.EventSystems.PointerEventData.InputButton.Left };
                    UnityEngine.EventSystems.ExecuteEvents.Execute(nodeTarget.gameObject, nodeData, UnityEngine.EventSystems.ExecuteEvents.pointerDownHandler);
                    UnityEngine.EventSystems.ExecuteEvents.Execute(nodeTarget.gameObject, nodeData, UnityEngine.EventSystems.ExecuteEvents.pointerUpHandler);
                    UnityEngine.EventSystems.ExecuteEvents.Execute(nodeTarget.gameObject, nodeData, UnityEngine.EventSystems.ExecuteEvents.pointerClickHandler);
                    nodeTarget.GetComponent<UnityEngine.UI.Button>()?.onClick.Invoke();
                }
                UnityEngine.Debug.Log("[LansaNix.IdleUI] clicknode " + argument + ": "
                    + (nodeTarget != null ? "clicou" : "não achou"));
                break;
            }
            case "presscell":
            {
                // Aperta o ClickEvent mais próximo do texto com esse conteúdo.
                var cellLabel = UnityEngine.Object.FindObjectsOfType<TMPro.TMP_Text>()
                    .FirstOrDefault(t => t.isActiveAndEnabled && t.text != null
                        && t.text.Trim() == argument);
                var cellNode = cellLabel != null ? cellLabel.transform : null;
                var cellBound = default(UnityEngine.Transform);
                // The search covers the label and at most five ancestors. At each level the node's
                // own components are tried first, then its active direct children whose names end
                // in "ClickEvent". The first hit ends the walk.
                for (var step = 0; cellNode != null && cellBound == null && step < 6;
                        cellNode = cellNode.parent, step++)
                    if (cellNode.GetComponents<UnityEngine.Component>()
                            .Any(c => c != null && c.GetType().Name == "ClickEvent"))
                        cellBound = cellNode;
                    else
                        foreach (Transform child in cellNode)
                            if (child.gameObject.activeInHierarchy
                                    && child.name.EndsWith("ClickEvent", StringComparison.Ordinal))
                            {
                                cellBound = child;
                                break;
                            }
                if (cellBound != null)
                {
                    var cellData = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current)
                    {
                        button = UnityEngine.EventSystems.PointerEventData.InputButton.Left
                    };
                    UnityEngine.EventSystems.ExecuteEvents.Execute(cellBound.gameObject, cellData,
                        UnityEngine.EventSystems.ExecuteEvents.pointerDownHandler);
                    UnityEngine.EventSystems.ExecuteEvents.Execute(cellBound.gameObject, cellData,
                        UnityEngine.EventSystems.ExecuteEvents.pointerUpHandler);
                    UnityEngine.EventSystems.ExecuteEvents.Execute(cellBound.gameObject, cellData,
                        UnityEngine.EventSystems.ExecuteEvents.pointerClickHandler);
                }
                UnityEngine.Debug.Log("[LansaNix.IdleUI] presscell " + argument + ": "
                    + (cellBound != null ? "clicou " + cellBound.name : "não achou"));
                break;
            }
            case "fields":
            {
                // Campos simples dos componentes de um objeto pelo nome exato.
                var fieldsRoot = UnityEngine.Object.FindObjectsOfType<UnityEngine.Transform>()
                    .FirstOrDefault(t => t.name == argument);
                if (fieldsRoot == null)
                {
                    UnityEngine.Debug.Log("[LansaNix.IdleUI] fields " + argument + ": nada");
                    break;
                }
                foreach (var fieldsOwner in fieldsRoot.GetComponents<MonoBehaviour>())
                    foreach (var fieldInfo in fieldsOwner.GetType().GetFields(
                                 BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (fieldInfo.FieldType.IsPrimitive || fieldInfo.FieldType.IsEnum
                            || fieldInfo.FieldType == typeof(Vector2) || fieldInfo.FieldType == typeof(RectOffset))
                            UnityEngine.Debug.Log("[LansaNix.IdleUI] field " + fieldsOwner.GetType().Name + "."
                                + fieldInfo.Name + " = " + fieldInfo.GetValue(fieldsOwner)?.ToString());
                break;
            }
            case "vigil":        DiagnoseVigil(argument); break;
            case "linktip":      ItemLinkTip.Test(argument); break;
            // When the argument does not parse, TryParse sets _showcaseTest to 0.
            case "vitrinetest":  int.TryParse(argument, out _showcaseTest); break;
            case "feelsound":    FeelSettings.PlaySound(); break;
            case "invite":       InviteButton.Test(); break;
            case "hitrecord":    HitRecordLine.Test(); break;
            case "asset":
            {
                // Campos do GetAssetData do LC_AssetManagerIns – 'asset <tipo> [chave]'.
                var assetParts = argument.Split(' ');
                var assetManager = _global.Obf_RuA<Obf_R.Obf_ff>("LC_AssetManagerIns");
                var assetGet = assetManager?.Obf_RuA<Obf_R.Obf_Ef>("GetAssetData");
                var assetType = assetGet?.Obf_HuA(assetManager, assetParts[0])?.FirstOrDefault() as Obf_R.Obf_ff;
                if (assetType == null)
                    UnityEngine.Debug.Log("[LansaNix.IdleUI] asset " + argument + ": nada");
                else if (assetParts.Length < 2)
                    UnityEngine.Debug.Log("[LansaNix.IdleUI] asset " + argument + ": " + Fields(assetType));
                else
                {
                    var assetEntry = default(object);
                    // Keys are compared by their text, so numeric keys match their decimal form.
                    // The last match wins.
                    foreach (var key in assetType.Obf_PuA())
                        if (key != null && key.ToString() == assetParts[1])
                            assetEntry = assetType.Obf_NuA(key);
                    UnityEngine.Debug.Log("[LansaNix.IdleUI] asset " + argument + ": " + (assetEntry is Obf_R.Obf_ff ert
                        ? Fields(ert) : (assetEntry?.ToString() ?? "nada")));
                }
                break;
            }
            case "taskasset":
            {
                // Entrada de AllTaskInfo com a chave numérica dada, em cada grupo.
                var taskManager = _global.Obf_RuA<Obf_R.Obf_ff>("LC_AssetManagerIns");
                var taskInfo = taskManager?.Obf_RuA<Obf_R.Obf_Ef>("GetAssetData")
                    ?.Obf_HuA(taskManager, "AllTaskInfo")?.FirstOrDefault() as Obf_R.Obf_ff;
                if (taskInfo == null)
                {
                    UnityEngine.Debug.Log("[LansaNix.IdleUI] taskasset: AllTaskInfo não achado");
                    break;
                }
                var taskId = long.TryParse(argument, out var taskParsed) ? taskParsed : 0L;
                foreach (var taskKey in taskInfo.Obf_PuA().Cast<object>())
                {
                    var taskValue = taskInfo.Obf_NuA(taskKey);
                    if (!(taskValue is Obf_R.Obf_ff taskTable))
                    {
                        UnityEngine.Debug.Log("[LansaNix.IdleUI] taskasset " + taskKey + " = " + taskValue);
                        continue;
                    }
                    var taskKeys = taskTable.Obf_PuA().Cast<object>().ToList();
                    var taskEntry = default(object);
                    // Keys are compared as numbers after ToString, so the key 12 and the text "12"
                    // both match. With no break, the last match wins. A non-numeric argument
                    // searches for id 0.
                    foreach (var entryKey in taskKeys)
                        if (entryKey != null && long.TryParse(entryKey.ToString(), out var entryId) && entryId == taskId)
                            taskEntry = taskTable.Obf_NuA(entryKey);
                    // Nested tables are shown one level deep, with their values joined by commas
                    // and without their keys.
                    var taskText = taskEntry is Obf_R.Obf_ff entryTable
                        ? string.Join(" | ", entryTable.Obf_PuA().Cast<object>()
                            .Select(f => f + "=" + (entryTable.Obf_NuA(f) is Obf_R.Obf_ff inner
                                ? (object)("{" + string.Join(",", inner.Obf_PuA().Cast<object>()
                                    .Select(x => (object)inner.Obf_NuA(x))) + "}")
                                : (object)entryTable.Obf_NuA(f))))
                        : (taskEntry?.ToString() ?? "nada");
                    UnityEngine.Debug.Log("[LansaNix.IdleUI] taskasset " + taskKey + ": " + taskKeys.Count
                        + " chaves; " + taskId + " -> " + taskText);
                }
                break;
            }
            case "dump":
            {
                // Todos os objetos e textos de uma tela aberta, pelo nome exato ou parcial.
                var dumpRoot = UnityEngine.Object.FindObjectsOfType<UnityEngine.Transform>()
                    .FirstOrDefault(t => t.name == argument)
                    ?? UnityEngine.Object.FindObjectsOfType<UnityEngine.Transform>()
                        .FirstOrDefault(t => t.name.IndexOf(argument, StringComparison.OrdinalIgnoreCase) >= 0);
                if (dumpRoot == null)
                {
                    UnityEngine.Debug.Log("[LansaNix.IdleUI] dump " + argument + ": nada");
                    break;
                }
                foreach (var dTransform in dumpRoot.GetComponentsInChildren<UnityEngine.Transform>(true))
                {
                    var dPath = dTransform.name;
                    // The path stops at the root's parent, so every path starts with the root's
                    // name.
                    for (var dUp = dTransform.parent; dUp != null && dUp != dumpRoot.parent; dUp = dUp.parent)
                        dPath = dUp.name + "/" + dPath;
                    var dRect = dTransform as UnityEngine.RectTransform;
                    var dText = dTransform.GetComponent<TMPro.TMP_Text>();
                    UnityEngine.Debug.Log("[LansaNix.IdleUI] dump " + dPath
                        + " active=" + dTransform.gameObject.activeSelf
                        + (dRect != null ? " pos=" + dRect.anchoredPosition + " size=" + dRect.rect.size : "")
                        + " comps=" + string.Join(",", dTransform.GetComponents<UnityEngine.Component>()
                            .Where(c => c != null && !(c is UnityEngine.Transform))
                            .Select(c => c.GetType().Name))
                        + (dText != null ? " text=" + (dText.text ?? "").Replace("\n", " | ") : ""));
                }
                break;
            }
            case "tree":
            {
                // Textos, barras e sliders de uma tela aberta, pelo nome exato ou parcial.
                var treeRoot = UnityEngine.Object.FindObjectsOfType<UnityEngine.Transform>()
                    .FirstOrDefault(t => t.name == argument)
                    ?? UnityEngine.Object.FindObjectsOfType<UnityEngine.Transform>()
                        .FirstOrDefault(t => t.name.IndexOf(argument, StringComparison.OrdinalIgnoreCase) >= 0);
                if (treeRoot == null)
                {
                    // Unity appends "(Clone)" to instantiated objects, so this lists the open
                    // UI_Sys and UI_Com screens, each name once, at most 60.
                    UnityEngine.Debug.Log("[LansaNix.IdleUI] tree " + argument + ": nada; abertas: "
                        + string.Join(" ", UnityEngine.Object.FindObjectsOfType<UnityEngine.Transform>()
                            .Where(t => t.name.EndsWith("(Clone)", StringComparison.Ordinal)
                                && (t.name.StartsWith("UI_Sys", StringComparison.Ordinal)
                                    || t.name.StartsWith("UI_Com", StringComparison.Ordinal)))
                            .Select(t => t.name).Distinct().Take(60)));
                    break;
                }
                UnityEngine.Debug.Log("[LansaNix.IdleUI] tree root " + treeRoot.name);
                foreach (var treeText in treeRoot.GetComponentsInChildren<TMPro.TMP_Text>(true))
                {
                    var treeRect = (UnityEngine.RectTransform)treeText.transform;
                    UnityEngine.Debug.Log("[LansaNix.IdleUI] tree " + treeText.transform.parent.name + "/" + treeText.name
                        + " pos=" + treeRect.anchoredPosition + " size=" + treeRect.rect.size
                        + " active=" + treeText.gameObject.activeInHierarchy
                        + " text=" + (treeText.text ?? "").Replace("\n", " | "));
                }
                // Barras: imagem preenchida e slider.
                foreach (var treeBar in treeRoot.GetComponentsInChildren<UnityEngine.UI.Image>(true)
                    .Where(i => i.type == UnityEngine.UI.Image.Type.Filled))
                    UnityEngine.Debug.Log("[LansaNix.IdleUI] tree bar " + treeBar.transform.parent.name + "/" + treeBar.name
                        + " fill=" + treeBar.fillAmount + " method=" + treeBar.fillMethod
                        + " size=" + ((UnityEngine.RectTransform)treeBar.transform).rect.size
                        + " active=" + treeBar.gameObject.activeInHierarchy);
                foreach (var treeSlider in treeRoot.GetComponentsInChildren<UnityEngine.UI.Slider>(true))
                    UnityEngine.Debug.Log("[LansaNix.IdleUI] tree slider " + treeSlider.transform.parent.name + "/" + treeSlider.name
                        + " value=" + treeSlider.value + " fill=" + (treeSlider.fillRect != null ? treeSlider.fillRect.name : "-")
                        + " active=" + treeSlider.gameObject.activeInHierarchy);
                break;
            }
            case "items":
                OpenItems();
                break;
            case "actdebug":
            {
                // Situação dos eventos de temporada no cliente: se cada ID está aberto
                // (IsActivityOpen) e se tem linha na configuração.
                var actApi = _global.Obf_LuA<Obf_R.Obf_ff>("package.loaded.lc_seasonhelper");
                var actOpen = actApi?.Obf_RuA<Obf_R.Obf_Ef>("IsActivityOpen");
                var actConfig = PassChallenges.Values(PassChallenges.Configs(), "m_kCFG_NewActivityConfig");
                foreach (var idText in argument.Split(' '))
                {
                    // Non-numeric words are skipped. Each lookup has its own try, so one failure
                    // is logged as text in place of the value and the other IDs still run.
                    if (!long.TryParse(idText, out var actId))
                        continue;
                    var actOpenValue = default(object);
                    try { actOpenValue = actOpen?.Obf_HuA(actId)?.FirstOrDefault(); }
                    catch (Exception ex) { actOpenValue = "erro " + ex.Message; }
                    var actRow = default(object);
                    try { actRow = actConfig?.Obf_ruA<long, Obf_R.Obf_ff>(actId); }
                    catch (Exception ex) { actRow = "erro " + ex.Message; }
                    UnityEngine.Debug.Log("[LansaNix.IdleUI] actdebug " + actId + " open=" + (actOpenValue ?? "nil")
                        + " row=" + (actRow != null));
                }
                break;
            }
            case "interact":
                // Chama lc_interacthelper.DoInteraction com a lista de IDs "id,id,...".
                var interactModule = _global.Obf_LuA<Obf_R.Obf_ff>("package.loaded");
                var interactApi = interactModule == null ? null
                    : interactModule.Obf_RuA<Obf_R.Obf_ff>("lc_interacthelper");
                var interactDo = interactApi?.Obf_RuA<Obf_R.Obf_Ef>("DoInteraction");
                if (interactDo == null)
                    UnityEngine.Debug.Log("[LansaNix.IdleUI] interact: DoInteraction não achado");
                else
                    interactDo.Obf_HuA(new object[] { PassChallenges.List(argument.Split(',').Cast<object>().ToArray()) });
                break;
            case "tipguid":
            {
                // Tooltip de um item criado pelo segundo ID com os dados base do primeiro:
                // 'tipguid <idBase>,<idItem>'.
                var tipHelper = _global.Obf_RuA<Obf_R.Obf_ff>("LC_ItemHelper");
                var tipParts = argument.Split(',');
                var tipItem = tipHelper?.Obf_RuA<Obf_R.Obf_Ef>("CreateItemDataByData")
                    ?.Obf_HuA(long.Parse(tipParts[1]), 1L, true)?.FirstOrDefault() as Obf_R.Obf_ff;
                // "base,item": the second ID creates the item, and the first ID's base info
                // replaces its kData before the tip is shown.
                var tipInfo = tipHelper?.Obf_RuA<Obf_R.Obf_Ef>("GetItemBaseInfo")
                    ?.Obf_HuA(long.Parse(tipParts[0]))?.FirstOrDefault();
                if (tipInfo != null)
                    tipItem?.Obf_luA<string, object>("kData", tipInfo);
                UnityEngine.Debug.Log("[LansaNix.IdleUI] tipguid " + argument + ": " + (tipItem != null));
                // The tip is anchored to MainHud's transform, or to null when MainHud is not
                // found.
                tipHelper?.Obf_RuA<Obf_R.Obf_Ef>("ShowTips")?.Obf_HuA(tipItem,
                    UnityEngine.GameObject.Find(MainHud)?.transform);
                break;
            }
            case "tip":
            {
                // Exibe um tooltip de item nativo do cliente pelo ID do item.
                var tipHelper = _global.Obf_RuA<Obf_R.Obf_ff>("LC_ItemHelper");
                object tipItem = tipHelper?.Obf_RuA<Obf_R.Obf_Ef>("CreateItemDataByData")
                    ?.Obf_HuA(long.Parse(argument), 1L, true)?.FirstOrDefault();
                tipHelper?.Obf_RuA<Obf_R.Obf_Ef>("ShowTips")
                    ?.Obf_HuA(tipItem, UnityEngine.GameObject.Find(MainHud)?.transform);
                break;
            }
            case "chatlines":
            {
                // Despeja o buffer real do chat do cliente por canal.
                var chatHelper = _global.Obf_RuA<Obf_R.Obf_ff>("LC_ChatHelper")
                    ?? _global.Obf_LuA<Obf_R.Obf_ff>("package.loaded.lc_chathelper");
                var chatAll = chatHelper?.Obf_RuA<object>("m_kAllChannelContent") as Obf_R.Obf_ff;
                if (chatAll == null)
                {
                    UnityEngine.Debug.Log("[LansaNix.IdleUI] chatlines: m_kAllChannelContent não achado");
                    break;
                }
                foreach (var chKey in chatAll.Obf_PuA())
                {
                    var chName = chKey?.ToString() ?? "";
                    // An empty argument shows every channel. Otherwise the match is a
                    // case-sensitive substring.
                    if (argument.Length > 0 && chName.IndexOf(argument, StringComparison.Ordinal) < 0)
                        continue;
                    if (!(chatAll.Obf_NuA(chKey) is Obf_R.Obf_ff chBuf))
                        continue;
                    var chValues = chBuf.Obf_PuA().Cast<object>().ToList();
                    UnityEngine.Debug.Log("[LansaNix.IdleUI] chatlines " + chName + ": " + chValues.Count);
                    foreach (var chValue in chValues)
                    {
                        var chItem = chBuf.Obf_NuA(chValue);
                        if (!(chItem is Obf_R.Obf_ff chTable))
                        {
                            UnityEngine.Debug.Log("[LansaNix.IdleUI]   " + chValue + " = " + chItem);
                            continue;
                        }
                        var chTableValues = chTable.Obf_PuA().Cast<object>().ToList();
                        UnityEngine.Debug.Log("[LansaNix.IdleUI]   " + chValue + ": " + chTableValues.Count + " itens");
                        // Only the last five rows are shown. With 12 rows, Skip(7) shows rows 8 to
                        // 12; with 3 rows, Skip(0) shows all.
                        foreach (var chRow in chTableValues.Skip(Math.Max(0, chTableValues.Count - 5)))
                        {
                            if (chTable.Obf_NuA(chRow) is Obf_R.Obf_ff chFields)
                                UnityEngine.Debug.Log("[LansaNix.IdleUI]     " + chRow + ": " + Show(chFields));
                        }
                    }
                }
                break;
            }
            case "partydrop":
                DiagnoseBagDrop(argument);
                break;
            case "party":
                DiagnoseParty(argument);
                break;
            case "where":
                Send("where:" + argument);
                break;
            case "monthly":
                OpenMonthlyCards();
                break;
            case "lottery":
                EventLottery.Open();
                break;
            case "cfgprobe":
            {
                // Linha da configuração nativa 'm_kCFG_<nome>' pela chave, com os campos de
                // valor mais comuns.
                var cfgParts = argument.Split(' ');
                var cfgConfigs = PassChallenges.Configs();
                var cfgName = "m_kCFG_" + cfgParts[0];
                var cfgValues = PassChallenges.Values(cfgConfigs, cfgName);
                var cfgKey = default(object);
                // The second word is used as a string key, or "" when it is missing. An exception
                // is kept as text so the log line is still written.
                try { cfgKey = cfgValues?.Obf_RuA<object>(cfgParts.Length > 1 ? cfgParts[1] : ""); }
                catch (Exception ex3) { cfgKey = "erro " + ex3.Message; }
                var cfgRow = cfgKey as Obf_R.Obf_ff;
                var cfgFields = "";
                if (cfgRow != null)
                    foreach (var fieldName in new[] { "_kValue", "_iValue", "_value", "value", "_kParam", "_iParam",
                                 "_fValue", "_sValue", "_iID", "_kID", "_sKey" })
                    {
                        var fieldValue = default(object);
                        // Each candidate field is read in its own try. Missing or failing names
                        // are dropped silently.
                        try { fieldValue = cfgRow.Obf_RuA<object>(fieldName); } catch { }
                        if (fieldValue != null)
                            cfgFields += " " + fieldName + "=" + fieldValue;
                    }
                UnityEngine.Debug.Log("[LansaNix.IdleUI] cfgprobe " + argument + ": values=" + (cfgValues != null)
                    + " row=" + (cfgKey?.GetType().Name ?? "nil") + " " + cfgKey + cfgFields);
                break;
            }
            case "gfx":
            {
                // Toca um efeito pelo caminho e posição – 'gfx <caminho> <x> <y> <z> ...', ou
                // 'gfx <caminho> aqui' perto do personagem; sem posição lista os tipos de
                // enum_GfxBindType.
                _gfxParts = argument.Split(' ');
                if (_gfxParts.Length < 2)
                {
                    var kinds = _global.Obf_LuA<Obf_R.Obf_ff>("enum_GfxBindType");
                    UnityEngine.Debug.Log("[LansaNix.IdleUI] gfx tipos: " + (kinds == null ? "nada"
                        : string.Join(" ", kinds.Obf_PuA().Cast<object>().Select(
                            k => k + "=" + kinds.Obf_NuA(k)))));
                    break;
                }
                // The seventh word, when present, is passed as a number if it parses and as text
                // otherwise.
                object gfxParent = _gfxParts.Length > 6
                    ? (long.TryParse(_gfxParts[6], out var gfxParentId) ? (object)gfxParentId : _gfxParts[6]) : null;
                if (_gfxParts[1] == "aqui")
                {
                    var gfxHero = PlazaFx.Hero();
                    // Without a hero, this falls through to the coordinate form below, with "aqui"
                    // read as the x word.
                    if (gfxHero != null)
                    {
                        // The effect is placed 2 units along x and z from the hero, at the ground
                        // height there. Words 2 and 3 feed the last two numbers, since there are
                        // no coordinate words. Ground is computed again only for the log.
                        UnityEngine.Debug.Log("[LansaNix.IdleUI] gfx " + argument + " em " + gfxHero + ": "
                            + PlazaFx.Play(_gfxParts[0], gfxHero.Value.x + 2f,
                                PlazaFx.Ground(gfxHero.Value.x + 2f, gfxHero.Value.y,
                                    gfxHero.Value.z + 2f),
                                gfxHero.Value.z + 2f, GfxNumber(2, 5f), GfxNumber(3, 1f), null)
                            + " chão " + PlazaFx.Ground(gfxHero.Value.x + 2f,
                                gfxHero.Value.y, gfxHero.Value.z + 2f));
                        break;
                    }
                }
                UnityEngine.Debug.Log("[LansaNix.IdleUI] gfx " + argument + ": "
                    + PlazaFx.Play(_gfxParts[0], GfxNumber(1, 0f), GfxNumber(2, 0f), GfxNumber(3, 0f),
                        GfxNumber(4, 5f), GfxNumber(5, 1f), gfxParent));
                break;
            }
            case "uinames":
            {
                // Chaves do enum UINames do cliente que contêm o argumento.
                var names = _global.Obf_RuA<Obf_R.Obf_ff>("UINames");
                // A missing UINames gives an empty list. The count is complete, but at most 80
                // names are listed.
                var all = names?.Obf_quA<string>()
                    .Where(n => n.IndexOf(argument, StringComparison.OrdinalIgnoreCase) >= 0)
                    .OrderBy(n => n).ToList() ?? new List<string>();
                UnityEngine.Debug.Log("[LansaNix.IdleUI] uinames " + argument + ": " + all.Count + " "
                    + string.Join(" ", all.Take(80)));
                break;
            }
            case "loot":
                DiagnoseLoot(argument);
                break;
            case "luacall":
            {
                // Chama uma função de módulo Lua carregado pelo caminho: 'luacall
                // <módulo> <função> [argumentos...]'.
                var luaCall = new LuaCallState();
                var luaCallParts = argument.Split(' ');
                luaCall.module = _global.Obf_LuA<Obf_R.Obf_ff>("package.loaded")
                    ?.Obf_RuA<Obf_R.Obf_ff>(luaCallParts[0]);
                // At least the module and the function are needed. Arguments start at the third
                // word, and nil results are printed as "nil".
                var luaCallFunction = luaCallParts.Length > 1 ? luaCall.module?.Obf_RuA<Obf_R.Obf_Ef>(luaCallParts[1]) : null;
                if (luaCallFunction == null)
                {
                    UnityEngine.Debug.Log("[LansaNix.IdleUI] luacall: não achado");
                    break;
                }
                var luaCallArguments = luaCallParts.Skip(2).Select(luaCall.luaArgument).ToArray();
                var luaCallResults = luaCallFunction.Obf_HuA(luaCallArguments);
                UnityEngine.Debug.Log("[LansaNix.IdleUI] luacall " + argument + " = "
                    + string.Join(", ", (luaCallResults ?? new object[0]).Select(
                        result => result == null ? "nil" : result.ToString())));
                break;
            }
            case "hit":
                LogPointerHit();
                break;
        }
        // This runs after every command, including unknown ones. The logged command is the first
        // word only. When _autoDal or a field is null, the concatenation prints nothing after the
        // "=".
        var taxidermyAsset = _autoDal?.Obf_RuA<Obf_R.Obf_Ef>("GetAutoBattleInfo")
            ?.Obf_HuA(_autoDal)?.FirstOrDefault() as Obf_R.Obf_ff;
        var taxidermyData = _autoDal?.Obf_RuA<Obf_R.Obf_Ef>("GetMonsterData")
            ?.Obf_HuA(_autoDal)?.FirstOrDefault() as Obf_R.Obf_ff;
        UnityEngine.Debug.Log("[LansaNix.IdleUI] diagnostic=" + command + " active=" + _active
            + " auto=" + AutoEnabled()
            + " host=" + (_root != null && _root.activeInHierarchy) + " view=" + (_view != null && _view.activeInHierarchy)
            + " patrol=" + taxidermyAsset?.Obf_RuA<object>("isInsitu")
            + " allEnemies=" + taxidermyAsset?.Obf_RuA<object>("isAllEnemy")
            + " range=" + taxidermyAsset?.Obf_RuA<object>("autoAttackRange")
            + " monsterMap=" + taxidermyData?.Obf_RuA<object>("iMapId"));
        string Show(Obf_R.Obf_ff table)
        {
            // At most 12 keys are shown, nested tables appear as {...}, and newlines become spaces
            // to keep one log line.
            return string.Join(" | ", table.Obf_PuA().Cast<object>().Take(12)
                .Select(key => key + "=" + (table.Obf_NuA(key) is Obf_R.Obf_ff ? "{...}" :
                              (object)table.Obf_NuA(key)))).Replace('\n', ' ');
        }
        // This allows up to 40 keys and, unlike Show, keeps any newlines.
        string Fields(Obf_R.Obf_ff table) =>
            string.Join(" | ", table.Obf_PuA().Cast<object>().Take(40)
                .Select(key => key + "=" + (table.Obf_NuA(key) is Obf_R.Obf_ff ? "{...}" :
                              (object)table.Obf_NuA(key))));
    }
}
}
