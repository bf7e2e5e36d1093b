/*
 * Defines a protobuf message holding an update to totem data and a nested message for one entry of
 * its plan map. The outer message holds two plain scalars (Version, SyncAllMark), three optional
 * fields (TotemTotalExp, CurrentPlan, Inited) and a map from int keys to entries. Each entry is a
 * oneof holding a full TotemPlan, a TotemPlanIncrement or a Del flag. Parsing goes through
 * InternalMergeFrom, which dispatches on raw wire tags, while InternalWriteTo and CalculateSize
 * must emit and count exactly the same bytes in the same field order. Unrecognized tags are kept
 * in _unknownFields and written again after the known fields, so they survive a read-write round
 * trip.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

#region Messages
/// <summary>
///玩家图腾信息增量-v2
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed partial class DBTotemInfoIncrement : pb::IMessage<DBTotemInfoIncrement>
    , pb::IBufferMessage
{
  /// <summary>
  /// Shared parser whose factory makes an empty instance; parsing then fills it through
  /// InternalMergeFrom.
  /// </summary>
  private static readonly pb::MessageParser<DBTotemInfoIncrement> _parser = new pb::MessageParser<DBTotemInfoIncrement>(() => new DBTotemInfoIncrement());
  /// <summary>
  /// Holds fields with unrecognized tags read during parsing; it stays null until one is seen, and
  /// every method below checks for or passes through null.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  /// <summary>
  /// Presence bits for the optional fields: 1 is TotemTotalExp, 2 is CurrentPlan, 4 is Inited.
  /// Version and SyncAllMark have no bit, so their zero values cannot be told apart from absence.
  /// </summary>
  private int _hasBits0;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<DBTotemInfoIncrement> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Index 18 picks this message from the containing file's message list and must match its
    // declaration position there, or reflection and JSON formatting would describe another type.
    get { return global::Romsg.MGDBIncrementReflection.Descriptor.MessageTypes[18]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public DBTotemInfoIncrement() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public DBTotemInfoIncrement(DBTotemInfoIncrement other) : this() {
    // Copying the bitmask along with the backing fields keeps presence identical, so a field
    // cleared in the source still reads as absent in the copy even though its stale backing value
    // is copied too.
    _hasBits0 = other._hasBits0;
    version_ = other.version_;
    syncAllMark_ = other.syncAllMark_;
    totemTotalExp_ = other.totemTotalExp_;
    // The copy gets its own map, so adding or removing keys on it leaves the source's map
    // unchanged.
    totemPlans_ = other.totemPlans_.Clone();
    currentPlan_ = other.currentPlan_;
    inited_ = other.inited_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public DBTotemInfoIncrement Clone() {
    return new DBTotemInfoIncrement(this);
  }

  /// <summary>Field number for the "version" field.</summary>
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public const int VersionFieldNumber = 1;
  private long version_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long Version {
    get { return version_; }
    set {
      version_ = value;
    }
  }

  /// <summary>Field number for the "syncAllMark" field.</summary>
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public const int SyncAllMarkFieldNumber = 2;
  private bool syncAllMark_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool SyncAllMark {
    get { return syncAllMark_; }
    set {
      syncAllMark_ = value;
    }
  }

  /// <summary>Field number for the "totemTotalExp" field.</summary>
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public const int TotemTotalExpFieldNumber = 10;
  /// <summary>
  /// Returned by the getter while bit 1 is clear, so an unset value reads as 0.
  /// </summary>
  private readonly static long TotemTotalExpDefaultValue = 0L;

  private long totemTotalExp_;
  /// <summary>
  ///经历过的图腾所有经验总和
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long TotemTotalExp {
    get { if ((_hasBits0 & 1) != 0) { return totemTotalExp_; } else { return TotemTotalExpDefaultValue; } }
    set {
      // Setting any value, including 0, marks the field present so it is serialized; for example,
      // TotemTotalExp = 0 writes tag 80 followed by the byte 0.
      _hasBits0 |= 1;
      totemTotalExp_ = value;
    }
  }
  /// <summary>Gets whether the "totemTotalExp" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasTotemTotalExp {
    get { return (_hasBits0 & 1) != 0; }
  }
  /// <summary>Clears the value of the "totemTotalExp" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearTotemTotalExp() {
    // Only the bit is cleared; totemTotalExp_ keeps its old value, which the getter now hides
    // behind the default.
    _hasBits0 &= ~1;
  }

  /// <summary>Field number for the "totemPlans" field.</summary>
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public const int TotemPlansFieldNumber = 20;
  /// <summary>
  /// Each map entry is encoded as a nested message with the int key under tag 8 (field 1, varint,
  /// default 0) and the value under tag 18 (field 2, length-delimited); 162 is the outer tag, field
  /// 20 with wire type 2.
  /// </summary>
  private static readonly pbc::MapField<int, global::Romsg.DBTotemInfoIncrement.Types.totemPlansFieldIncrement>.Codec _map_totemPlans_codec
      = new pbc::MapField<int, global::Romsg.DBTotemInfoIncrement.Types.totemPlansFieldIncrement>.Codec(pb::FieldCodec.ForInt32(8, 0), pb::FieldCodec.ForMessage(18, global::Romsg.DBTotemInfoIncrement.Types.totemPlansFieldIncrement.Parser), 162);
  /// <summary>
  /// Readonly and never null, so callers change the map in place through TotemPlans; there is no
  /// setter, and merging adds entries instead of swapping the map.
  /// </summary>
  private readonly pbc::MapField<int, global::Romsg.DBTotemInfoIncrement.Types.totemPlansFieldIncrement> totemPlans_ = new pbc::MapField<int, global::Romsg.DBTotemInfoIncrement.Types.totemPlansFieldIncrement>();
  /// <summary>
  ///图腾计划
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::MapField<int, global::Romsg.DBTotemInfoIncrement.Types.totemPlansFieldIncrement> TotemPlans {
    get { return totemPlans_; }
  }

  /// <summary>Field number for the "currentPlan" field.</summary>
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public const int CurrentPlanFieldNumber = 30;
  private readonly static int CurrentPlanDefaultValue = 0;

  private int currentPlan_;
  /// <summary>
  ///当前所在计划
  ///1-8
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CurrentPlan {
    // No range is enforced here; any int, including 0 or a negative, is stored and written, and an
    // unset field reads as 0.
    get { if ((_hasBits0 & 2) != 0) { return currentPlan_; } else { return CurrentPlanDefaultValue; } }
    set {
      // Bit 2 is this field's presence flag; 0 assigned here is still written to the wire.
      _hasBits0 |= 2;
      currentPlan_ = value;
    }
  }
  /// <summary>Gets whether the "currentPlan" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasCurrentPlan {
    get { return (_hasBits0 & 2) != 0; }
  }
  /// <summary>Clears the value of the "currentPlan" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearCurrentPlan() {
    _hasBits0 &= ~2;
  }

  /// <summary>Field number for the "inited" field.</summary>
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public const int InitedFieldNumber = 40;
  private readonly static bool InitedDefaultValue = false;

  private bool inited_;
  /// <summary>
  ///图腾功能是否已经开启
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Inited {
    // Absent and an explicit false both read as false; only HasInited tells them apart.
    get { if ((_hasBits0 & 4) != 0) { return inited_; } else { return InitedDefaultValue; } }
    set {
      _hasBits0 |= 4;
      inited_ = value;
    }
  }
  /// <summary>Gets whether the "inited" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasInited {
    get { return (_hasBits0 & 4) != 0; }
  }
  /// <summary>Clears the value of the "inited" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearInited() {
    _hasBits0 &= ~4;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as DBTotemInfoIncrement);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(DBTotemInfoIncrement other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Comparison uses the getters, so an unset optional field equals one explicitly set to its
    // default. GetHashCode agrees, because 0L, 0 and false all hash to 0.
    if (Version != other.Version) return false;
    if (SyncAllMark != other.SyncAllMark) return false;
    if (TotemTotalExp != other.TotemTotalExp) return false;
    // MapField equality compares the entries by key and value, so insertion order does not matter.
    if (!TotemPlans.Equals(other.TotemPlans)) return false;
    if (CurrentPlan != other.CurrentPlan) return false;
    if (Inited != other.Inited) return false;
    // The two-argument static Equals returns true when both sets are null and otherwise defers to
    // the first set's Equals.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // The hash starts at 1 and XORs in only non-default or present fields, in line with what
    // Equals can distinguish.
    int hash = 1;
    if (Version != 0L) hash ^= Version.GetHashCode();
    if (SyncAllMark != false) hash ^= SyncAllMark.GetHashCode();
    if (HasTotemTotalExp) hash ^= TotemTotalExp.GetHashCode();
    hash ^= TotemPlans.GetHashCode();
    if (HasCurrentPlan) hash ^= CurrentPlan.GetHashCode();
    if (HasInited) hash ^= Inited.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // WriteRawMessage takes the buffer path and ends in InternalWriteTo below.
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Fields are written in ascending field number, mirroring CalculateSize; Version is skipped at
    // 0 because it has no presence bit.
    if (Version != 0L) {
      output.WriteRawTag(8);
      output.WriteInt64(Version);
    }
    if (SyncAllMark != false) {
      output.WriteRawTag(16);
      output.WriteBool(SyncAllMark);
    }
    if (HasTotemTotalExp) {
      // Tag 80 is field 10 with varint wire type (10 << 3 | 0).
      output.WriteRawTag(80);
      output.WriteInt64(TotemTotalExp);
    }
    // Writes one tag-162 entry per key; an empty map writes nothing.
    totemPlans_.WriteTo(ref output, _map_totemPlans_codec);
    if (HasCurrentPlan) {
      // Field 30's tag value 240 needs two varint bytes, 240 and 1, and field 40's tag 320 encodes
      // as 192 and 2, which is why CalculateSize counts 2 bytes for these tags.
      output.WriteRawTag(240, 1);
      output.WriteInt32(CurrentPlan);
    }
    if (HasInited) {
      output.WriteRawTag(192, 2);
      output.WriteBool(Inited);
    }
    if (_unknownFields != null) {
      // Unknown fields always go last, whatever their position was in the parsed input.
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    // Each term is tag size plus value size and must match InternalWriteTo byte for byte; for
    // example, Version 300 adds 1 + 2 = 3 and CurrentPlan 3 adds 2 + 1 = 3.
    int size = 0;
    if (Version != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(Version);
    }
    if (SyncAllMark != false) {
      // A bool value always takes one varint byte, so the total is one tag byte plus one.
      size += 1 + 1;
    }
    if (HasTotemTotalExp) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(TotemTotalExp);
    }
    size += totemPlans_.CalculateSize(_map_totemPlans_codec);
    if (HasCurrentPlan) {
      // A negative CurrentPlan is sign-extended to 10 varint bytes, so this term becomes 12.
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(CurrentPlan);
    }
    if (HasInited) {
      size += 2 + 1;
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(DBTotemInfoIncrement other) {
    // Merging null is a no-op and leaves every field and presence bit as it was.
    if (other == null) {
      return;
    }
    // A zero Version or false SyncAllMark in other cannot overwrite a non-zero value here, because
    // without presence bits those values look absent.
    if (other.Version != 0L) {
      Version = other.Version;
    }
    if (other.SyncAllMark != false) {
      SyncAllMark = other.SyncAllMark;
    }
    // Optional fields are copied whenever other has them set, even as 0 or false, and the setter
    // marks them present here as well.
    if (other.HasTotemTotalExp) {
      TotemTotalExp = other.TotemTotalExp;
    }
    // Entries from other are added to this map; for a key present in both, other's value is the
    // one kept.
    totemPlans_.MergeFrom(other.totemPlans_);
    if (other.HasCurrentPlan) {
      CurrentPlan = other.CurrentPlan;
    }
    if (other.HasInited) {
      Inited = other.Inited;
    }
    // Unknown fields from both messages are combined rather than replaced.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
    // loop.
    while ((tag = input.ReadTag()) != 0) {
    // Wire type 4 closes a group; returning here hands control back to the enclosing parse.
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    // Cases match the full tag, field number and wire type together, so a known field arriving
    // with another wire type falls to default and is kept as unknown.
    switch (tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 8: {
          // Each repeat of a scalar field overwrites the last, so the final occurrence in the
          // stream wins.
          Version = input.ReadInt64();
          break;
        }
        case 16: {
          SyncAllMark = input.ReadBool();
          break;
        }
        case 80: {
          // Assigning through the setter sets presence bit 1, so a parsed 0 is still reported by
          // HasTotemTotalExp.
          TotemTotalExp = input.ReadInt64();
          break;
        }
        case 162: {
          // Each tag 162 carries one key/value entry that is added to the existing contents; a key
          // repeated in the stream ends up with the last entry read.
          totemPlans_.AddEntriesFrom(ref input, _map_totemPlans_codec);
          break;
        }
        case 240: {
          // The two bytes 240 and 1 written above decode back to the single tag value 240, field
          // 30 with varint wire type.
          CurrentPlan = input.ReadInt32();
          break;
        }
        case 320: {
          // 320 is 40 << 3, field 40 with varint wire type.
          Inited = input.ReadBool();
          break;
        }
      }
    }
  }

  #region Nested types
  /// <summary>Container for nested types declared in the DBTotemInfoIncrement message type.</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static partial class Types {
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed partial class totemPlansFieldIncrement : pb::IMessage<totemPlansFieldIncrement>
        , pb::IBufferMessage
    {
      private static readonly pb::MessageParser<totemPlansFieldIncrement> _parser = new pb::MessageParser<totemPlansFieldIncrement>(() => new totemPlansFieldIncrement());
      private pb::UnknownFieldSet _unknownFields;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pb::MessageParser<totemPlansFieldIncrement> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pbr::MessageDescriptor Descriptor {
        // Index 0 must be the first type nested in the outer message.
        get { return global::Romsg.DBTotemInfoIncrement.Descriptor.NestedTypes[0]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public totemPlansFieldIncrement() {
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public totemPlansFieldIncrement(totemPlansFieldIncrement other) : this() {
        // Only the active case is copied: All and Inc through their Clone methods and Del's bool
        // by value; a source with no case leaves the copy empty.
        switch (other.ValueCase) {
          case ValueOneofCase.All:
            All = other.All.Clone();
            break;
          case ValueOneofCase.Inc:
            Inc = other.Inc.Clone();
            break;
          case ValueOneofCase.Del:
            Del = other.Del;
            break;
        }

        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public totemPlansFieldIncrement Clone() {
        return new totemPlansFieldIncrement(this);
      }

      /// <summary>Field number for the "all" field.</summary>
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public const int AllFieldNumber = 1;
      /// <summary>
      ///全量，一旦大量改变，就发送全量
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Romsg.TotemPlan All {
        // value_ holds whichever case is active as an object; the cast happens only when the case
        // matches, so reading All while Inc is active returns null rather than failing.
        get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.TotemPlan) value_ : null; }
        set {
          // Assigning replaces whatever value_ held, discarding any Inc or Del, and assigning null
          // resets the whole oneof to None.
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
        }
      }

      /// <summary>Field number for the "inc" field.</summary>
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public const int IncFieldNumber = 2;
      /// <summary>
      ///增量
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Romsg.TotemPlanIncrement Inc {
        get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.TotemPlanIncrement) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
        }
      }

      /// <summary>Field number for the "del" field.</summary>
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public const int DelFieldNumber = 3;
      /// <summary>
      ///删除
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Del {
        // The bool is boxed in value_ and unboxed only while Del is the active case; otherwise
        // false is returned.
        get { return HasDel ? (bool) value_ : false; }
        set {
          // Unlike All and Inc, any value here, even false, selects the Del case, so Del = false
          // is still serialized as tag 24 followed by the byte 0.
          value_ = value;
          valueCase_ = ValueOneofCase.Del;
        }
      }
      /// <summary>Gets whether the "del" field is set</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasDel {
        get { return valueCase_ == ValueOneofCase.Del; }
      }
      /// <summary>Clears the value of the "del" field</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearDel() {
        // An active All or Inc is left untouched; the oneof is reset only when Del is the current
        // case.
        if (HasDel) {
          ClearValue();
        }
      }

      /// <summary>
      /// Single storage slot shared by the three cases; valueCase_ tells how to read it.
      /// </summary>
      private object value_;
      /// <summary>Enum of possible cases for the "value" oneof.</summary>
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public enum ValueOneofCase {
        None = 0,
        All = 1,
        Inc = 2,
        Del = 3,
      }
      /// <summary>
      /// Starts as None, so a fresh entry writes no fields of its own.
      /// </summary>
      private ValueOneofCase valueCase_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public ValueOneofCase ValueCase {
        get { return valueCase_; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearValue() {
        // Resetting both the case and the slot drops the reference to the previous value.
        valueCase_ = ValueOneofCase.None;
        value_ = null;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override bool Equals(object other) {
        return Equals(other as totemPlansFieldIncrement);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Equals(totemPlansFieldIncrement other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        // Inactive cases read as null or false, so comparing every accessor plus ValueCase still
        // separates, for example, Del = false from None.
        if (!object.Equals(All, other.All)) return false;
        if (!object.Equals(Inc, other.Inc)) return false;
        if (Del != other.Del) return false;
        if (ValueCase != other.ValueCase) return false;
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override int GetHashCode() {
        int hash = 1;
        if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
        if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
        if (HasDel) hash ^= Del.GetHashCode();
        // XORing in the case number separates entries whose payload hashes match but whose cases
        // differ, such as None and Del = false, which otherwise both add nothing.
        hash ^= (int) valueCase_;
        if (_unknownFields != null) {
          hash ^= _unknownFields.GetHashCode();
        }
        return hash;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void WriteTo(pb::CodedOutputStream output) {
        output.WriteRawMessage(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
        // At most one of these branches runs, since valueCase_ holds a single case.
        if (valueCase_ == ValueOneofCase.All) {
          output.WriteRawTag(10);
          output.WriteMessage(All);
        }
        if (valueCase_ == ValueOneofCase.Inc) {
          output.WriteRawTag(18);
          output.WriteMessage(Inc);
        }
        if (HasDel) {
          output.WriteRawTag(24);
          output.WriteBool(Del);
        }
        if (_unknownFields != null) {
          _unknownFields.WriteTo(ref output);
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public int CalculateSize() {
        int size = 0;
        if (valueCase_ == ValueOneofCase.All) {
          // ComputeMessageSize includes the nested message's length prefix; the 1 is the tag byte.
          size += 1 + pb::CodedOutputStream.ComputeMessageSize(All);
        }
        if (valueCase_ == ValueOneofCase.Inc) {
          size += 1 + pb::CodedOutputStream.ComputeMessageSize(Inc);
        }
        if (HasDel) {
          size += 1 + 1;
        }
        if (_unknownFields != null) {
          size += _unknownFields.CalculateSize();
        }
        return size;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void MergeFrom(totemPlansFieldIncrement other) {
        if (other == null) {
          return;
        }
        // Merging follows other's active case: if this entry already holds the same message case
        // it is merged into; otherwise the getter yields null, a new message is created and the
        // setter replaces the previous case. When other has no case, only unknown fields change.
        switch (other.ValueCase) {
          case ValueOneofCase.All:
            if (All == null) {
              All = new global::Romsg.TotemPlan();
            }
            All.MergeFrom(other.All);
            break;
          case ValueOneofCase.Inc:
            if (Inc == null) {
              Inc = new global::Romsg.TotemPlanIncrement();
            }
            Inc.MergeFrom(other.Inc);
            break;
          case ValueOneofCase.Del:
            Del = other.Del;
            break;
        }

        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void MergeFrom(pb::CodedInputStream input) {
        input.ReadRawMessage(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
        // As in the outer parser, an end-group tag stops this message's parse.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch (tag) {
            default:
              _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
              break;
            case 10: {
              // When All is already active, its content is copied into a fresh builder first so a
              // repeated tag 10 merges into the earlier value; any other active case is discarded
              // when the setter runs.
              global::Romsg.TotemPlan subBuilder = new global::Romsg.TotemPlan();
              if (valueCase_ == ValueOneofCase.All) {
                subBuilder.MergeFrom(All);
              }
              input.ReadMessage(subBuilder);
              All = subBuilder;
              break;
            }
            case 18: {
              global::Romsg.TotemPlanIncrement subBuilder = new global::Romsg.TotemPlanIncrement();
              // Same merge-then-read order as for All, so repeated tag 18 fields combine into one
              // increment.
              if (valueCase_ == ValueOneofCase.Inc) {
                subBuilder.MergeFrom(Inc);
              }
              input.ReadMessage(subBuilder);
              Inc = subBuilder;
              break;
            }
            case 24: {
              // A Del read from the wire overwrites any All or Inc read earlier, so the last oneof
              // field in the stream decides the case.
              Del = input.ReadBool();
              break;
            }
          }
        }
      }

    }

  }
  #endregion

}

#endregion Messages

}

#endregion Designer generated code
