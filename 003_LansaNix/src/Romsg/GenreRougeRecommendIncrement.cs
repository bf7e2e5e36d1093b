/*
 * Defines a protobuf message with a user id, a zone id, two text fields, an optional nested power
 * message and two further ids, plus a nested message whose value holds either a `PowerUnit` or a
 * `PowerUnitIncrement`. Bits in `_hasBits0` record which numeric fields are present, while the
 * strings and `Power` treat null as absent. Only present fields are hashed, sized, merged and
 * written. Writing runs `WriteTo` → `InternalWriteTo`, parsing runs `MergeFrom(stream)` →
 * `InternalMergeFrom`, and `CalculateSize` must agree byte for byte with the writer. Tags the
 * parser does not recognise are kept in `_unknownFields` and written back after the known fields.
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
  /// GenreRougeRecommend
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class GenreRougeRecommendIncrement : pb::IMessage<GenreRougeRecommendIncrement>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One parser shared by all callers; its factory returns an empty instance, which the parse
    /// methods then fill through `InternalMergeFrom`.
    /// </summary>
    private static readonly pb::MessageParser<GenreRougeRecommendIncrement> _parser = new pb::MessageParser<GenreRougeRecommendIncrement>(() => new GenreRougeRecommendIncrement());
    /// <summary>
    /// Holds the fields read from input whose tags the switch below does not handle. It stays null
    /// until such a field appears, and it is written after the known fields, so these bytes survive
    /// a parse and a re-serialize.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence flags for the four numeric fields: 1 `SeekUserId`, 2 `ZoneId`, 4 `ResponserUserId`,
    /// 8 `ResponseId`. For example, setting `ZoneId` and then `ResponseId` leaves 2 | 8 = 10.
    /// </summary>
    private int _hasBits0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<GenreRougeRecommendIncrement> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The index 22 is this message's position in the file descriptor. It must match the order
      // of messages in the generated reflection class, or reflection and JSON formatting will use
      // the wrong type.
      get { return global::Romsg.MGDBIncrementReflection.Descriptor.MessageTypes[22]; }
    }

    /// <summary>
    /// Explicit interface member, so code that holds only an `IMessage` reaches the same static
    /// descriptor.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GenreRougeRecommendIncrement() {
      OnConstruction();
    }

    /// <summary>
    /// Partial hook called from each constructor. If no other part of the partial class gives it a
    /// body, the language drops the call.
    /// </summary>
    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GenreRougeRecommendIncrement(GenreRougeRecommendIncrement other) : this() {
      _hasBits0 = other._hasBits0;
      seekUserId_ = other.seekUserId_;
      zoneId_ = other.zoneId_;
      planName_ = other.planName_;
      planExplain_ = other.planExplain_;
      // The nested message is cloned rather than shared, so editing the copy's `Power` leaves the
      // source untouched; the strings can be shared because .NET strings are immutable.
      power_ = other.power_ != null ? other.power_.Clone() : null;
      responserUserId_ = other.responserUserId_;
      responseId_ = other.responseId_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GenreRougeRecommendIncrement Clone() {
      return new GenreRougeRecommendIncrement(this);
    }

    /// <summary>Field number for the "SeekUserId" field.</summary>
    public const int SeekUserIdFieldNumber = 10;
    /// <summary>
    /// The getter returns this while bit 1 is clear, so an unset or cleared field reads as 0
    /// whatever `seekUserId_` still holds.
    /// </summary>
    private readonly static long SeekUserIdDefaultValue = 0L;

    private long seekUserId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long SeekUserId {
      get { if ((_hasBits0 & 1) != 0) { return seekUserId_; } else { return SeekUserIdDefaultValue; } }
      set {
        // Setting always marks the field present, even for 0, so an explicit 0 is still written
        // and `HasSeekUserId` turns true.
        _hasBits0 |= 1;
        seekUserId_ = value;
      }
    }
    /// <summary>Gets whether the "SeekUserId" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasSeekUserId {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "SeekUserId" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearSeekUserId() {
      // Only the flag is cleared. `seekUserId_` keeps its old value, but the getter hides it and
      // the writer skips it.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "ZoneId" field.</summary>
    public const int ZoneIdFieldNumber = 20;
    private readonly static int ZoneIdDefaultValue = 0;

    private int zoneId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int ZoneId {
      // Same pattern as `SeekUserId`, using bit 2.
      get { if ((_hasBits0 & 2) != 0) { return zoneId_; } else { return ZoneIdDefaultValue; } }
      set {
        _hasBits0 |= 2;
        zoneId_ = value;
      }
    }
    /// <summary>Gets whether the "ZoneId" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasZoneId {
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the "ZoneId" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearZoneId() {
      _hasBits0 &= ~2;
    }

    /// <summary>Field number for the "PlanName" field.</summary>
    public const int PlanNameFieldNumber = 30;
    /// <summary>
    /// Read through `??` while `planName_` is null, so an absent name shows as an empty string and
    /// `HasPlanName` can still tell absent from empty.
    /// </summary>
    private readonly static string PlanNameDefaultValue = "";

    private string planName_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string PlanName {
      get { return planName_ ?? PlanNameDefaultValue; }
      set {
        // `CheckNotNull` throws on null, so `ClearPlanName` is the only way to make the field
        // absent. Assigning "" marks it present, and a tag with a zero length is then written.
        planName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "PlanName" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasPlanName {
      get { return planName_ != null; }
    }
    /// <summary>Clears the value of the "PlanName" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearPlanName() {
      planName_ = null;
    }

    /// <summary>Field number for the "PlanExplain" field.</summary>
    public const int PlanExplainFieldNumber = 40;
    private readonly static string PlanExplainDefaultValue = "";

    private string planExplain_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string PlanExplain {
      // Same rules as `PlanName`: null means absent, the getter falls back to "", and the setter
      // rejects null.
      get { return planExplain_ ?? PlanExplainDefaultValue; }
      set {
        planExplain_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "PlanExplain" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasPlanExplain {
      get { return planExplain_ != null; }
    }
    /// <summary>Clears the value of the "PlanExplain" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearPlanExplain() {
      planExplain_ = null;
    }

    /// <summary>Field number for the "Power" field.</summary>
    public const int PowerFieldNumber = 50;
    /// <summary>
    /// Has no presence bit and no `Has` property; null means absent.
    /// </summary>
    private global::Romsg.GenreRougeRecommendIncrement.Types.powerFieldIncrement power_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.GenreRougeRecommendIncrement.Types.powerFieldIncrement Power {
      get { return power_; }
      set {
        // Unlike the string setters, this one accepts null, and assigning null makes the field
        // absent.
        power_ = value;
      }
    }

    /// <summary>Field number for the "ResponserUserId" field.</summary>
    public const int ResponserUserIdFieldNumber = 60;
    private readonly static long ResponserUserIdDefaultValue = 0L;

    private long responserUserId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long ResponserUserId {
      // Bit 4 marks presence; when it is clear, the getter returns 0.
      get { if ((_hasBits0 & 4) != 0) { return responserUserId_; } else { return ResponserUserIdDefaultValue; } }
      set {
        _hasBits0 |= 4;
        responserUserId_ = value;
      }
    }
    /// <summary>Gets whether the "ResponserUserId" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasResponserUserId {
      get { return (_hasBits0 & 4) != 0; }
    }
    /// <summary>Clears the value of the "ResponserUserId" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearResponserUserId() {
      _hasBits0 &= ~4;
    }

    /// <summary>Field number for the "ResponseId" field.</summary>
    public const int ResponseIdFieldNumber = 70;
    private readonly static long ResponseIdDefaultValue = 0L;

    private long responseId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long ResponseId {
      // Bit 8 marks presence; when it is clear, the getter returns 0.
      get { if ((_hasBits0 & 8) != 0) { return responseId_; } else { return ResponseIdDefaultValue; } }
      set {
        _hasBits0 |= 8;
        responseId_ = value;
      }
    }
    /// <summary>Gets whether the "ResponseId" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasResponseId {
      get { return (_hasBits0 & 8) != 0; }
    }
    /// <summary>Clears the value of the "ResponseId" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearResponseId() {
      _hasBits0 &= ~8;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The `as` cast yields null for any other type, and the typed overload returns false for
      // null.
      return Equals(other as GenreRougeRecommendIncrement);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(GenreRougeRecommendIncrement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares through the getters, so an absent numeric field counts as 0 and an absent string
      // as "": an unset `SeekUserId` equals one explicitly set to 0.
      if (SeekUserId != other.SeekUserId) return false;
      if (ZoneId != other.ZoneId) return false;
      // C# string `!=` compares characters ordinally, not references.
      if (PlanName != other.PlanName) return false;
      if (PlanExplain != other.PlanExplain) return false;
      // `object.Equals` treats two null `Power` values as equal, returns false when only one is
      // null, and otherwise defers to the nested `Equals`.
      if (!object.Equals(Power, other.Power)) return false;
      if (ResponserUserId != other.ResponserUserId) return false;
      if (ResponseId != other.ResponseId) return false;
      // The static `Equals(object, object)` treats two null unknown-field sets as equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each present field; because XOR is order-independent,
      // the order of the checks does not change the result.
      int hash = 1;
      if (HasSeekUserId) hash ^= SeekUserId.GetHashCode();
      if (HasZoneId) hash ^= ZoneId.GetHashCode();
      if (HasPlanName) hash ^= PlanName.GetHashCode();
      if (HasPlanExplain) hash ^= PlanExplain.GetHashCode();
      if (power_ != null) hash ^= Power.GetHashCode();
      if (HasResponserUserId) hash ^= ResponserUserId.GetHashCode();
      if (HasResponseId) hash ^= ResponseId.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces a JSON rendering for diagnostics; the `DebuggerDisplay` attribute on the class
      // shows this text in the debugger.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // The stream calls back into `InternalWriteTo` below through `IBufferMessage`.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each tag is (field number << 3) | wire type, written as a varint. Field 10 with varint
      // type 0 gives 80, which fits in one byte.
      if (HasSeekUserId) {
        output.WriteRawTag(80);
        output.WriteInt64(SeekUserId);
      }
      if (HasZoneId) {
        // Field 20 varint gives 160, which needs two varint bytes: the low seven bits 32 plus the
        // continuation bit give 160, then 160 >> 7 = 1.
        output.WriteRawTag(160, 1);
        output.WriteInt32(ZoneId);
      }
      if (HasPlanName) {
        // Field 30 with length-delimited type 2 gives 242, written as 242, 1.
        output.WriteRawTag(242, 1);
        output.WriteString(PlanName);
      }
      if (HasPlanExplain) {
        // Field 40 length-delimited gives 322, written as 194, 2; the parser matches this field as
        // `case 322`.
        output.WriteRawTag(194, 2);
        output.WriteString(PlanExplain);
      }
      if (power_ != null) {
        // Field 50 length-delimited gives 402, written as 146, 3. `WriteMessage` writes the nested
        // message's size before its bytes.
        output.WriteRawTag(146, 3);
        output.WriteMessage(Power);
      }
      if (HasResponserUserId) {
        // Field 60 varint gives 480, written as 224, 3.
        output.WriteRawTag(224, 3);
        output.WriteInt64(ResponserUserId);
      }
      if (HasResponseId) {
        // Field 70 varint gives 560, written as 176, 4.
        output.WriteRawTag(176, 4);
        output.WriteInt64(ResponseId);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must equal exactly the bytes `InternalWriteTo` emits, because a parent that writes this
      // message as a field uses it as the length prefix. Each added constant is the tag's byte
      // count: 1 for field 10 and 2 for every other field.
      int size = 0;
      if (HasSeekUserId) {
        // The int64 varint size grows with magnitude, and a negative value takes 10 bytes. For
        // example, `SeekUserId` = 300 needs 2 value bytes, so this field adds 3.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(SeekUserId);
      }
      if (HasZoneId) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(ZoneId);
      }
      if (HasPlanName) {
        // The string size covers the length prefix plus the UTF-8 bytes, so "abc" costs 1 + 3 and
        // the field adds 6 with its tag.
        size += 2 + pb::CodedOutputStream.ComputeStringSize(PlanName);
      }
      if (HasPlanExplain) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(PlanExplain);
      }
      if (power_ != null) {
        // The message size includes the nested length prefix as well as `Power`'s own
        // `CalculateSize`.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(Power);
      }
      if (HasResponserUserId) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(ResponserUserId);
      }
      if (HasResponseId) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(ResponseId);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(GenreRougeRecommendIncrement other) {
      // Merging null changes nothing.
      if (other == null) {
        return;
      }
      // Only the fields present in `other` overwrite. If this has `ZoneId` 5 and `other` lacks
      // `ZoneId`, it stays 5; if `other` has `ZoneId` explicitly set to 0, it becomes 0 and is
      // marked present.
      if (other.HasSeekUserId) {
        SeekUserId = other.SeekUserId;
      }
      if (other.HasZoneId) {
        ZoneId = other.ZoneId;
      }
      if (other.HasPlanName) {
        PlanName = other.PlanName;
      }
      if (other.HasPlanExplain) {
        PlanExplain = other.PlanExplain;
      }
      // `Power` is merged field by field rather than replaced. An empty instance is created first
      // so the merge has a target, which leaves `Power` present even if `other.Power` is empty.
      if (other.power_ != null) {
        if (power_ == null) {
          Power = new global::Romsg.GenreRougeRecommendIncrement.Types.powerFieldIncrement();
        }
        Power.MergeFrom(other.Power);
      }
      if (other.HasResponserUserId) {
        ResponserUserId = other.ResponserUserId;
      }
      if (other.HasResponseId) {
        ResponseId = other.ResponseId;
      }
      // Appends `other`'s unknown fields to this message's unknown fields.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // The stream calls back into `InternalMergeFrom` below.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // `ReadTag` returns 0 at the end of the input or of the current message's length limit,
      // which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      // The switch matches the whole tag, so a known field number arriving with an unexpected wire
      // type falls to `default` and is kept as an unknown field.
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 80: {
            // A repeated scalar tag simply overwrites the value, so the last occurrence in the
            // input wins.
            SeekUserId = input.ReadInt64();
            break;
          }
          case 160: {
            ZoneId = input.ReadInt32();
            break;
          }
          case 242: {
            PlanName = input.ReadString();
            break;
          }
          case 322: {
            PlanExplain = input.ReadString();
            break;
          }
          case 402: {
            // An existing `Power` is reused, so a second field-50 entry merges into the first
            // instead of replacing it.
            if (power_ == null) {
              Power = new global::Romsg.GenreRougeRecommendIncrement.Types.powerFieldIncrement();
            }
            input.ReadMessage(Power);
            break;
          }
          case 480: {
            ResponserUserId = input.ReadInt64();
            break;
          }
          case 560: {
            ResponseId = input.ReadInt64();
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the GenreRougeRecommendIncrement message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static partial class Types {
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class powerFieldIncrement : pb::IMessage<powerFieldIncrement>
          , pb::IBufferMessage
      {
        /// <summary>
        /// Shared parser for the nested message; it works the same way as the outer one.
        /// </summary>
        private static readonly pb::MessageParser<powerFieldIncrement> _parser = new pb::MessageParser<powerFieldIncrement>(() => new powerFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<powerFieldIncrement> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // Index 0 is this type's position among the outer message's nested types, and it has to
          // match that order.
          get { return global::Romsg.GenreRougeRecommendIncrement.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public powerFieldIncrement() {
          OnConstruction();
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public powerFieldIncrement(powerFieldIncrement other) : this() {
          // Only the active member of the oneof is cloned, through its own `Clone`; a source with
          // case `None` copies nothing but its unknown fields.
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

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public powerFieldIncrement Clone() {
          return new powerFieldIncrement(this);
        }

        /// <summary>Field number for the "All" field.</summary>
        public const int AllFieldNumber = 1;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.PowerUnit All {
          // Returns null unless the active case is `All`, so reading `All` while `Inc` is set
          // gives null instead of throwing a cast error.
          get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.PowerUnit) value_ : null; }
          set {
            // Assigning replaces whatever the oneof held: setting `All` drops an earlier `Inc`,
            // and assigning null sets the case to `None`.
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        /// <summary>Field number for the "Inc" field.</summary>
        public const int IncFieldNumber = 2;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.PowerUnitIncrement Inc {
          get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.PowerUnitIncrement) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        /// <summary>
        /// Holds the active member's object; `valueCase_` says which type to cast it to.
        /// </summary>
        private object value_;
        /// <summary>Enum of possible cases for the "Value" oneof.</summary>
        public enum ValueOneofCase {
          None = 0,
          All = 1,
          Inc = 2,
        }
        private ValueOneofCase valueCase_ = ValueOneofCase.None;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ValueOneofCase ValueCase {
          get { return valueCase_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearValue() {
          // Resets both the case and the stored object, so neither getter returns the old member
          // afterwards.
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as powerFieldIncrement);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(powerFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // The getter of the inactive member returns null, so these two checks compare only the
          // active members. The case check then decides between two messages whose active members
          // both read null, such as two empty ones.
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
          if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
          // The case number is mixed in, so the hash also reflects which member is active.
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
          // Tag 10 is field 1 length-delimited (1 << 3 | 2), and 18 is field 2. At most one branch
          // runs, because `valueCase_` holds a single case.
          if (valueCase_ == ValueOneofCase.All) {
            output.WriteRawTag(10);
            output.WriteMessage(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            output.WriteRawTag(18);
            output.WriteMessage(Inc);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (valueCase_ == ValueOneofCase.All) {
            // One byte for tag 10 or tag 18, plus the length-prefixed size of the member.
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

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(powerFieldIncrement other) {
          if (other == null) {
            return;
          }
          // If `other` holds `All` while this holds `Inc`, the `All` getter returns null, so a new
          // `PowerUnit` is created and assigning it switches the case, dropping `Inc`. If `other`
          // has case `None`, only the unknown fields merge.
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              if (All == null) {
                All = new global::Romsg.PowerUnit();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.PowerUnitIncrement();
              }
              Inc.MergeFrom(other.Inc);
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
          if ((tag & 7) == 4) {
            // Abort on any end group tag.
            return;
          }
          switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                // Builds a fresh member and copies the current `All` into it only when `All` is
                // active. A repeated field 1 therefore merges into the earlier value, while an
                // earlier `Inc` is discarded.
                global::Romsg.PowerUnit subBuilder = new global::Romsg.PowerUnit();
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                // Assigning through the setter also sets `valueCase_` to `All`.
                All = subBuilder;
                break;
              }
              case 18: {
                // Same approach for field 2: an earlier `Inc` is merged into the new one, and an
                // earlier `All` is replaced.
                global::Romsg.PowerUnitIncrement subBuilder = new global::Romsg.PowerUnitIncrement();
                if (valueCase_ == ValueOneofCase.Inc) {
                  subBuilder.MergeFrom(Inc);
                }
                input.ReadMessage(subBuilder);
                Inc = subBuilder;
                break;
              }
            }
          }
        }
      }
    }
    #endregion
  }
  #endregion

}

#endregion Designer generated code
