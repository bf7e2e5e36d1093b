/*
 * Serializes work on a character's session state. LockAsync waits on the session's state
 * semaphore, going through the owners' gate with a whole-role reservation when the session has
 * owners, and returns one disposable that holds both. LockIntentAsync and SetMedicineAutoUseAsync
 * build on it. EnterItemUseScopeAsync enters an owner scope for item use and retries until the
 * reservation covers the item's current keys. The medicine handler validates the request, commits
 * a cloned bag, always replies, and syncs items only on success.
 */
using System.Text.Json;
using Google.Protobuf;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Game;

public sealed partial class CharacterService
{
    private static async Task<IDisposable> LockAsync(GameSession session, IReadOnlyList<ReservationKey>? additionalKeys = null, CancellationToken cancellationToken = default)
    {
        if (session.Progress is null)
            throw new InvalidOperationException("not in game");
        LegacyOwnerScope? legacy = null;
        // Role id and attachment are captured before waiting so that a role switch during the wait
        // can be detected once the gate is held.
        long? roleID = session.Role?.Id;
        AttachmentLease? attachment = session.Attachment;
        bool gateEntered = false;
        try
        {
            if (session.Owners is { } owners)
            {
                // Assumes a role is set whenever owners are present; the whole-role key always
                // comes before any scoped keys.
                ReservationKey wholeRole = ReservationKey.Role(roleID!.Value, "WholeRole");
                IReadOnlyList<ReservationKey> scoped = additionalKeys ?? Array.Empty<ReservationKey>();
                legacy = await owners.EnterWithGateAsync(
                    "Character.StateLock",
                    session.StateLock,
                    [wholeRole, .. scoped],
                    cancellationToken);
            }
            else
            {
                await session.StateLock.WaitAsync(cancellationToken);
            }
            // Set only after the semaphore is held, so the catch releases only a gate that was
            // actually taken.
            gateEntered = true;
            // A changed role or attachment throws here, and the catch gives back both the gate and
            // the scope.
            if (session.Role?.Id != roleID || session.Attachment != attachment)
                throw new OperationCanceledException("Role changed before the character gate was acquired.");
            if (legacy is not null)
            {
                legacy.Context.AssertRole(roleID!.Value);
                if (session.Owner is { } owner)
                    legacy.Context.Pin(owner);
            }
        }
        catch
        {
            if (gateEntered)
                session.StateLock.Release();
            legacy?.Dispose();
            throw;
        }

        // The semaphore and the owner scope are handed together to a Releaser for the caller to
        // dispose.
        return new Releaser(session.StateLock, legacy);
    }

    /// <summary>
    /// Takes the character lock for work done on behalf of an owner: the wait ends when the
    /// session's pending intents are cancelled, and null is returned (the lock let go) when the
    /// owner check fails once the lock is held.
    /// </summary>
    private static async Task<IDisposable?> LockIntentAsync(GameSession session, Func<bool>? stillOwner)
    {
        var held = await LockAsync(session, null, session.PendingCharacterIntent);
        // A null callback counts as still owning, so the lock is kept.
        if (stillOwner?.Invoke() != false) return held;
        held.Dispose();
        return null;
    }

    private async Task<IDisposable?> EnterItemUseScopeAsync(GameSession session, ItemUseReq req)
    {
        // Without owners no scope is entered, and the caller gets null.
        if (session.Owners is not { } owners)
            return null;
        ReservationKey wholeRole = ReservationKey.Role(session.Role!.Id, "WholeRole");
        while (true)
        {
            // Keys are recomputed on every pass because the item's keys may differ between
            // attempts.
            ReservationKey[] scoped = ItemUseKeys(session, req.ItemGuid) ?? Array.Empty<ReservationKey>();
            // When a non-runtime-only owner is current and does not already cover these keys, only
            // the whole-role key is requested.
            if (scoped.Length != 0 && owners.Current is { RuntimeOnly: false }
                && !owners.CurrentCovers([wholeRole, .. scoped]))
                scoped = Array.Empty<ReservationKey>();
            LegacyOwnerScope scope = await owners.EnterAsync("character item use", [wholeRole, .. scoped]);
            // The scope is accepted when it has no item keys or still covers freshly computed
            // keys; otherwise it is disposed and the loop retries.
            if (scoped.Length == 0
                || owners.Reservations.Covers(scope.Context.Operation, ItemUseKeys(session, req.ItemGuid) ?? Array.Empty<ReservationKey>()))
                return scope;
            scope.Dispose();
        }
    }

    public async Task SetMedicineAutoUseAsync(GameSession session, MedicinesAutoUseSetReq req)
    {
        using var _ = await LockAsync(session, null, default);
        bool known = req.Type is MedicineAutoUseType.Hp or MedicineAutoUseType.Sp;
        // Unknown types, unknown operations, a missing payload, a condition outside 0..100
        // or more than 8 entries all yield 82.
        int res = !known ? 82 : req.OpType switch
        {
            MedicineAutoUseOpType.Switch or MedicineAutoUseOpType.Thresholds or MedicineAutoUseOpType.Medicine when req.SetData is not null =>
                req.SetData.Condition < 0 || req.SetData.Condition > 100 || req.SetData.ItemEntrys.Count > 8 ? 82 : 0,
            _ => 82,
        };
        // Zero marks an empty slot; a negative id, a missing ItemConfig row or _iIsUse of 0 gives
        // 151, e.g. entries [0, 5] with row 5 unusable.
        if (res == 0 && req.SetData.ItemEntrys.Any(entry =>
                entry < 0 || (entry > 0 && (_data.Row("ItemConfig", entry) is not { } r || GameData.Int(r, "_iIsUse") == 0))))
            res = 151;

        // Works on a clone, so a failed request leaves the live bag untouched but still supplies
        // the stored config for the reply.
        var info = session.BagState.Info.Clone();
        MedicinesAutoUseSet boxes = WithMedicineDefaults(info.MedicinesAutoUse);
        if (res == 0)
        {
            MedicinesAutoUse box = PadMedicineSlots(req.SetData!.Clone());
            if (req.Type == MedicineAutoUseType.Hp) boxes.HpConfig = box; else boxes.SpConfig = box;
            info.MedicinesAutoUse = boxes;
            await CommitBagAsync(session, "medicine-setting", info);
        }
        // The reply is sent for every result; on failure it echoes the stored config for the
        // requested type.
        await session.SendGameAsync(MedicinesAutoUseSet, new MedicinesAutoUseSetResp
        {
            Result = res, Type = req.Type,
            SetData = (req.Type == MedicineAutoUseType.Hp ? boxes.HpConfig : boxes.SpConfig)?.Clone(),
        });
        if (res == 0) await SyncItemsAsync(session, null);
    }
}

internal sealed record ItemActionUse(
    GameSession Session,
    ItemUseReq Request,
    LansaNix.Server.Accounts.InvItem Item,
    JsonElement Row,
    int Count,
    IReadOnlyList<long[]> Effects)
{
    /// <summary>
    /// Value n of the first effect, or 0 if that is missing: for Effects [[7,3]], Arg(1) is 3 and
    /// Arg(2) is 0.
    /// </summary>
    public long Arg(int n) => Effects.Count > 0 && Effects[0].Length > n ? Effects[0][n] : 0;

    /// Work whose failure cannot invalidate the reply that the client must receive.
    public Func<Task>? AfterReply { get; set; }
}
