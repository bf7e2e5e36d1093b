/*
 * Builds two panel views: the recipes that produce or use an item, and a role's profile assembled
 * from account reads, online rows, guild state and stored blobs. The crafting lookup widens the
 * item to the ids of all its variants before filtering recipes. The profile prefers live online
 * data over stored progress, and returns a reduced profile when the settings blob is hidden.
 */
using System.Text.Json;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Game;

namespace LansaNix.Server.Http;

public sealed partial class PanelBackend : IPanelBackend
{
    public async Task<PanelItemCrafting> ItemCraftingAsync(long id)
    {
        var catalog = await CatalogAsync();
        // If the catalog has no such item, only the given id is matched.
        var ids = catalog.Item(id)?.Variants.SelectMany(v => catalog.IdsOf(v.Id)).ToHashSet() ?? new HashSet<long> { id };
        var recipes = await RecipeListAsync();
        // A recipe that both produces and uses a matched id appears in both lists.
        return new(recipes.Where(r => r.Products.Any(p => ids.Contains(p.ItemId))).ToList(),
            recipes.Where(r => r.Materials.Any(i => ids.Contains(i.ItemId))).ToList());
    }

    public async Task<PanelProfile?> ProfileAsync(string name)
    {
        var role = (await _accounts.ReadAsync<List<Role>>(new RoleProjectionRead(RoleProjectionKind.ByName, name))).FirstOrDefault();
        if (role is null)
            return null;
        var blobs = await _accounts.ReadAsync<Dictionary<string, byte[]?>>(new PanelRoleBlobsRead(role.Id, ProfileBlobs));
        var progress = await _accounts.ReadAsync<RoleProgress>(new RoleProgressReadPlan(role.Id));
        var row = Array.Find(await OnlineRowsAsync(), r => r.Name == role.Name);
        var career = row?.Career ?? progress.Career;
        // Takes the higher level, so online 40 over stored 38 gives 40; offline roles use the
        // stored value.
        var level = Math.Max(row?.Level ?? 0, progress.Level);
        var state = await _accounts.ReadAsync<GuildStore.State?>(new GuildReadPlan(GuildReadKind.ForRole, role.Id));
        var member = state is null ? null : state.Members.GetValueOrDefault(role.Id);
        var position = member is null ? "" : PositionName(member.Official);
        var guild = state is null ? null : GuildRef(state);

        // A hidden profile keeps identity, levels, online flag and guild but drops equipment,
        // title and achievements.
        if (Hidden(blobs.GetValueOrDefault("settings")))
            return new(role.Name, ClassName(career), ClassIcon(career), level, progress.JobLevel, row is not null, true, guild, position, null, [], null, []);

        var items = await _accounts.ReadAsync<List<InvItem>>(new ItemReadPlan(role.Id));
        // A missing or empty blob, or JSON that deserializes to null, falls back to default
        // levels.
        var levels = blobs.GetValueOrDefault("equip_levels") is { Length: > 0 } json ? JsonSerializer.Deserialize<EquipLevels>(json) ?? new() : new EquipLevels();
        // Only items with a Grid above zero are treated as equipped.
        var equip = Equipment(new(role, progress, [.. items.Where(i => i.Grid > 0)], levels, 0, 0, 0, 0, false));
        return new(role.Name, ClassName(career), ClassIcon(career), level, progress.JobLevel, row is not null, false,
            guild, position, Title(blobs.GetValueOrDefault("title")), equip, Achievements(blobs.GetValueOrDefault("achievements")), await RoleRanksAsync(role));
    }
}
