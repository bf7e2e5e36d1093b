/*
 * Computes a SHA-256 hex fingerprint of a role item plan by writing its Guards and Parts as one
 * JSON array and hashing the bytes. A recursive writer walks the value graph. Scalars go through
 * the JSON serializer, and dictionaries are sorted by their serialized keys. Other sequences keep
 * their order, and other objects become a type name plus their instance fields in a fixed order.
 * Excess depth, delegates, disposables, types and outside reference types throw
 * InvalidDataException.
 */
using System.Collections;
using System.Reflection;
using System.Security.Cryptography;
using System.Text.Json;

namespace LansaNix.Server.Accounts.Persistence;

internal static class EventPlanFingerprint
{
    internal static string Capture(RoleItemPlan plan)
    {
        using var stream = new MemoryStream();
        // The writer sits in its own using block so it is disposed and flushed before
        // stream.ToArray() reads the bytes.
        using (var writer = new Utf8JsonWriter(stream))
        {
            writer.WriteStartArray();
            Write(writer, plan.Guards, 0);
            Write(writer, plan.Parts, 0);
            writer.WriteEndArray();
        }
        return Convert.ToHexString(SHA256.HashData(stream.ToArray()));
    }

    private static void Write(Utf8JsonWriter writer, object? value, int depth)
    {
        // Guards and Parts start at depth 0, so 33 levels pass; a reference cycle ends here
        // instead of recursing forever.
        if (depth > 32) throw new InvalidDataException("Event plan value graph is too deep.");
        if (value is null) { writer.WriteNullValue(); return; }
        var type = value.GetType();
        if (value is string text) { writer.WriteStringValue(text); return; }
        if (value is byte[] bytes) { writer.WriteBase64StringValue(bytes); return; }
        if (type.IsPrimitive || type.IsEnum || value is decimal || value is Guid || value is DateTime || value is DateTimeOffset)
        {
            JsonSerializer.Serialize(writer, value, type);
            return;
        }
        if (value is Delegate || value is IDisposable || value is Type)
            throw new InvalidDataException("Event plans may only capture detached values: " + type.FullName);
        if (value is IDictionary dictionary)
        {
            var entries = new List<DictionaryEntry>();
            var enumerator = dictionary.GetEnumerator();
            while (enumerator.MoveNext()) entries.Add(enumerator.Entry);
            writer.WriteStartArray();
            // Sorting by each key's JSON text removes dependence on enumeration order. Ordinal
            // comparison puts key 10 ("10") before key 9 ("9").
            foreach (var entry in entries.OrderBy(entry => JsonSerializer.Serialize(entry.Key, entry.Key.GetType()), StringComparer.Ordinal))
            {
                writer.WriteStartArray();
                Write(writer, entry.Key, depth + 1);
                Write(writer, entry.Value, depth + 1);
                writer.WriteEndArray();
            }
            writer.WriteEndArray();
            return;
        }
        if (value is IEnumerable enumerable)
        {
            writer.WriteStartArray();
            foreach (var item in enumerable) Write(writer, item, depth + 1);
            writer.WriteEndArray();
            return;
        }
        if (type.Assembly != typeof(DbPlan).Assembly && !type.IsValueType)
            throw new InvalidDataException("Unsupported detached event value: " + type.FullName);
        writer.WriteStartObject();
        writer.WriteString("type", type.FullName);
        var fields = new List<FieldInfo>();
        // The walk stops before DbPlan and object, so fields declared on those types are never
        // written.
        for (var current = type; current is not null && current != typeof(DbPlan) && current != typeof(object); current = current.BaseType)
            fields.AddRange(current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
        foreach (var field in fields.OrderBy(field => field.DeclaringType!.FullName + "/" + field.Name, StringComparer.Ordinal))
        {
            // Revision fields are skipped, so a plan whose only change is a revision keeps the
            // same fingerprint.
            if (field.FieldType == typeof(RoleRevisionVector) || field.FieldType == typeof(OwnerRevisionValue) || field.FieldType == typeof(OwnerRevisionValue?)) continue;
            writer.WritePropertyName(field.DeclaringType!.FullName + "/" + field.Name);
            Write(writer, field.GetValue(value), depth + 1);
        }
        writer.WriteEndObject();
    }
}
