/*
 * Turns protobuf messages into increment messages by reflection, either as a full snapshot (Full)
 * or as a diff against an earlier state (Changes, which returns null when nothing changed). Each
 * message type is paired with a type named after it plus "Increment". That type is looked up in
 * the same file, then in the file's dependencies, then in every descriptor file of the assembly
 * that holds Romsg.RoleBaseInfo. Source field N maps to increment field N*10, while increment
 * fields 1 and 2 carry the version and the sync-all flag. Maps, repeated fields and nested
 * messages are wrapped in messages with "all", "inc" or "del" fields. Descriptor lookups and
 * constructors are cached in concurrent dictionaries shared by all callers.
 */
using System.Collections.Concurrent;
using Google.Protobuf;
using Google.Protobuf.Reflection;
namespace LansaNix.Server.Game;

public static class AutoSync
{
    private const int VersionField = 1;
    private const int SyncAllField = 2;
    /// <summary>
    /// Caches each source descriptor's increment descriptor, so the search in IncrementOf runs once
    /// per type.
    /// </summary>
    private static readonly ConcurrentDictionary<MessageDescriptor, MessageDescriptor> Increments = new();
    /// <summary>
    /// Caches a compiled parameterless constructor per descriptor, used by NewMessage.
    /// </summary>
    private static readonly ConcurrentDictionary<MessageDescriptor, Func<IMessage>> Factories = new();
    /// <summary>
    /// Collects the static Descriptor of every type whose name ends in "Reflection" in the
    /// generated assembly; the scan runs once, on first use.
    /// </summary>
    private static readonly Lazy<IReadOnlyList<FileDescriptor>> Files = new(() =>
    {
        var files = new List<FileDescriptor>();
        files.AddRange(typeof(Romsg.RoleBaseInfo).Assembly.GetTypes().Where(t => t.Name.EndsWith("Reflection", StringComparison.Ordinal) && t.GetProperty("Descriptor")?.GetValue(null) is FileDescriptor).Select(t => (FileDescriptor)t.GetProperty("Descriptor")!.GetValue(null)!));
        return files;
    });
    /// <summary>
    /// Tries the descriptor's own file first, then FindIncrement, and throws ArgumentException when
    /// neither finds a match.
    /// </summary>
    public static MessageDescriptor IncrementOf(MessageDescriptor descriptor) => Increments.GetOrAdd(descriptor, static d => d.File.FindTypeByName<MessageDescriptor>(d.Name + "Increment") ?? FindIncrement(d) ?? throw new ArgumentException("no increment type for " + d.FullName));
    private static MessageDescriptor? FindIncrement(MessageDescriptor descriptor)
    {
        foreach (var file in descriptor.File.Dependencies.Concat(AllFiles(descriptor.File)))
        {
            MessageDescriptor? increment = file.FindTypeByName<MessageDescriptor>(descriptor.Name + "Increment");
            if (increment is not null)
                return increment;
        }
        return null;
    }
    /// <summary>
    /// The parameter is ignored; every call returns the same scanned file list.
    /// </summary>
    private static IEnumerable<FileDescriptor> AllFiles(FileDescriptor _) => Files.Value;
    public static IMessage Full(IMessage now, long version)
    {
        // With no previous message every mapped field is emitted, so the result describes the
        // whole state.
        IMessage inc = Diff(null, now, IncrementOf(now.Descriptor), true);
        SetHeader(inc, version, true);
        return inc;
    }
    public static IMessage? Changes(IMessage before, IMessage now, long version)
    {
        IMessage inc = Diff(before, now, IncrementOf(now.Descriptor), false);
        // Empty means no field besides the version and sync-all header holds content, so a caller
        // gets null instead of a header-only update.
        if (IsEmpty(inc))
            return null;
        SetHeader(inc, version, false);
        return inc;
    }
    private static void SetHeader(IMessage inc, long version, bool syncAll)
    {
        MessageDescriptor.FieldCollection fields = inc.Descriptor.Fields;
        // The version is set only when the increment type declares field 1; the sync-all flag
        // works the same way for field 2.
        FieldDescriptor? versionField = fields[VersionField];
        versionField?.Accessor.SetValue(inc, version);
        if (syncAll)
        {
            FieldDescriptor? syncField = fields[SyncAllField];
            syncField?.Accessor.SetValue(inc, true);
        }
    }
    private static bool IsEmpty(IMessage inc) => inc.Descriptor.Fields.InFieldNumberOrder().All(f => f.FieldNumber is VersionField or SyncAllField || !Has(inc, f));
    private static bool Has(IMessage message, FieldDescriptor f)
    {
        // Maps and lists count as present when non-empty, fields without presence when
        // non-default, and the rest through HasValue.
        if (f.IsMap || f.IsRepeated)
            return ((System.Collections.ICollection)f.Accessor.GetValue(message)).Count > 0;
        if (!f.HasPresence)
            return !IsDefault(f.Accessor.GetValue(message));
        return f.Accessor.HasValue(message);
    }
    private static IMessage Diff(IMessage? before, IMessage now, MessageDescriptor incType, bool full)
    {
        IMessage inc = NewMessage(incType);
        foreach (FieldDescriptor field in now.Descriptor.Fields.InFieldNumberOrder())
        {
            // Increment fields sit at ten times the source number, so source field 3 becomes field
            // 30; source fields without a counterpart are never sent.
            FieldDescriptor? incField = incType.FindFieldByNumber(field.FieldNumber * 10);
            if (incField is null)
                continue;
            object newValue = field.Accessor.GetValue(now);
            object? oldValue = before is null ? null : field.Accessor.GetValue(before);
            if (field.IsMap)
            {
                DiffMap(field, (System.Collections.IDictionary)newValue, (System.Collections.IDictionary?)oldValue, incField, inc);
                continue;
            }
            if (field.IsRepeated)
            {
                System.Collections.IList list = (System.Collections.IList)newValue;
                // A list is sent when it differs from the old one or the old one is absent. With
                // no previous message, an empty list is skipped.
                if ((oldValue is not System.Collections.IList old || !SameList(list, old)) && (oldValue is not null || list.Count != 0))
                {
                    IMessage wrapper = NewMessage(incField.MessageType);
                    FieldDescriptor? inner = wrapper.Descriptor.FindFieldByName("inc");
                    // An element-wise diff is used only when the length is unchanged, the elements
                    // are messages and the wrapper's "inc" type has a message-typed "value" list;
                    // any other case falls through to sending the whole list.
                    if (oldValue is System.Collections.IList oldList && oldList.Count == list.Count && field.FieldType == FieldType.Message && inner?.FieldType == FieldType.Message)
                    {
                        FieldDescriptor? value = inner.MessageType.FindFieldByName("value");
                        if (value?.FieldType == FieldType.Message)
                        {
                            IMessage listInc = NewMessage(inner.MessageType);
                            System.Collections.IList values = (System.Collections.IList)value.Accessor.GetValue(listInc);
                            for (int i = 0; i < list.Count; i++)
                                values.Add(Diff((IMessage)oldList[i]!, (IMessage)list[i]!, value.MessageType, false));
                            inner.Accessor.SetValue(wrapper, listInc);
                            incField.Accessor.SetValue(inc, wrapper);
                            continue;
                        }
                    }
                    // Fallback that copies every current element into the wrapper's "all" list.
                    FieldDescriptor allField = wrapper.Descriptor.FindFieldByName("all");
                    IMessage all = NewMessage(allField.MessageType);
                    System.Collections.IList values2 = (System.Collections.IList)all.Descriptor.FindFieldByName("value").Accessor.GetValue(all);
                    foreach (object? item in list)
                        values2.Add(item);
                    allField.Accessor.SetValue(wrapper, all);
                    incField.Accessor.SetValue(inc, wrapper);
                }
                continue;
            }
            if (field.FieldType == FieldType.Message)
            {
                bool hasNew = field.Accessor.HasValue(now);
                bool hasOld = before is not null && field.Accessor.HasValue(before);
                // Only a message that is present now and is new or changed is sent. A message that
                // was cleared produces nothing here.
                if (hasNew && (!hasOld || !Equals(newValue, oldValue)))
                {
                    IMessage wrapper = NewMessage(incField.MessageType);
                    SetAllOrInc(wrapper, hasOld ? (IMessage)oldValue! : null, (IMessage)newValue);
                    incField.Accessor.SetValue(inc, wrapper);
                }
                continue;
            }
            // Scalars are written whenever they changed, including back to a default, so a reset
            // still reaches the receiver; in full mode every value is written.
            if (before is null || !Equals(newValue, oldValue))
            {
                if (before is not null || full || !IsDefault(newValue))
                    incField.Accessor.SetValue(inc, newValue);
            }
        }
        return inc;
    }
    private static void DiffMap(FieldDescriptor field, System.Collections.IDictionary now, System.Collections.IDictionary? old, FieldDescriptor incField, IMessage inc)
    {
        System.Collections.IDictionary dictionary = (System.Collections.IDictionary)incField.Accessor.GetValue(inc);
        // Field 2 of a protobuf map entry is its value, so this is the per-key wrapper type with
        // its all/inc/del fields.
        MessageDescriptor entryType = incField.MessageType.FindFieldByNumber(2).MessageType;
        foreach (System.Collections.DictionaryEntry entry in now)
        {
            object? oldValue = old is not null && old.Contains(entry.Key) ? old[entry.Key] : null;
            // Unchanged keys are skipped, while keys missing from the old map are always sent.
            if (oldValue is not null && Equals(oldValue, entry.Value))
                continue;
            IMessage wrapper = NewMessage(entryType);
            // Message values go through SetAllOrInc, so a key that existed before gets a nested
            // diff; scalar values are stored whole in "all".
            if (entry.Value is IMessage message)
                SetAllOrInc(wrapper, oldValue as IMessage, message);
            else
                wrapper.Descriptor.FindFieldByName("all").Accessor.SetValue(wrapper, entry.Value);
            dictionary[entry.Key] = wrapper;
        }
        if (old is null)
            return;
        // Keys present only in the old map are sent with del set to true, which marks them as
        // removed.
        foreach (System.Collections.DictionaryEntry entry in old)
        {
            if (now.Contains(entry.Key))
                continue;
            IMessage wrapper = NewMessage(entryType);
            wrapper.Descriptor.FindFieldByName("del").Accessor.SetValue(wrapper, true);
            dictionary[entry.Key] = wrapper;
        }
    }
    private static void SetAllOrInc(IMessage wrapper, IMessage? previous, IMessage now)
    {
        FieldDescriptor? inner = wrapper.Descriptor.FindFieldByName("inc");
        // A nested diff needs both a previous value and a message-typed "inc" field; without
        // either, the whole message goes into "all".
        if (previous is null || inner is null || inner.FieldType != FieldType.Message)
            wrapper.Descriptor.FindFieldByName("all").Accessor.SetValue(wrapper, now);
        else
            inner.Accessor.SetValue(wrapper, Diff(previous, now, inner.MessageType, false));
    }
    /// <summary>
    /// Builds and caches a compiled call to the CLR type's parameterless constructor, avoiding
    /// reflection on every allocation.
    /// </summary>
    private static IMessage NewMessage(MessageDescriptor type) => Factories.GetOrAdd(type, static t => System.Linq.Expressions.Expression.Lambda<Func<IMessage>>(System.Linq.Expressions.Expression.New(t.ClrType)).Compile())();
    /// <summary>
    /// Lists are equal only when they have the same length and each pair at the same index is
    /// Equals.
    /// </summary>
    private static bool SameList(System.Collections.IList a, System.Collections.IList b) { if (a.Count != b.Count) return false; for (int i = 0; i < a.Count; i++) if (!Equals(a[i], b[i])) return false; return true; }
    /// <summary>
    /// Null, empty strings and bytes, false, zero enums and numbers equal to zero when converted to
    /// double count as defaults; anything else, such as a message, never does.
    /// </summary>
    private static bool IsDefault(object? value) => value switch
    {
        null => true,
        string s => s.Length == 0,
        ByteString b => b.IsEmpty,
        bool v => !v,
        Enum e => Convert.ToInt64(e) == 0,
        IConvertible c => Convert.ToDouble(c) == 0,
        _ => false
    };
}
