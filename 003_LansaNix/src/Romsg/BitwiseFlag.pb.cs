/*
 * Defines a protocol-buffer message with two int-keyed maps whose values describe per-entry
 * changes, an optional name string and an optional power value, plus the three nested message
 * types used as those map values and that power value. Each nested type holds a oneof, so an
 * instance carries at most one of a full value, an increment or (for the map values) a delete
 * flag, and setting one case discards the case held before. Bytes come in through
 * InternalMergeFrom, which dispatches on wire tags and keeps unrecognised fields in
 * _unknownFields. Bytes go out through InternalWriteTo, whose byte count CalculateSize must
 * reproduce exactly, because that count becomes the length prefix whenever a message is nested
 * inside another. MergeFrom overlays another instance field by field, Clone copies through the
 * copy constructor, and Equals, GetHashCode and ToString give each type value semantics.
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
///[MsgType AC_Code =0]
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class DBPetSetUpPlanIncrement : pb::IMessage<DBPetSetUpPlanIncrement>
    , pb::IBufferMessage
{
  /// <summary>
  /// Shared parser; its factory lambda supplies a fresh empty instance for every parse, and
  /// InternalMergeFrom then fills that instance from the input.
  /// </summary>
  private static readonly pb::MessageParser<DBPetSetUpPlanIncrement> _parser = new pb::MessageParser<DBPetSetUpPlanIncrement>(() => new DBPetSetUpPlanIncrement());
  /// <summary>
  /// Collects fields read under tags this type does not handle; it stays null until the first such
  /// field arrives, and it is written back after the known fields so unrecognised data survives a
  /// parse-then-write round trip.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<DBPetSetUpPlanIncrement> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Index 11 picks this type from the message list of the MGDBIncrementReflection file
    // descriptor, so the index has to stay in step with the message order of that descriptor.
    get { return global::Romsg.MGDBIncrementReflection.Descriptor.MessageTypes[11]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    // Explicit interface member that forwards to the static property, so code working through
    // IMessage sees the same descriptor as code using the type directly.
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public DBPetSetUpPlanIncrement() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public DBPetSetUpPlanIncrement(DBPetSetUpPlanIncrement other) : this() {
    // Cloning gives the copy its own dictionaries, so adding or removing keys on either instance
    // afterwards leaves the other instance's key set unchanged.
    setUpPets_ = other.setUpPets_.Clone();
    supportPets_ = other.supportPets_.Clone();
    // Strings are immutable, so sharing the reference is enough; a null source value keeps
    // HasPlanName false on the copy as well.
    planName_ = other.planName_;
    // Power is cloned rather than shared, so a later MergeFrom into the copy's Power cannot alter
    // other's Power; null stays null, so the copy also reports power as absent.
    power_ = other.power_ != null ? other.power_.Clone() : null;
    // Unknown fields are copied too, so the clone writes out exactly the bytes the source would
    // write.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public DBPetSetUpPlanIncrement Clone() {
    // Produces a deep copy through the copy constructor; the result is equal to this instance
    // under Equals but shares neither its maps nor its Power object.
    return new DBPetSetUpPlanIncrement(this);
  }

  /// <summary>Field number for the "setUpPets" field.</summary>
  public const int SetUpPetsFieldNumber = 10;
  /// <summary>
  /// Codec for the setUpPets map: each entry travels as its own length-delimited record under tag
  /// 82, which is 10 &lt;&lt; 3 | 2 (field 10, wire type 2). Inside a record the key uses tag 8
  /// (field 1, varint) and the value uses tag 18 (field 2, length-delimited), parsed with the
  /// nested type's parser.
  /// </summary>
  private static readonly pbc::MapField<int, global::Romsg.DBPetSetUpPlanIncrement.Types.setUpPetsFieldIncrement>.Codec _map_setUpPets_codec
      = new pbc::MapField<int, global::Romsg.DBPetSetUpPlanIncrement.Types.setUpPetsFieldIncrement>.Codec(pb::FieldCodec.ForInt32(8), pb::FieldCodec.ForMessage(18, global::Romsg.DBPetSetUpPlanIncrement.Types.setUpPetsFieldIncrement.Parser), 82);
  /// <summary>
  /// Readonly and created with the instance, so it is never null and is never replaced; parsing,
  /// merging and callers all change it in place.
  /// </summary>
  private readonly pbc::MapField<int, global::Romsg.DBPetSetUpPlanIncrement.Types.setUpPetsFieldIncrement> setUpPets_ =
      new pbc::MapField<int, global::Romsg.DBPetSetUpPlanIncrement.Types.setUpPetsFieldIncrement>();
  /// <summary>
  ///预设置用的小伙伴
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::MapField<int, global::Romsg.DBPetSetUpPlanIncrement.Types.setUpPetsFieldIncrement> SetUpPets {
    get { return setUpPets_; }
  }

  /// <summary>Field number for the "supportPets" field.</summary>
  public const int SupportPetsFieldNumber = 20;
  /// <summary>
  /// Same entry layout as the setUpPets codec, but the entry tag is 162 = 20 &lt;&lt; 3 | 2.
  /// Because 162 is above 127, every entry tag takes two bytes on the wire.
  /// </summary>
  private static readonly pbc::MapField<int, global::Romsg.DBPetSetUpPlanIncrement.Types.supportPetsFieldIncrement>.Codec _map_supportPets_codec
      = new pbc::MapField<int, global::Romsg.DBPetSetUpPlanIncrement.Types.supportPetsFieldIncrement>.Codec(pb::FieldCodec.ForInt32(8), pb::FieldCodec.ForMessage(18, global::Romsg.DBPetSetUpPlanIncrement.Types.supportPetsFieldIncrement.Parser), 162);
  private readonly pbc::MapField<int, global::Romsg.DBPetSetUpPlanIncrement.Types.supportPetsFieldIncrement> supportPets_ =
      new pbc::MapField<int, global::Romsg.DBPetSetUpPlanIncrement.Types.supportPetsFieldIncrement>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::MapField<int, global::Romsg.DBPetSetUpPlanIncrement.Types.supportPetsFieldIncrement> SupportPets {
    get { return supportPets_; }
  }

  /// <summary>Field number for the "planName" field.</summary>
  public const int PlanNameFieldNumber = 30;
  private static readonly string PlanNameDefaultValue = "";

  /// <summary>
  /// Null means the field is unset. Keeping null separate from the default value is what lets
  /// HasPlanName tell "never set" apart from "set to the default".
  /// </summary>
  private string planName_;
  /// <summary>
  ///预设置方案名称
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string PlanName {
    // Reading never yields null: when unset, the getter returns PlanNameDefaultValue, so only
    // HasPlanName reveals whether a value was actually assigned.
    get { return planName_ ?? PlanNameDefaultValue; }
    set {
      // CheckNotNull throws ArgumentNullException for null, so assigning null cannot be used to
      // unset the field; ClearPlanName is the way to do that.
      planName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }
  /// <summary>Gets whether the "planName" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasPlanName {
    get { return planName_ != null; }
  }
  /// <summary>Clears the value of the "planName" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearPlanName() {
    // After clearing, HasPlanName is false and the name is left out of InternalWriteTo,
    // CalculateSize and GetHashCode.
    planName_ = null;
  }

  /// <summary>Field number for the "power" field.</summary>
  public const int PowerFieldNumber = 40;
  /// <summary>
  /// Null means absent. Unlike PlanName there is no Has property, so every method here uses a null
  /// check on this field as its presence test.
  /// </summary>
  private global::Romsg.DBPetSetUpPlanIncrement.Types.powerFieldIncrement power_;
  /// <summary>
  ///when incremental changes of this field occur, every item of setUpPets and supportPets must be updated (increment or delete), to ensure the distributed loc power calculate algorithm
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Romsg.DBPetSetUpPlanIncrement.Types.powerFieldIncrement Power {
    get { return power_; }
    set {
      // The assigned object is stored by reference, so later changes to it show up through this
      // message; assigning null removes the field from output.
      power_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    // The as cast gives null for any other runtime type, and the typed overload returns false for
    // null.
    return Equals(other as DBPetSetUpPlanIncrement);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(DBPetSetUpPlanIncrement other) {
    // A null argument is never equal, which also covers the failed cast from the object overload.
    if (ReferenceEquals(other, null)) {
      return false;
    }
    // Identity short-circuit; skips comparing the maps entry by entry when both sides are the same
    // instance.
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Map equality compares keys and their values rather than insertion order, so maps filled in
    // different orders can still be equal.
    if (!SetUpPets.Equals(other.SetUpPets)) return false;
    if (!SupportPets.Equals(other.SupportPets)) return false;
    // The comparison goes through the getter, so an unset name and a name explicitly set to the
    // default value count as equal here even though HasPlanName differs between them.
    if (PlanName != other.PlanName) return false;
    // object.Equals copes with null on either side: two absent Power values are equal, and one
    // absent with one present are not.
    if (!object.Equals(Power, other.Power)) return false;
    // Unknown fields take part in equality, so two messages that differ only in unrecognised data
    // are unequal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Field hashes are combined with XOR, so the result does not depend on the order in which they
    // are folded in.
    int hash = 1;
    hash ^= SetUpPets.GetHashCode();
    hash ^= SupportPets.GetHashCode();
    // Only a name that is set contributes; an unset name leaves the hash unchanged.
    if (HasPlanName) hash ^= PlanName.GetHashCode();
    if (power_ != null) hash ^= Power.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // WriteRawMessage routes into InternalWriteTo below through the IBufferMessage interface.
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Fields are written in ascending field-number order (10, 20, 30, 40) with unknown fields
    // last; an empty map writes no bytes at all.
    setUpPets_.WriteTo(ref output, _map_setUpPets_codec);
    supportPets_.WriteTo(ref output, _map_supportPets_codec);
    if (HasPlanName) {
      // The bytes 242, 1 are tag 242 (30 << 3 | 2) written as a two-byte varint: 242 & 127 = 114
      // plus the continuation bit gives 242, then 242 >> 7 = 1.
      output.WriteRawTag(242, 1);
      output.WriteString(PlanName);
    }
    if (power_ != null) {
      // The bytes 194, 2 are tag 322 (40 << 3 | 2) as a varint: 322 & 127 = 66 plus the
      // continuation bit gives 194, then 322 >> 7 = 2.
      output.WriteRawTag(194, 2);
      // WriteMessage puts Power's size as a length prefix before its body, so Power's
      // CalculateSize must agree with what Power actually writes.
      output.WriteMessage(Power);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    // Has to mirror InternalWriteTo branch for branch; any mismatch produces a wrong length prefix
    // wherever this message is nested.
    int size = 0;
    size += setUpPets_.CalculateSize(_map_setUpPets_codec);
    size += supportPets_.CalculateSize(_map_supportPets_codec);
    if (HasPlanName) {
      // The 2 counts the two tag bytes. For PlanName "ab", ComputeStringSize gives 1 length byte
      // plus 2 UTF-8 bytes = 3, so 5 bytes in total.
      size += 2 + pb::CodedOutputStream.ComputeStringSize(PlanName);
    }
    if (power_ != null) {
      // Two tag bytes, plus Power's length prefix and body as computed by ComputeMessageSize.
      size += 2 + pb::CodedOutputStream.ComputeMessageSize(Power);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(DBPetSetUpPlanIncrement other) {
    // Merging null is a no-op rather than an error.
    if (other == null) {
      return;
    }
    // Keys present in other replace the same keys here and keys found only here remain; an entry's
    // value is replaced whole, not merged field by field.
    setUpPets_.MergeFrom(other.setUpPets_);
    supportPets_.MergeFrom(other.supportPets_);
    // Only an explicitly set name is taken, so merging can overwrite a name but can never clear
    // one.
    if (other.HasPlanName) {
      PlanName = other.PlanName;
    }
    if (other.power_ != null) {
      // An empty Power is created first and then merged into, so fields of an existing Power that
      // other leaves unset survive the merge.
      if (power_ == null) {
        Power = new global::Romsg.DBPetSetUpPlanIncrement.Types.powerFieldIncrement();
      }
      Power.MergeFrom(other.Power);
    }
    // Unknown fields from both sides are combined rather than replaced.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // ReadRawMessage routes into InternalMergeFrom below.
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input or at the end of the current length limit, which
    // ends the loop.
    while ((tag = input.ReadTag()) != 0) {
    // The low three bits of a tag are the wire type; 4 marks the end of a group, so returning
    // hands control back to whoever is reading that group.
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    switch(tag) {
        default:
          // Any tag not listed below, including a known field number arriving with an unexpected
          // wire type, is kept in _unknownFields instead of being dropped.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 82: {
          // Each occurrence of tag 82 adds one entry; if a key appears twice in the input, the
          // later entry wins.
          setUpPets_.AddEntriesFrom(ref input, _map_setUpPets_codec);
          break;
        }
        case 162: {
          supportPets_.AddEntriesFrom(ref input, _map_supportPets_codec);
          break;
        }
        case 242: {
          // If the tag appears more than once, the last value read wins.
          PlanName = input.ReadString();
          break;
        }
        case 322: {
          // Repeated occurrences of tag 322 are merged into the same Power instead of replacing
          // it, so a value split across several records is combined.
          if (power_ == null) {
            Power = new global::Romsg.DBPetSetUpPlanIncrement.Types.powerFieldIncrement();
          }
          input.ReadMessage(Power);
          break;
        }
      }
    }
  }

  /// <summary>Container for nested types declared in the DBPetSetUpPlanIncrement message type.</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static class Types {
    /// <summary>
    /// Value type of the setUpPets map: a oneof named value holding at most one of All (int), Inc
    /// (int) or Del (bool), all boxed in the single value_ field while valueCase_ records which one
    /// is active.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class setUpPetsFieldIncrement : pb::IMessage<setUpPetsFieldIncrement>
        , pb::IBufferMessage
    {
      /// <summary>
      /// Factory used by the map codec to create each entry's value before reading it.
      /// </summary>
      private static readonly pb::MessageParser<setUpPetsFieldIncrement> _parser = new pb::MessageParser<setUpPetsFieldIncrement>(() => new setUpPetsFieldIncrement());
      private pb::UnknownFieldSet _unknownFields;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pb::MessageParser<setUpPetsFieldIncrement> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pbr::MessageDescriptor Descriptor {
        // NestedTypes[0] is the first message declared inside DBPetSetUpPlanIncrement's
        // descriptor.
        get { return global::Romsg.DBPetSetUpPlanIncrement.Descriptor.NestedTypes[0]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public setUpPetsFieldIncrement() {
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public setUpPetsFieldIncrement(setUpPetsFieldIncrement other) : this() {
        // Only the active case is copied, through its setter, so the copy ends up with the same
        // ValueCase; a source in case None leaves the copy empty.
        switch (other.ValueCase) {
          case ValueOneofCase.All:
            All = other.All;
            break;
          case ValueOneofCase.Inc:
            Inc = other.Inc;
            break;
          case ValueOneofCase.Del:
            Del = other.Del;
            break;
        }

        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public setUpPetsFieldIncrement Clone() {
        return new setUpPetsFieldIncrement(this);
      }

      /// <summary>Field number for the "all" field.</summary>
      public const int AllFieldNumber = 1;
      /// <summary>
      ///整个pet全量，会变更堆积字段
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public int All {
        // The cast runs only when All is the active case; otherwise 0 comes back, so a result of 0
        // cannot tell "unset" from "set to 0" without HasAll.
        get { return HasAll ? (int) value_ : 0; }
        set {
          // Setting All replaces any Inc or Del held before: after Inc = 5 then All = 7, ValueCase
          // is All and Inc reads 0.
          value_ = value;
          valueCase_ = ValueOneofCase.All;
        }
      }
      /// <summary>Gets whether the "all" field is set</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasAll {
        get { return valueCase_ == ValueOneofCase.All; }
      }
      /// <summary>Clears the value of the oneof if it's currently set to "all"</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearAll() {
        // Clears only when All is the active case; if Inc or Del is set, ClearAll leaves it in
        // place.
        if (HasAll) {
          ClearValue();
        }
      }

      /// <summary>Field number for the "inc" field.</summary>
      public const int IncFieldNumber = 2;
      /// <summary>
      ///增量
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public int Inc {
        get { return HasInc ? (int) value_ : 0; }
        set {
          // Like All, this discards any other case; Inc = 0 still counts as set and is written to
          // the wire.
          value_ = value;
          valueCase_ = ValueOneofCase.Inc;
        }
      }
      /// <summary>Gets whether the "inc" field is set</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasInc {
        get { return valueCase_ == ValueOneofCase.Inc; }
      }
      /// <summary>Clears the value of the oneof if it's currently set to "inc"</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearInc() {
        // Has no effect unless Inc is the case currently held.
        if (HasInc) {
          ClearValue();
        }
      }

      /// <summary>Field number for the "del" field.</summary>
      public const int DelFieldNumber = 3;
      /// <summary>
      ///删除
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Del {
        // Returns false for any other case, so HasDel is the only way to tell an explicit Del =
        // false from no delete flag.
        get { return HasDel ? (bool) value_ : false; }
        set {
          // Even Del = false makes Del the active case, so HasDel turns true and a zero byte is
          // serialized for it.
          value_ = value;
          valueCase_ = ValueOneofCase.Del;
        }
      }
      /// <summary>Gets whether the "del" field is set</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasDel {
        get { return valueCase_ == ValueOneofCase.Del; }
      }
      /// <summary>Clears the value of the oneof if it's currently set to "del"</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearDel() {
        if (HasDel) {
          ClearValue();
        }
      }

      /// <summary>
      /// A single boxed slot shared by all three cases; valueCase_ alone decides how it is cast
      /// back.
      /// </summary>
      private object value_;
      /// <summary>Enum of possible cases for the "value" oneof.</summary>
      public enum ValueOneofCase {
        /// <summary>
        /// None is 0, so a new instance starts with no case; the other values equal the field
        /// numbers 1, 2 and 3.
        /// </summary>
        None = 0,
        All = 1,
        Inc = 2,
        Del = 3,
      }
      private ValueOneofCase valueCase_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public ValueOneofCase ValueCase {
        get { return valueCase_; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearValue() {
        // Both fields are reset together, so no stale boxed value outlives a cleared case.
        valueCase_ = ValueOneofCase.None;
        value_ = null;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override bool Equals(object other) {
        return Equals(other as setUpPetsFieldIncrement);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Equals(setUpPetsFieldIncrement other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        // Inactive getters return 0 or false, so these lines compare the active values; the
        // ValueCase check then separates cases whose getters all match, such as unset versus All =
        // 0.
        if (All != other.All) return false;
        if (Inc != other.Inc) return false;
        if (Del != other.Del) return false;
        if (ValueCase != other.ValueCase) return false;
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override int GetHashCode() {
        // Worked example: All = 0 gives 1 ^ 0 ^ 1 = 0, while Inc = 0 gives 1 ^ 0 ^ 2 = 3, so the
        // case number keeps equal values in different cases apart.
        int hash = 1;
        if (HasAll) hash ^= All.GetHashCode();
        if (HasInc) hash ^= Inc.GetHashCode();
        if (HasDel) hash ^= Del.GetHashCode();
        // Folding in the case number makes an empty instance (hash 1 ^ 0 = 1) differ from
        // instances that hold a zero value.
        hash ^= (int) valueCase_;
        if (_unknownFields != null) {
          hash ^= _unknownFields.GetHashCode();
        }
        return hash;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void WriteTo(pb::CodedOutputStream output) {
        output.WriteRawMessage(this);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
        if (HasAll) {
          // Tag 8 is 1 << 3 | 0: field 1 with varint wire type.
          output.WriteRawTag(8);
          output.WriteInt32(All);
        }
        if (HasInc) {
          // Tag 16 is 2 << 3 | 0: field 2, varint.
          output.WriteRawTag(16);
          output.WriteInt32(Inc);
        }
        if (HasDel) {
          // Tag 24 is 3 << 3 | 0: field 3, varint; the bool is written as 0 or 1.
          output.WriteRawTag(24);
          output.WriteBool(Del);
        }
        if (_unknownFields != null) {
          _unknownFields.WriteTo(ref output);
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public int CalculateSize() {
        int size = 0;
        if (HasAll) {
          // One tag byte plus the varint length: All = 300 needs 2 bytes, giving 3; a negative
          // value is sign-extended to 10 bytes, giving 11.
          size += 1 + pb::CodedOutputStream.ComputeInt32Size(All);
        }
        if (HasInc) {
          size += 1 + pb::CodedOutputStream.ComputeInt32Size(Inc);
        }
        if (HasDel) {
          // One tag byte plus one byte for the bool value.
          size += 1 + 1;
        }
        if (_unknownFields != null) {
          size += _unknownFields.CalculateSize();
        }
        return size;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void MergeFrom(setUpPetsFieldIncrement other) {
        if (other == null) {
          return;
        }
        // Only other's active case is taken, replacing whatever case this instance holds; if other
        // is in case None, the current value is kept.
        switch (other.ValueCase) {
          case ValueOneofCase.All:
            All = other.All;
            break;
          case ValueOneofCase.Inc:
            Inc = other.Inc;
            break;
          case ValueOneofCase.Del:
            Del = other.Del;
            break;
        }

        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void MergeFrom(pb::CodedInputStream input) {
        input.ReadRawMessage(this);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
        uint tag;
        // Reads tags until the input or its current length limit runs out.
        while ((tag = input.ReadTag()) != 0) {
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
            default:
              // Unrecognised tags are preserved so they can be written back by InternalWriteTo.
              _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
              break;
            case 8: {
              // If the input carries more than one of tags 8, 16 and 24, each setter replaces the
              // case, so the last one read decides the result.
              All = input.ReadInt32();
              break;
            }
            case 16: {
              Inc = input.ReadInt32();
              break;
            }
            case 24: {
              Del = input.ReadBool();
              break;
            }
          }
        }
      }

    }

    /// <summary>
    /// Value type of the supportPets map. Its oneof, accessors, tags and merge rules match
    /// setUpPetsFieldIncrement one for one, so the wire bytes of the two types are interchangeable.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class supportPetsFieldIncrement : pb::IMessage<supportPetsFieldIncrement>
        , pb::IBufferMessage
    {
      /// <summary>
      /// Parser handed to the supportPets map codec for reading entry values.
      /// </summary>
      private static readonly pb::MessageParser<supportPetsFieldIncrement> _parser = new pb::MessageParser<supportPetsFieldIncrement>(() => new supportPetsFieldIncrement());
      private pb::UnknownFieldSet _unknownFields;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pb::MessageParser<supportPetsFieldIncrement> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pbr::MessageDescriptor Descriptor {
        // NestedTypes[1] is the second message declared inside DBPetSetUpPlanIncrement's
        // descriptor.
        get { return global::Romsg.DBPetSetUpPlanIncrement.Descriptor.NestedTypes[1]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public supportPetsFieldIncrement() {
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public supportPetsFieldIncrement(supportPetsFieldIncrement other) : this() {
        // Copies only the active case; a None source gives an empty copy.
        switch (other.ValueCase) {
          case ValueOneofCase.All:
            All = other.All;
            break;
          case ValueOneofCase.Inc:
            Inc = other.Inc;
            break;
          case ValueOneofCase.Del:
            Del = other.Del;
            break;
        }

        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public supportPetsFieldIncrement Clone() {
        return new supportPetsFieldIncrement(this);
      }

      /// <summary>Field number for the "all" field.</summary>
      public const int AllFieldNumber = 1;
      /// <summary>
      ///整个pet全量，会变更堆积字段
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public int All {
        // Falls back to 0 when another case or none is active, so a caller checks HasAll before
        // trusting a 0.
        get { return HasAll ? (int) value_ : 0; }
        set {
          // Switches the oneof to All, dropping any Inc or Del held before.
          value_ = value;
          valueCase_ = ValueOneofCase.All;
        }
      }
      /// <summary>Gets whether the "all" field is set</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasAll {
        get { return valueCase_ == ValueOneofCase.All; }
      }
      /// <summary>Clears the value of the oneof if it's currently set to "all"</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearAll() {
        // A no-op unless All is the active case.
        if (HasAll) {
          ClearValue();
        }
      }

      /// <summary>Field number for the "inc" field.</summary>
      public const int IncFieldNumber = 2;
      /// <summary>
      ///增量
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public int Inc {
        get { return HasInc ? (int) value_ : 0; }
        set {
          // Like All, setting Inc replaces the previous case; a value of 0 still marks Inc as
          // present.
          value_ = value;
          valueCase_ = ValueOneofCase.Inc;
        }
      }
      /// <summary>Gets whether the "inc" field is set</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasInc {
        get { return valueCase_ == ValueOneofCase.Inc; }
      }
      /// <summary>Clears the value of the oneof if it's currently set to "inc"</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearInc() {
        if (HasInc) {
          ClearValue();
        }
      }

      /// <summary>Field number for the "del" field.</summary>
      public const int DelFieldNumber = 3;
      /// <summary>
      ///删除
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Del {
        // False here may mean either an explicit Del = false or another active case; HasDel tells
        // them apart.
        get { return HasDel ? (bool) value_ : false; }
        set {
          // Assigning false still selects the Del case and is serialized.
          value_ = value;
          valueCase_ = ValueOneofCase.Del;
        }
      }
      /// <summary>Gets whether the "del" field is set</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasDel {
        get { return valueCase_ == ValueOneofCase.Del; }
      }
      /// <summary>Clears the value of the oneof if it's currently set to "del"</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearDel() {
        if (HasDel) {
          ClearValue();
        }
      }

      /// <summary>
      /// One boxed slot for all three cases, interpreted according to valueCase_.
      /// </summary>
      private object value_;
      /// <summary>Enum of possible cases for the "value" oneof.</summary>
      public enum ValueOneofCase {
        None = 0,
        All = 1,
        Inc = 2,
        Del = 3,
      }
      private ValueOneofCase valueCase_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public ValueOneofCase ValueCase {
        get { return valueCase_; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearValue() {
        // Resets the case and drops the boxed value together.
        valueCase_ = ValueOneofCase.None;
        value_ = null;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override bool Equals(object other) {
        return Equals(other as supportPetsFieldIncrement);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Equals(supportPetsFieldIncrement other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        // Inactive getters yield defaults, so the ValueCase comparison below is what separates,
        // for example, no case from Inc = 0.
        if (All != other.All) return false;
        if (Inc != other.Inc) return false;
        if (Del != other.Del) return false;
        if (ValueCase != other.ValueCase) return false;
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override int GetHashCode() {
        int hash = 1;
        if (HasAll) hash ^= All.GetHashCode();
        if (HasInc) hash ^= Inc.GetHashCode();
        if (HasDel) hash ^= Del.GetHashCode();
        // Folding in the case number keeps equal values held in different cases from colliding, as
        // in setUpPetsFieldIncrement.
        hash ^= (int) valueCase_;
        if (_unknownFields != null) {
          hash ^= _unknownFields.GetHashCode();
        }
        return hash;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void WriteTo(pb::CodedOutputStream output) {
        output.WriteRawMessage(this);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
        if (HasAll) {
          // Tags 8, 16 and 24 are fields 1, 2 and 3 with varint wire type; at most one of the
          // three branches runs, because only one case can be active.
          output.WriteRawTag(8);
          output.WriteInt32(All);
        }
        if (HasInc) {
          output.WriteRawTag(16);
          output.WriteInt32(Inc);
        }
        if (HasDel) {
          output.WriteRawTag(24);
          output.WriteBool(Del);
        }
        if (_unknownFields != null) {
          _unknownFields.WriteTo(ref output);
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public int CalculateSize() {
        int size = 0;
        if (HasAll) {
          // A tag byte plus the varint size of the value; negative values take 10 bytes.
          size += 1 + pb::CodedOutputStream.ComputeInt32Size(All);
        }
        if (HasInc) {
          size += 1 + pb::CodedOutputStream.ComputeInt32Size(Inc);
        }
        if (HasDel) {
          // One tag byte plus one bool byte.
          size += 1 + 1;
        }
        if (_unknownFields != null) {
          size += _unknownFields.CalculateSize();
        }
        return size;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void MergeFrom(supportPetsFieldIncrement other) {
        if (other == null) {
          return;
        }
        // Takes other's active case, replacing this instance's case; when other is in case None,
        // this instance keeps its value.
        switch (other.ValueCase) {
          case ValueOneofCase.All:
            All = other.All;
            break;
          case ValueOneofCase.Inc:
            Inc = other.Inc;
            break;
          case ValueOneofCase.Del:
            Del = other.Del;
            break;
        }

        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void MergeFrom(pb::CodedInputStream input) {
        input.ReadRawMessage(this);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 (end group) stops reading here and returns control to the caller.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
            default:
              _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
              break;
            case 8: {
              // Each read assigns through a setter, so among several oneof tags in one input the
              // last one wins.
              All = input.ReadInt32();
              break;
            }
            case 16: {
              Inc = input.ReadInt32();
              break;
            }
            case 24: {
              // Reading a delete flag with value 0 still makes Del the active case.
              Del = input.ReadBool();
              break;
            }
          }
        }
      }

    }

    /// <summary>
    /// Type of the power field: a oneof named value holding either a PowerUnit (All) or a
    /// PowerUnitIncrement (Inc), stored by reference in value_; unlike the map value types it has
    /// no delete case.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class powerFieldIncrement : pb::IMessage<powerFieldIncrement>
        , pb::IBufferMessage
    {
      /// <summary>
      /// Factory used when Power is parsed as a nested message.
      /// </summary>
      private static readonly pb::MessageParser<powerFieldIncrement> _parser = new pb::MessageParser<powerFieldIncrement>(() => new powerFieldIncrement());
      private pb::UnknownFieldSet _unknownFields;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pb::MessageParser<powerFieldIncrement> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pbr::MessageDescriptor Descriptor {
        // NestedTypes[2] is the third message declared inside DBPetSetUpPlanIncrement's
        // descriptor.
        get { return global::Romsg.DBPetSetUpPlanIncrement.Descriptor.NestedTypes[2]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public powerFieldIncrement() {
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public powerFieldIncrement(powerFieldIncrement other) : this() {
        // The active message is cloned, so the copy does not share its PowerUnit or
        // PowerUnitIncrement object with the source.
        switch (other.ValueCase) {
          case ValueOneofCase.All:
            All = other.All.Clone();
            break;
          case ValueOneofCase.Inc:
            Inc = other.Inc.Clone();
            break;
        }

        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public powerFieldIncrement Clone() {
        return new powerFieldIncrement(this);
      }

      /// <summary>Field number for the "all" field.</summary>
      public const int AllFieldNumber = 1;
      /// <summary>
      /// pet setup 播报用法
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Romsg.PowerUnit All {
        // Returns null whenever All is not the active case, so null doubles as the presence test.
        get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.PowerUnit) value_ : null; }
        set {
          value_ = value;
          // Assigning null moves the oneof to None and clears whatever case was active, Inc
          // included; a non-null value replaces any Inc.
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
        }
      }

      /// <summary>Field number for the "inc" field.</summary>
      public const int IncFieldNumber = 2;
      /// <summary>
      /// pet setup 播报用法
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Romsg.PowerUnitIncrement Inc {
        get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.PowerUnitIncrement) value_ : null; }
        set {
          value_ = value;
          // As with All, null clears the oneof entirely and a non-null value displaces All.
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
        }
      }

      /// <summary>
      /// Holds either sub-message by reference; valueCase_ decides which cast is valid.
      /// </summary>
      private object value_;
      /// <summary>Enum of possible cases for the "value" oneof.</summary>
      public enum ValueOneofCase {
        /// <summary>
        /// None is 0, so a new instance has neither sub-message.
        /// </summary>
        None = 0,
        All = 1,
        Inc = 2,
      }
      private ValueOneofCase valueCase_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public ValueOneofCase ValueCase {
        get { return valueCase_; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearValue() {
        // Drops the sub-message reference together with the case.
        valueCase_ = ValueOneofCase.None;
        value_ = null;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override bool Equals(object other) {
        return Equals(other as powerFieldIncrement);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Equals(powerFieldIncrement other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        // Inactive getters return null on both sides, and object.Equals treats two nulls as equal,
        // so only the active sub-message is really compared.
        if (!object.Equals(All, other.All)) return false;
        if (!object.Equals(Inc, other.Inc)) return false;
        if (ValueCase != other.ValueCase) return false;
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override int GetHashCode() {
        int hash = 1;
        // Only the active sub-message is hashed; the checks on valueCase_ avoid calling
        // GetHashCode on null.
        if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
        if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
        hash ^= (int) valueCase_;
        if (_unknownFields != null) {
          hash ^= _unknownFields.GetHashCode();
        }
        return hash;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void WriteTo(pb::CodedOutputStream output) {
        output.WriteRawMessage(this);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
        if (valueCase_ == ValueOneofCase.All) {
          // Tag 10 is 1 << 3 | 2: field 1, length-delimited, followed by All's size and body.
          output.WriteRawTag(10);
          output.WriteMessage(All);
        }
        if (valueCase_ == ValueOneofCase.Inc) {
          // Tag 18 is 2 << 3 | 2: field 2, length-delimited.
          output.WriteRawTag(18);
          output.WriteMessage(Inc);
        }
        if (_unknownFields != null) {
          _unknownFields.WriteTo(ref output);
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public int CalculateSize() {
        int size = 0;
        if (valueCase_ == ValueOneofCase.All) {
          // One tag byte plus the length prefix and body counted by ComputeMessageSize.
          size += 1 + pb::CodedOutputStream.ComputeMessageSize(All);
        }
        if (valueCase_ == ValueOneofCase.Inc) {
          size += 1 + pb::CodedOutputStream.ComputeMessageSize(Inc);
        }
        if (_unknownFields != null) {
          size += _unknownFields.CalculateSize();
        }
        return size;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void MergeFrom(powerFieldIncrement other) {
        if (other == null) {
          return;
        }
        // When other is in case None, this instance keeps its current case and value.
        switch (other.ValueCase) {
          case ValueOneofCase.All:
            // If this instance currently holds Inc, the All getter returns null, so a new
            // PowerUnit is assigned, which switches the case and discards the Inc.
            if (All == null) {
              All = new global::Romsg.PowerUnit();
            }
            // When All was already active, other's fields are merged into the existing object
            // instead of replacing it.
            All.MergeFrom(other.All);
            break;
          case ValueOneofCase.Inc:
            // Mirrors the All branch: an active All is dropped in favour of a new, empty
            // PowerUnitIncrement before merging.
            if (Inc == null) {
              Inc = new global::Romsg.PowerUnitIncrement();
            }
            Inc.MergeFrom(other.Inc);
            break;
        }

        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void MergeFrom(pb::CodedInputStream input) {
        input.ReadRawMessage(this);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
        // An end-group wire type ends this message's parse.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
            default:
              _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
              break;
            case 10: {
              // A fresh object receives the current All contents only when All is active, then
              // takes in the bytes read from the input; assigning it afterwards replaces the
              // previous reference and drops any Inc.
              global::Romsg.PowerUnit subBuilder = new global::Romsg.PowerUnit();
              if (valueCase_ == ValueOneofCase.All) {
                subBuilder.MergeFrom(All);
              }
              input.ReadMessage(subBuilder);
              All = subBuilder;
              break;
            }
            case 18: {
              // Same builder pattern for Inc: an existing Inc carries its fields over, while an
              // active All is discarded when Inc is assigned.
              global::Romsg.PowerUnitIncrement subBuilder = new global::Romsg.PowerUnitIncrement();
              if (valueCase_ == ValueOneofCase.Inc) {
                subBuilder.MergeFrom(Inc);
              }
              input.ReadMessage(subBuilder);
              // Assigning through the setter makes Inc the active case, so with both tags present
              // in the input, the later one wins.
              Inc = subBuilder;
              break;
            }
          }
        }
      }

    }

  }
}

#endregion

}

#endregion Designer generated code
