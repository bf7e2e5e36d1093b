using Google.Protobuf;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class CharacterService
{
    public async Task MedicinesAutoUseSetAsync(GameSession session, MedicinesAutoUseSetReq req)
    {
        using var gate = await LockAsync(session);
        var bag = session.BagState.Info.Clone();
        // The request replaces the whole stored set once defaults are applied. The reply echoes
        // that set whatever result the commit returned.
        bag.MedicinesAutoUseSet = WithMedicineDefaults(req.AutoUseSet);
        var result = await CommitBagAsync(session, "bag-setting", bag);
        await session.SendGameAsync(MedicinesAutoUseSet, new MedicinesAutoUseSetRes { Result = result, AutoUseSet = bag.MedicinesAutoUseSet.Clone() });
    }
}
