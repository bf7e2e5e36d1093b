/*
 * Builds the party window: a scrolling column of cards, one for each hero in _partyHeroes, and,
 * for a chosen hero, a bags screen with the requester's bag, that hero's worn row and that hero's
 * bag. BagsPanel draws from the stored _bags response. While drawing, it fills _bagZones with
 * named drop areas ("mine", "worn", "his"), and each drawn piece gets a BagHands component holding
 * its guid, side, grid and usability. BagZoneAt maps a screen point to one of those zones. BagDrop
 * turns a source/target pair into a "party:verb:hero:token" message for the server, and BagDouble
 * and DiagnoseBagDrop both go through it. Scroll contents are sized by hand from item counts, with
 * no layout components.
 */
namespace LansaNix.ClientHooks;

using System;
using System.Linq;
using Obf_R;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public static partial class NativeIdleShop
{
    /// <summary>
    /// The two scroll arguments let a redraw put each bag back at the offset it had before; Fill
    /// clamps them to the new content height.
    /// </summary>
    private static void BagsPanel(float mineScroll = 0f, float hisScroll = 0f)
    {
        Transform parent = _view.transform;
        Response d = _bags;
        // The zones are cleared before the null check, so with no data no stale zone remains and
        // BagZoneAt returns null for every point.
        _bagZones.Clear();
        if (d == null)
            return;
        Piece(parent, "BagFundo", new Vector2(-420f, 222f), 52f, "common_avatar_bg_01_npc_my", Color.white);
        // Falls back to the default head when the name is empty or no sprite of that name can be
        // found.
        Piece(parent, "BagRosto", new Vector2(-420f, 222f), 48f, !string.IsNullOrEmpty(d.head) && NativeIdleTheme.Sprite(d.head) != null ? d.head : "common_avatar_01", Color.white).preserveAspect = true;
        Piece(parent, "BagAro", new Vector2(-420f, 222f), 54f, "common_avatar_line_01_my", Color.white);
        TMP_Text title = Label(parent, d.heroName + "  ·  " + d.job + "  ·  Nv. " + d.level, new Vector2(-30f, 230f), new Vector2(620f, 34f), 26f, NativeIdleTheme.Ink);
        title.alignment = TextAlignmentOptions.Left;
        title.fontStyle = FontStyles.Bold;
        // Only the wording and the colour change when the hero is busy: red for the busy notice,
        // ink for the usage hint.
        Label(parent, d.busy ? d.heroName + " está em jogo agora: saia dele para trocar itens por aqui." : "Arraste entre as mochilas. Arraste para a fileira de cima para vestir. Clique duplo manda para o outro lado.", new Vector2(-30f, 202f), new Vector2(620f, 26f), 17f, d.busy ? new Color(0.78f, 0.16f, 0.16f, 1f) : NativeIdleTheme.Ink).alignment = TextAlignmentOptions.Left;
        NativeIdleTheme.Button(parent, "BagVoltar", new Vector2(390f, 222f), new Vector2(170f, 48f), "Voltar", OpenParty, false);
        // Mochila do personagem que fez o pedido (esquerda de cima).
        TMP_Text mineTitle = Label(parent, "Sua mochila   " + Room(d.mineRoom), new Vector2(-250f, 166f), new Vector2(460f, MvpNoteHeight), 19f, NativeIdleTheme.Ink);
        mineTitle.alignment = TextAlignmentOptions.Left;
        mineTitle.fontStyle = FontStyles.Bold;
        // BagArea registers its viewport as zone "mine" and returns the inner content, which Fill
        // then populates.
        _bagsMine = BagArea(parent, "BagMinha", new Vector2(-250f, -50f), new Vector2(460f, 420f), "mine");
        Fill(_bagsMine, d.mine, "mine", mineScroll);
        // Direita de cima: a caixa com a fileira do que o personagem veste.
        TMP_Text wornTitle = Label(parent, "Vestido", new Vector2(245f, 166f), new Vector2(460f, MvpNoteHeight), 19f, NativeIdleTheme.Ink);
        wornTitle.alignment = TextAlignmentOptions.Left;
        wornTitle.fontStyle = FontStyles.Bold;
        RectTransform box = NativeIdleTheme.Rect(parent, "BagVestido", new Vector2(245f, 118f), new Vector2(460f, 64f));
        Image card = box.gameObject.AddComponent<Image>();
        card.sprite = NativeIdleTheme.Sprite("common_white_yuanjiao_02");
        card.type = Image.Type.Sliced;
        card.color = new Color(0.55f, 0.42f, 0.25f, 0.12f);
        // The worn box is registered directly as a zone and has no scroll area, since its eight
        // slots always fit.
        _bagZones.Add(("worn", box));
        // A fileira do personagem: 8 lugares fixos.
        for (int grid = 1; grid <= WornGrids; grid++)
        {
            // Slot centres start at -202 and step 57 to the right, so slot 8 sits at 197 and its
            // 54-wide frame ends at 224, inside the 460-wide box.
            Vector2 at = new Vector2(-202 + (grid - 1) * 57, 0f);
            // A null worn list counts as empty. Only the first cell whose grid matches is shown,
            // and cells with a grid outside 1..WornGrids are never drawn.
            PartyBagCell cell = (d.worn ?? System.Array.Empty<PartyBagCell>()).FirstOrDefault(c => c.grid == grid);
            if (cell != null)
            {
                BagItem(box, cell, "worn", at, 54f);
                continue;
            }
            // The placeholder icon name is built from the slot number and drawn only when a sprite
            // of that name exists.
            string mark = "icon_equip_00" + grid + "_a";
            // Empty slots ignore raycasts, so a drop over them falls through to the box, which is
            // the registered "worn" zone.
            Image slot = NativeIdleTheme.Image(box, "Vazio" + grid, at, new Vector2(54f, 54f), QualityFrames[0], Color.white);
            slot.raycastTarget = false;
            if (NativeIdleTheme.Sprite(mark) != null)
                NativeIdleTheme.Image(slot.transform, "Lugar", Vector2.zero, new Vector2(40f, 40f), mark, new Color(1f, 1f, 1f, 0.55f)).raycastTarget = false;
        }
        TMP_Text hisTitle = Label(parent, "Mochila de " + d.heroName + "   " + Room(d.hisRoom), new Vector2(245f, 70f), new Vector2(460f, 26f), 18f, NativeIdleTheme.Ink);
        hisTitle.alignment = TextAlignmentOptions.Left;
        hisTitle.fontStyle = FontStyles.Bold;
        // Shorter than the requester's bag (320 against 420) to leave room for the worn row above
        // it.
        _bagsHis = BagArea(parent, "BagDele", new Vector2(245f, -98f), new Vector2(460f, 320f), "his");
        Fill(_bagsHis, d.his, "his", hisScroll);
    }

    // A área de rolagem de uma mochila: máscara, fundo e um conteúdo ancorado no topo, cuja
    // altura é calculada direto em Fill, sem layout automático.
    private static RectTransform BagArea(Transform parent, string name, Vector2 at, Vector2 size, string zone)
    {
        // The viewport carries the mask, the tinted background and the ScrollRect, and it is the
        // rectangle registered as the drop zone.
        RectTransform viewport = NativeIdleTheme.Rect(parent, name, at, size);
        viewport.gameObject.AddComponent<RectMask2D>();
        Image cell = viewport.gameObject.AddComponent<Image>();
        cell.sprite = NativeIdleTheme.Sprite("common_white_yuanjiao_02");
        cell.type = Image.Type.Sliced;
        cell.color = new Color(0.55f, 0.42f, 0.25f, 0.12f);
        cell.raycastTarget = true; // o visualizador recebe o arrasto sobre as células
        RectTransform content = NativeIdleTheme.Rect(viewport, "Conteudo", Vector2.zero, size);
        // Anchor and pivot at the top centre: children are placed at negative y from the top edge,
        // and a positive anchoredPosition.y scrolls the content upward.
        content.anchorMin = content.anchorMax = new Vector2(0.5f, 1f);
        content.pivot = new Vector2(0.5f, 1f);
        content.anchoredPosition = Vector2.zero;
        ScrollRect scroll = viewport.gameObject.AddComponent<ScrollRect>();
        scroll.content = content;
        scroll.viewport = viewport;
        scroll.horizontal = false;
        scroll.vertical = true;
        scroll.movementType = ScrollRect.MovementType.Clamped;
        scroll.scrollSensitivity = 40f;
        // The zone is the viewport rather than the content, so a drop anywhere in the visible area
        // counts, even over an empty or scrolled bag.
        _bagZones.Add((zone, viewport));
        return content;
    }

    // Coloca as peças do lado na área de rolagem e dimensiona o conteúdo para a grade inteira.
    private static void Fill(RectTransform content, PartyBagCell[] cells, string side, float scroll)
    {
        // A null list is drawn like an empty bag, with the placeholder text and the minimum
        // height.
        cells ??= System.Array.Empty<PartyBagCell>();
        float width = content.rect.width;
        // Counts how many whole steps fit in the width less an 8-unit margin, never fewer than one
        // column.
        int columns = Math.Max(1, (int)((width - 8f) / BagStep));
        // Centres the full row on the content's middle; the 42 offset moves from the row's left
        // edge to the first cell's centre.
        float first = -(columns * BagStep) / 2f + 42f;
        for (int index = 0; index < cells.Length; index++)
        {
            // index % columns picks the column and index / columns the row. With 4 columns, index
            // 9 lands in column 1 of row 2, and row 0 is centred 46 below the top.
            Vector2 at = new Vector2(first + (index % columns) * BagStep, -46f - (index / columns) * BagStep);
            RectTransform cell = BagItem(content, cells[index], side, at, BagCell).rectTransform;
            // Anchors are pinned to the top centre and the position set again, so at is measured
            // from the content's top edge like the other children.
            cell.anchorMin = cell.anchorMax = new Vector2(0.5f, 1f);
            cell.anchoredPosition = at;
        }
        if (cells.Length == 0)
        {
            TMP_Text empty = Label(content, side == "mine" ? "Nada na mochila." : "Mochila vazia. Arraste itens para cá.", new Vector2(0f, -40f), new Vector2(width - 20f, 30f), 18f, NativeIdleTheme.Ink);
            RectTransform view = empty.rectTransform;
            view.anchorMin = view.anchorMax = new Vector2(0.5f, 1f);
            view.anchoredPosition = new Vector2(0f, -40f);
            empty.raycastTarget = false;
        }
        // Ceiling division: 10 cells in 4 columns give (10 + 3) / 4 = 3 rows, and 0 cells give 0
        // rows.
        int rows = (cells.Length + columns - 1) / columns;
        // The content's parent is the viewport created in BagArea, so its height is the visible
        // height.
        float height = ((RectTransform)content.parent).rect.height;
        // Never shorter than the viewport, so a short bag has nothing to scroll under the clamped
        // movement.
        float total = Math.Max(height, rows * BagStep + 16f);
        content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, total);
        // Restores the saved offset within 0..total-height. With total 600, a 420 viewport and a
        // saved 300, the content goes to 180.
        content.anchoredPosition = new Vector2(0f, Mathf.Clamp(scroll, 0f, Math.Max(0f, total - height)));
    }

    // Uma peça da mochila: ícone com a moldura da qualidade, a contagem no canto e o que ela
    // carrega guardado num componente, para o arrasto e o duplo clique.
    private static Image BagItem(Transform parent, PartyBagCell cell, string side, Vector2 at, float size)
    {
        // The quality is clamped to 0..6, so an out-of-range value takes the nearest frame. The
        // guid in the object name keeps pieces distinguishable in the hierarchy.
        Image piece = NativeIdleTheme.Image(parent, "Peca" + cell.guid, at, new Vector2(size, size), QualityFrames[Mathf.Clamp(cell.quality, 0, 6)], Color.white);
        piece.raycastTarget = true; // a peça é o alvo do arrasto entre as mochilas
        // In the worn row only the move flag counts; in the bags, either move or wear makes the
        // piece usable. Unusable icons are drawn at 45% opacity.
        bool usable = side == "worn" ? cell.move : cell.move || cell.wear;
        if (NativeIdleTheme.Sprite(cell.icon) != null)
        {
            Image icon = NativeIdleTheme.Image(piece.transform, "Icone", Vector2.zero, new Vector2(size - 10f, size - 10f), cell.icon, usable ? Color.white : new Color(1f, 1f, 1f, 0.45f));
            icon.preserveAspect = true;
            icon.raycastTarget = false;
        }
        // A count appears only above 1, formatted with ShopCulture's digit grouping.
        if (cell.count > 1)
        {
            TMP_Text stack = Label(piece.transform, "×" + cell.count.ToString("N0", ShopCulture), new Vector2(4f, -size / 2f + 12f), new Vector2(size - 6f, 22f), 16f, Color.white);
            stack.alignment = TextAlignmentOptions.BottomRight;
            stack.outlineWidth = 0.25f;
            stack.outlineColor = Color.black;
            stack.raycastTarget = false;
        }
        // The component receives the same side, guid and grid values that BagDrop and BagDouble
        // take as arguments.
        BagHands hands = piece.gameObject.AddComponent<BagHands>();
        hands.Guid = cell.guid;
        hands.Side = side;
        hands.Grid = cell.grid;
        hands.Icon = cell.icon;
        hands.Quality = cell.quality;
        hands.Usable = usable;
        return piece;
    }

    // Em qual mochila está o ponto da tela.
    private static string BagZoneAt(Vector2 screen, Camera camera)
    {
        // Zones are tested in the order they were added (mine, worn, his), and the first
        // containing the point wins. Areas that Unity reports as destroyed compare equal to null
        // and are skipped.
        foreach ((string name, RectTransform area) in _bagZones)
            if (area != null && RectTransformUtility.RectangleContainsScreenPoint(area, screen, camera))
                return name;
        return null;
    }

    // Solta uma peça numa zona: o par origem/destino vira o pedido ao servidor (mover, pegar,
    // vestir ou tirar). As outras combinações não fazem nada.
    internal static void BagDrop(string side, long guid, int grid, string zone)
    {
        // Drops within the same side, or from a bag onto an unknown zone, leave verb null and send
        // nothing.
        string verb = null;
        long token = guid;
        if (side == "mine" && zone == "his")
            verb = "move";
        else if (side == "mine" && zone == "worn")
            verb = "wear";
        else if (side == "his" && zone == "mine")
            verb = "take";
        else if (side == "his" && zone == "worn")
            verb = "wear";
        else if (side == "worn" && (zone == "his" || zone == "mine"))
        {
            verb = "unwear";
            token = grid; // tirando, vai o número do lugar
        }
        // Every drop is logged, including those that map to no verb.
        UnityEngine.Debug.Log("[LansaNix.IdleUI] partydrop " + side + " " + guid + " -> " + zone + ": " + (verb ?? "nada"));
        // Nothing is sent until a hero id above zero is set. For example, side "his", zone "mine",
        // hero 12 and guid 900 send "party:take:12:900".
        if (verb != null && _bagsHero > 0)
            Send("party:" + verb + ":" + _bagsHero + ":" + token);
    }

    // O duplo clique empurra a peça para o outro lado; da fileira de vestir, ela vai para a
    // mochila do personagem.
    private static void BagDouble(string side, long guid, int grid)
    {
        // Any side other than "mine" or "his" is treated as the worn row, so the piece goes to
        // "his" and becomes an unwear request.
        BagDrop(side, guid, grid, side == "mine" ? "his" : side == "his" ? "mine" : "his");
    }

    // Mostra a ficha da peça: a da própria mochila pelo diagnóstico, a do outro personagem
    // pela dica de link de item.
    private static void BagTip(string side, long guid)
    {
        // Any exception from either lookup is only logged as a warning, so a failed tip does not
        // interrupt the drag handling around it.
        try
        {
            // Sends the cell's entry found by guid in the requester's bag, or 0 when the bag or
            // cell is missing.
            if (side == "mine")
                Diagnose("tipguid " + guid + "," + (_bags?.mine?.FirstOrDefault(c => c.guid == guid)?.entry ?? 0));
            else
                ItemLinkTip.Test(_bagsHero + " " + guid);
        }
        catch (Exception caught)
        {
            UnityEngine.Debug.LogWarning("[LansaNix.IdleUI] bag tip: " + caught.Message);
        }
    }

    /// <summary>
    /// Expects "side target zone". The target is a guid, "#n" for the cell at index n, or "#w" for
    /// the first cell with the wear flag; for example, "mine #2 his" drops the third cell of the
    /// requester's bag onto the hero's bag.
    /// </summary>
    internal static void DiagnoseBagDrop(string argument)
    {
        string[] words = argument.Split(' ');
        if (words.Length < 3)
            return;
        // Any side word other than "mine" or "his" reads the worn list.
        PartyBagCell[] cells = words[0] == "mine" ? _bags?.mine : words[0] == "his" ? _bags?.his : _bags?.worn;
        int position = -1;
        long guid;
        // If no cell has the wear flag, position stays -1. "#w" then fails both the "#n" parse and
        // the guid parse, and the call returns.
        if (words[1] == "#w" && cells != null)
            position = Array.FindIndex(cells, c => c.wear);
        // A "#w" hit short-circuits here; otherwise the text after "#" is parsed as an index and
        // checked against the list bounds below.
        if (position >= 0 || words[1].StartsWith("#") && int.TryParse(words[1][1..], out position))
        {
            if (cells == null || position < 0 || position >= cells.Length)
                return;
            // For the worn row the slot number is what BagDrop needs, so guid temporarily holds
            // the grid.
            guid = words[0] == "worn" ? cells[position].grid : cells[position].guid;
        }
        else if (!long.TryParse(words[1], out guid))
            return;
        // Worn drops pass guid 0 and the slot as grid; bag drops pass the guid and grid 0.
        BagDrop(words[0], words[0] == "worn" ? 0 : guid, words[0] == "worn" ? (int)guid : 0, words[2]);
    }

    // A janela do grupo: cada personagem da conta é um cartão numa coluna que rola.
    private static void PartyCards(bool bags, bool direct)
    {
        // bags picks a "Mochila" button over "Enviar item" on each card; direct changes only the
        // XP sentence.
        Transform parent = _view.transform;
        int together = _partyHeroes.Count(hero => hero.inGroup);
        Label(parent, "Companheiros " + together + " de " + _partyMax, new Vector2(0f, 228f), new Vector2(RowsWidth, 36f), MvpNoteHeight, NativeIdleTheme.Ink).fontStyle = FontStyles.Bold;
        Label(parent, "Os outros personagens da conta caçam junto. Cada um do grupo ganha " + _partyShare + "% do XP de cada monstro" + (direct ? ", direto no personagem, e sobe de nível sozinho." : ", pelo Correio.") + " O saque vem para a sua mochila.", new Vector2(0f, 190f), new Vector2(RowsWidth, 44f), 19f, NativeIdleTheme.Ink);
        // With no other heroes only the notice and a close button are drawn, with no scroll
        // column.
        if (_partyHeroes.Length == 0)
        {
            Label(parent, "Esta conta só tem este personagem. Crie outro na tela de personagens para ele caçar junto.", new Vector2(0f, 40f), new Vector2(860f, 80f), 24f, NativeIdleTheme.Ink);
            NativeIdleTheme.Button(parent, "PartyFechar", new Vector2(0f, -235f), new Vector2(320f, 52f), "Fechar", () => { _partyMode = false; CloseRecharge(); }, false);
            return;
        }
        RectTransform viewport = NativeIdleTheme.Rect(parent, "RO3_GrupoCartoes", new Vector2(0f, -22f), new Vector2(RowsWidth, 360f));
        viewport.gameObject.AddComponent<RectMask2D>();
        Image clip = viewport.gameObject.AddComponent<Image>();
        clip.color = Color.clear; // só a máscara, sem caixa por trás dos cartões
        clip.raycastTarget = true; // a coluna inteira rola a roda do mouse
        RectTransform content = NativeIdleTheme.Rect(viewport, "Conteudo", Vector2.zero, new Vector2(RowsWidth, 360f));
        content.anchorMin = content.anchorMax = new Vector2(0.5f, 1f);
        content.pivot = new Vector2(0.5f, 1f);
        content.anchoredPosition = Vector2.zero;
        ScrollRect scroll = viewport.gameObject.AddComponent<ScrollRect>();
        scroll.content = content;
        scroll.viewport = viewport;
        scroll.horizontal = false;
        scroll.vertical = true;
        scroll.movementType = ScrollRect.MovementType.Clamped;
        scroll.scrollSensitivity = 40f;
        for (int index = 0; index < _partyHeroes.Length; index++)
        {
            RectTransform card = NativeIdleTheme.Rect(content, "Cartao" + index, Vector2.zero, new Vector2(CardWidth, CardHeight));
            card.anchorMin = card.anchorMax = new Vector2(0.5f, 1f);
            // Cards are 96 apart, the first centred 48 below the top.
            card.anchoredPosition = new Vector2(0f, -48f - index * 96f);
            PaintCard(card, _partyHeroes[index], bags);
        }
        // Content height is at least the 360 viewport. Five heroes give 5 * 96 + 8 = 488, so 128
        // units can scroll.
        content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Math.Max(360f, _partyHeroes.Length * 96f + 8f));
        // Closing clears _partyMode before CloseRecharge, on the same path as the empty case
        // above.
        NativeIdleTheme.Button(parent, "PartyFechar", new Vector2(0f, -235f), new Vector2(320f, 52f), "Fechar", () => { _partyMode = false; CloseRecharge(); }, false);
    }

    // Um cartão: cabeça e classe do personagem, e no que ele está no grupo a vida, o XP que
    // ele leva e as ações, do lado os mesmos botões do resto da Idle.
    private static void PaintCard(RectTransform card, PartyHero hero, bool bags)
    {
        // A stronger tint marks heroes currently in the group.
        Image frame = NativeIdleTheme.Image(card, "Fundo", Vector2.zero, new Vector2(CardWidth, CardHeight), "common_white_yuanjiao_02", hero.inGroup ? new Color(0.55f, 0.42f, 0.25f, 0.2f) : new Color(0.55f, 0.42f, 0.25f, 0.09f));
        frame.type = Image.Type.Sliced;
        frame.raycastTarget = false;
        float face = -400f;
        Piece(card, "Avatar", new Vector2(face, 4f), 70f, "common_avatar_bg_01_npc_my", Color.white);
        // The face is greyed for a hero who is dead or not yet ready.
        Piece(card, "Rosto", new Vector2(face, 4f), 64f, hero.head.Length > 0 && NativeIdleTheme.Sprite(hero.head) != null ? hero.head : "common_avatar_01", hero.dead || !hero.ready ? new Color(0.45f, 0.45f, 0.45f, 1f) : Color.white).preserveAspect = true;
        Piece(card, "Aro", new Vector2(face, 4f), MvpCardHeight, "common_avatar_line_01_my", Color.white);
        // The level turns orange, with an up arrow beside it, when the hero's up flag is set.
        Label(card, "Nv. " + hero.level, new Vector2(face, -34f), new Vector2(90f, 22f), 17f, hero.up ? new Color(0.85f, 0.55f, 0.05f, 1f) : NativeIdleTheme.Ink).fontStyle = FontStyles.Bold;
        if (hero.up)
            Piece(card, "Sobe", new Vector2(face + 34f, -32f), 20f, "item_icon_up_00", Color.white).preserveAspect = true;
        float text = face + 60f;
        // Three lines: bold name, job with a healer suffix, and the status text from Standing.
        foreach ((string caption, float y, float size, bool top) in new[] { (hero.name, 24f, 23f, true), (hero.job + (hero.healer ? "  ·  cura" : ""), -2f, 18f, false), (Standing(hero), -28f, 16f, false) })
        {
            // Only the third line (y = -28) gets a status colour: red for a dead hero, brown
            // otherwise.
            TMP_Text line = Label(card, caption, new Vector2(text + 105f, y), new Vector2(210f, MvpNoteHeight), size, top || y >= -20f ? NativeIdleTheme.Ink : hero.dead ? new Color(0.78f, 0.16f, 0.16f, 1f) : new Color(0.35f, 0.3f, 0.22f, 1f));
            line.alignment = TextAlignmentOptions.Left;
            line.enableWordWrapping = false;
            line.overflowMode = TextOverflowModes.Ellipsis;
            if (top)
                line.fontStyle = FontStyles.Bold;
        }
        // A barra de vida e a de XP só existem para quem está no grupo (e foi visto no servidor).
        if (hero.inGroup && hero.ready)
        {
            Label(card, "Vida", new Vector2(-92f, MapColumnGap), new Vector2(56f, 20f), ClickHold, NativeIdleTheme.Ink).alignment = TextAlignmentOptions.Right;
            // hp is read as a percentage, so 35 fills 0.35 of the bar; a dead hero shows an empty
            // bar.
            Bar(card, "Vida", new Vector2(25f, MapColumnGap), 170f, 12f, hero.dead ? 0f : Mathf.Clamp01(hero.hp / 100f), new Color(0.45f, 0.75f, 0.18f, 1f));
            // A negative xp hides the XP label and bar but keeps the life bar.
            if (hero.xp >= 0)
            {
                Label(card, hero.up ? "Sobe!" : "XP", new Vector2(-92f, -12f), new Vector2(56f, 20f), ClickHold, hero.up ? new Color(0.85f, 0.55f, 0.05f, 1f) : NativeIdleTheme.Ink).alignment = TextAlignmentOptions.Right;
                Bar(card, "Xp", new Vector2(25f, -12f), 170f, 10f, Mathf.Clamp01(hero.xp / 100f), hero.up ? new Color(1f, 0.7f, 0.1f, 1f) : new Color(0.25f, 0.55f, 0.95f, 1f));
            }
        }
        // Heroes who are not ready get no buttons at all.
        if (!hero.ready)
            return;
        // The id and group state are copied into locals, so each button's lambda sends the values
        // from the moment the card was drawn.
        long id = hero.id;
        bool leaving = hero.inGroup;
        // In-group heroes get a "remove" request, the rest an "add" request.
        NativeIdleTheme.Button(card, "Grupo" + id, new Vector2(365f, 0f), new Vector2(150f, 50f), leaving ? "Dispensar" : "Chamar", () => Send("party:" + (leaving ? "remove" : "add") + ":" + id), !leaving);
        if (bags)
            NativeIdleTheme.Button(card, "Mochila" + id, new Vector2(205f, 0f), new Vector2(150f, 50f), "Mochila", () => Send("party:bags:" + id), false);
        else
            NativeIdleTheme.Button(card, "PartyDar" + id, new Vector2(205f, 0f), new Vector2(150f, 50f), "Enviar item", () => Send("party:items:" + id + ":0"), false);
    }

    // O que está acontecendo com o personagem agora, em português.
    private static string Standing(PartyHero hero)
    {
        // The checks run in priority order: not ready, then dead in the group, then in the group,
        // then days away.
        if (!hero.ready)
            return "Entre uma vez com ele para poder vir junto.";
        if (hero.inGroup && hero.dead)
            return "Caído: volta em instantes.";
        if (hero.inGroup)
            return "Caçando no grupo";
        // Zero or negative days mean the hero simply sits outside the group, and no day count is
        // shown.
        if (hero.takenDays <= 0)
            return "Fora do grupo";
        return "Como estava há " + hero.takenDays + " dia(s)";
    }

}
