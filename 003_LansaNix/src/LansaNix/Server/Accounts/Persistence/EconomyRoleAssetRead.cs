/*
 * Builds a snapshot of one role's economy holdings from SQLite, keyed by asset and location. It
 * reads currency balances from the role row, item rows from the item table, and pending dungeon
 * holdings from EconomyDungeonPending. All three sources go through one local Add, so any repeated
 * asset and location pair fails the whole read with InvalidDataException. ReadItemBinds is a
 * separate lookup from item guid to bind type. Both methods take an optional transaction, so they
 * can read inside the caller's unit of work.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Microsoft.Data.Sqlite;
using LansaNix.Server.Economy;

namespace LansaNix.Server.Accounts.Persistence;

internal static class EconomyRoleAssetRead
{
    internal static IReadOnlyDictionary<long, int> ReadItemBinds(
        SqliteConnection db, SqliteTransaction? tx, long role)
    {
        // Dictionary.Add throws if the query ever returns the same guid twice, rather than letting
        // a later row win.
        var rows = new Dictionary<long, int>();
        using var command = DbSql.Command(
            db, tx, "SELECT guid,bind_type FROM item WHERE role_id=$role");
        command.Parameters.AddWithValue("$role", role);
        using var reader = command.ExecuteReader();
        while (reader.Read()) rows.Add(reader.GetInt64(0), reader.GetInt32(1));
        return rows;
    }

    internal static Dictionary<(EconomyAsset Asset, EconomyLocation Location), EconomyHolding>
        Read(SqliteConnection db, SqliteTransaction? tx, long role)
    {
        var result = new Dictionary<(EconomyAsset, EconomyLocation), EconomyHolding>();
        var roleText = role.ToString(CultureInfo.InvariantCulture);
        var owner = new EconomyOwner(EconomyOwnerKind.Role, roleText);

        using (var command = DbSql.Command(db, tx, "SELECT currency FROM role WHERE id=$role"))
        {
            command.Parameters.AddWithValue("$role", role);
            // A NULL or non-text column becomes null through the as cast and is rejected. An empty
            // string is allowed and means the role holds no currency.
            var currencyText = command.ExecuteScalar() as string
                ?? throw new InvalidDataException("Role currency is missing.");
            var currencySeen = new HashSet<long>();
            if (currencyText.Length > 0)
            {
                // Each token must be id:quantity. NumberStyles.None keeps signs and spaces out of
                // the id. For "3:10,5:0", currency 3 gets 10 and currency 5 is checked but
                // skipped. "3:1,3:2" fails on the repeated id.
                foreach (var token in currencyText.Split(','))
                {
                    var parts = token.Split(':');
                    long currency;
                    long quantity;
                    if (parts.Length != 2 ||
                        !long.TryParse(
                            parts[0], NumberStyles.None,
                            CultureInfo.InvariantCulture, out currency) ||
                        !long.TryParse(
                            parts[1], NumberStyles.Integer,
                            CultureInfo.InvariantCulture, out quantity) ||
                        currency <= 0 || quantity < 0 || !currencySeen.Add(currency))
                        throw new InvalidDataException("Invalid role currency encoding.");
                    // Zero balances are validated but never stored, so a holding with quantity
                    // zero cannot appear in the result.
                    if (quantity > 0)
                        Add(new(EconomyAssetKind.Currency, currency, ""),
                            new(owner, EconomyCompartment.Currency,
                                $"role/{roleText}/currency/{currency}", ""),
                            quantity, "");
                }
            }
        }

        using (var command = DbSql.Command(
            db, tx, @"SELECT guid,entry,stack,pack,sort,grid,attrs,enchantments,str_attrs,bind_type,bind_expire,is_locked
FROM item WHERE role_id=$role ORDER BY guid"))
        {
            command.Parameters.AddWithValue("$role", role);
            using var row = command.ExecuteReader();
            // A NULL metadata column counts as an empty object. Any non-object JSON is rejected,
            // and objects are canonicalized so the fingerprint does not depend on key order.
            string Extra(int column)
            {
                if (row.IsDBNull(column)) return "{}";
                using var document = JsonDocument.Parse(row.GetString(column));
                if (document.RootElement.ValueKind != JsonValueKind.Object)
                    throw new InvalidDataException("Invalid item metadata.");
                return Canon(document.RootElement);
            }
            while (row.Read())
            {
                var guid = row.GetInt64(0);
                var entry = row.GetInt64(1);
                var quantity = row.GetInt64(2);
                var pack = row.GetInt64(3);
                var sort = row.GetInt64(4);
                var grid = row.GetInt64(5);
                var bindType = row.GetInt64(9);
                var bindExpire = row.GetInt64(10);
                var locked = row.GetInt64(11);
                // The grid column is read but not range-checked here. All other numeric columns
                // must be in range or the whole read fails.
                if (guid <= 0 || entry <= 0 || quantity <= 0 || pack < 0 || sort < 0 ||
                    bindType < 0 || bindExpire < 0 || (locked != 0 && locked != 1))
                    throw new InvalidDataException("Invalid item row in purchase scope.");
                // The hash covers attributes, string attributes, enchantments, binding and lock
                // state. Two items of the same entry therefore get different fingerprints whenever
                // any of these differ.
                var fingerprint = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(
                    $"Attrs={Extra(6)}|StringAttrs={Extra(8)}|Enchantments={Extra(7)}|BindType={bindType}|BindExpire={bindExpire}|IsLocked={locked}")));
                // The location embeds the guid, so each item row is its own holding even when
                // entries match.
                Add(new(EconomyAssetKind.Item, entry, ""),
                    new(owner, EconomyCompartment.Inventory,
                        $"item/{guid}/pack-{pack}/grid-{grid}/sort-{sort}",
                        guid.ToString(CultureInfo.InvariantCulture)),
                    quantity, fingerprint);
            }
        }

        // Pending dungeon holdings share the same Add. A key that collides with a currency or item
        // holding throws.
        foreach (var holding in EconomyDungeonPending.Read(db, tx, role))
            Add(holding.Asset, holding.Location, holding.Quantity, holding.Fingerprint);
        return result;

        // Object keys are sorted ordinally and their names are re-serialized, while array order is
        // kept. For example {"b":1,"a":[2]} becomes {"a":[2],"b":1}. Scalars keep their raw text,
        // so 1 and 1.0 stay distinct.
        static string Canon(JsonElement e) => e.ValueKind switch
        {
            JsonValueKind.Object => "{" + string.Join(",",
                e.EnumerateObject().OrderBy(p => p.Name, StringComparer.Ordinal)
                 .Select(p => JsonSerializer.Serialize(p.Name) + ":" + Canon(p.Value))) + "}",
            JsonValueKind.Array => "[" + string.Join(",", e.EnumerateArray().Select(Canon)) + "]",
            _ => e.GetRawText(),
        };

        void Add(
            EconomyAsset asset, EconomyLocation location,
            long quantity, string fingerprint)
        {
            var holding = new EconomyHolding(
                asset, location, quantity, fingerprint);
            if (!result.TryAdd((asset, location), holding))
                throw new InvalidDataException("Duplicate purchase holding.");
        }
    }
}
