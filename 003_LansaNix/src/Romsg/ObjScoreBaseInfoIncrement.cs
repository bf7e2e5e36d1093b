/*
 * Defines a protobuf message with a 64-bit id, two 32-bit numbers, a string and an optional nested
 * reward payload, plus that payload type, which holds one of two award messages or neither.
 * Presence of the three numeric fields is kept as bits in one integer, while the string and the
 * nested message count as present when they are not null. Only present fields are hashed, sized
 * and written. Writing goes from WriteTo into InternalWriteTo, and parsing goes from
 * MergeFrom(CodedInputStream) into InternalMergeFrom, which walks the tags and keeps unrecognized
 * ones so they are written back out. Clone copies nested messages through their own Clone, and
 * MergeFrom(other) overwrites only the fields that the other message has set.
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
  /// The debugger shows the JSON diagnostic text that ToString produces, not the type name.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class ObjScoreBaseInfoIncrement : pb::IMessage<ObjScoreBaseInfoIncrement>
      , pb::IBufferMessage {
    /// <summary>
    /// One shared parser, whose factory makes empty instances that parsing then fills through
    /// MergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<ObjScoreBaseInfoIncrement> _parser = new pb::MessageParser<ObjScoreBaseInfoIncrement>(() => new ObjScoreBaseInfoIncrement());
    /// <summary>
    /// Holds tags this class does not recognize. It stays null until the first one is parsed, and
    /// InternalWriteTo writes it after the known fields, so those tags survive a read and write
    /// round trip.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence bits: 1 for Id, 2 for Area, 4 for Job. Name and RewardData track presence by being
    /// non-null, so they need no bit here.
    /// </summary>
    private int _hasBits0;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<ObjScoreBaseInfoIncrement> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Depends on this message being the first message type in the MGCommonIncrementReflection
      // file descriptor; reordering that file would point this at another type.
      get { return global::Romsg.MGCommonIncrementReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ObjScoreBaseInfoIncrement() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ObjScoreBaseInfoIncrement(ObjScoreBaseInfoIncrement other) : this() {
      // Copying the bits along with the values keeps HasId, HasArea and HasJob the same in the
      // copy, so the copy writes the same fields.
      _hasBits0 = other._hasBits0;
      id_ = other.id_;
      area_ = other.area_;
      name_ = other.name_;
      job_ = other.job_;
      // The nested message is cloned rather than shared, so later edits to the copy's RewardData
      // leave the source untouched.
      rewardData_ = other.rewardData_ != null ? other.rewardData_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ObjScoreBaseInfoIncrement Clone() {
      return new ObjScoreBaseInfoIncrement(this);
    }

    /// <summary>Field number for the "Id" field.</summary>
    public const int IdFieldNumber = 10;
    /// <summary>
    /// This is what Id returns while bit 1 is clear, so an unset Id and an Id set to 0 read the
    /// same. HasId tells them apart.
    /// </summary>
    private static readonly long IdDefaultValue = 0L;

    private long id_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long Id {
      // The stored id_ is only trusted while bit 1 is set. After ClearId the old value stays in
      // the field but is hidden behind the default.
      get { if ((_hasBits0 & 1) != 0) { return id_; } else { return IdDefaultValue; } }
      set {
        // Any assignment marks the field present, including 0, so an explicit zero is still
        // serialized.
        _hasBits0 |= 1;
        id_ = value;
      }
    }
    /// <summary>Gets whether the "Id" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasId {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "Id" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearId() {
      // Only the bit is cleared. id_ keeps its old value but is no longer read, written, hashed or
      // merged.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "Area" field.</summary>
    public const int AreaFieldNumber = 20;
    private static readonly int AreaDefaultValue = 0;

    private int area_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int Area {
      // Uses the same pattern as Id, with bit 2. Area returns 0 unless a value was assigned or
      // parsed.
      get { if ((_hasBits0 & 2) != 0) { return area_; } else { return AreaDefaultValue; } }
      set {
        _hasBits0 |= 2;
        area_ = value;
      }
    }
    /// <summary>Gets whether the "Area" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasArea {
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the "Area" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearArea() {
      _hasBits0 &= ~2;
    }

    /// <summary>Field number for the "Name" field.</summary>
    public const int NameFieldNumber = 30;
    /// <summary>
    /// The getter falls back to this empty string while name_ is null, so Name never returns null.
    /// </summary>
    private static readonly string NameDefaultValue = "";

    private string name_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Name {
      get { return name_ ?? NameDefaultValue; }
      set {
        // Null is rejected with an exception rather than stored. ClearName is the only way to make
        // the field absent again.
        name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "Name" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasName {
      // Presence is simply name_ being non-null, so assigning an empty string still counts as set
      // and is written with a zero length.
      get { return name_ != null; }
    }
    /// <summary>Clears the value of the "Name" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearName() {
      // After this, HasName is false, Name returns "", and the field is skipped when hashing,
      // sizing and writing.
      name_ = null;
    }

    /// <summary>Field number for the "Job" field.</summary>
    public const int JobFieldNumber = 40;
    private static readonly int JobDefaultValue = 0;

    private int job_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int Job {
      // Uses the same pattern as Id, with bit 4 for Job.
      get { if ((_hasBits0 & 4) != 0) { return job_; } else { return JobDefaultValue; } }
      set {
        _hasBits0 |= 4;
        job_ = value;
      }
    }
    /// <summary>Gets whether the "Job" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasJob {
      get { return (_hasBits0 & 4) != 0; }
    }
    /// <summary>Clears the value of the "Job" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearJob() {
      _hasBits0 &= ~4;
    }

    /// <summary>Field number for the "RewardData" field.</summary>
    public const int RewardDataFieldNumber = 50;
    /// <summary>
    /// A null value means RewardData is absent. There is no Has or Clear member for it, so
    /// assigning null is how it is cleared.
    /// </summary>
    private global::Romsg.ObjScoreBaseInfoIncrement.Types.rewardDataFieldIncrement rewardData_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.ObjScoreBaseInfoIncrement.Types.rewardDataFieldIncrement RewardData {
      get { return rewardData_; }
      // The setter accepts null and stores the reference as given. The caller's object is shared,
      // not copied.
      set {
        rewardData_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as ObjScoreBaseInfoIncrement);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(ObjScoreBaseInfoIncrement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Equality compares the values the getters return, so an unset numeric field equals a set
      // one holding the default. GetHashCode, by contrast, mixes in only present fields.
      if (Id != other.Id) return false;
      if (Area != other.Area) return false;
      if (Name != other.Name) return false;
      if (Job != other.Job) return false;
      if (!object.Equals(RewardData, other.RewardData)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Starts from 1 and XORs in each present field, so the result does not depend on field
      // order.
      if (HasId) hash ^= Id.GetHashCode();
      if (HasArea) hash ^= Area.GetHashCode();
      if (HasName) hash ^= Name.GetHashCode();
      if (HasJob) hash ^= Job.GetHashCode();
      // RewardData is hashed through its own GetHashCode, which covers its oneof case and payload.
      if (rewardData_ != null) hash ^= RewardData.GetHashCode();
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
      // The library routes this call to InternalWriteTo below through the IBufferMessage
      // interface.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (HasId) {
        // 80 is field 10 shifted left three bits with wire type 0 (varint), and it fits in one
        // byte.
        output.WriteRawTag(80);
        output.WriteInt64(Id);
      }
      if (HasArea) {
        // Field 20 as a varint gives tag 160, which needs two varint bytes: 160 and 1.
        output.WriteRawTag(160, 1);
        output.WriteInt32(Area);
      }
      if (HasName) {
        // Field 30 with wire type 2 (length-delimited) gives tag 242, encoded as 242 and 1.
        output.WriteRawTag(242, 1);
        output.WriteString(Name);
      }
      if (HasJob) {
        // Field 40 as a varint gives tag 320, encoded as 192 and 2. This is why the parser matches
        // case 320.
        output.WriteRawTag(192, 2);
        output.WriteInt32(Job);
      }
      if (rewardData_ != null) {
        // Field 50 with wire type 2 gives tag 402, encoded as 146 and 3, followed by the nested
        // message's length and bytes.
        output.WriteRawTag(146, 3);
        output.WriteMessage(RewardData);
      }
      // Unknown fields come last, after all known fields, in the order they were parsed.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (HasId) {
        // The 1 is the single tag byte for Id, and the other four fields add 2 for their two-byte
        // tags. For example, Id = 5 costs 1 + 1 = 2 bytes, and Area = 300 costs 2 + 2 = 4 bytes.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(Id);
      }
      if (HasArea) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(Area);
      }
      if (HasName) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(Name);
      }
      if (HasJob) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(Job);
      }
      if (rewardData_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(RewardData);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(ObjScoreBaseInfoIncrement other) {
      // Merging from null is a no-op rather than an error.
      if (other == null) {
        return;
      }
      // Only fields present on the other message overwrite this one. Setting them through the
      // properties also sets the presence bits here.
      if (other.HasId) {
        Id = other.Id;
      }
      if (other.HasArea) {
        Area = other.Area;
      }
      if (other.HasName) {
        Name = other.Name;
      }
      if (other.HasJob) {
        Job = other.Job;
      }
      // RewardData is merged rather than replaced. An empty instance is created first if this side
      // has none, and then the other side's payload is folded into it.
      if (other.rewardData_ != null) {
        if (rewardData_ == null) {
          RewardData = new global::Romsg.ObjScoreBaseInfoIncrement.Types.rewardDataFieldIncrement();
        }
        RewardData.MergeFrom(other.RewardData);
      }
      // Unknown fields from both sides are combined, so neither message's unrecognized tags are
      // lost.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // The library routes this call to InternalMergeFrom below, so parsing into a message that
      // already holds data merges into it.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group, which this message does not own. Returning hands
      // control back to the caller that is parsing the enclosing group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          // Any tag not matched below, including a known field number with an unexpected wire
          // type, is stored as unknown rather than rejected.
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Each case matches the full tag value that InternalWriteTo writes. A repeated scalar
          // field simply keeps the last value read.
          case 80: {
            Id = input.ReadInt64();
            break;
          }
          // 160 is the decoded two-byte tag for field 20.
          case 160: {
            Area = input.ReadInt32();
            break;
          }
          case 242: {
            Name = input.ReadString();
            break;
          }
          // 320 is the decoded tag for field 40, written as bytes 192 and 2.
          case 320: {
            Job = input.ReadInt32();
            break;
          }
          // If field 50 appears more than once, each occurrence merges into the same RewardData
          // instead of replacing it.
          case 402: {
            if (rewardData_ == null) {
              RewardData = new global::Romsg.ObjScoreBaseInfoIncrement.Types.rewardDataFieldIncrement();
            }
            input.ReadMessage(RewardData);
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the ObjScoreBaseInfoIncrement message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static class Types {
      /// <summary>
      /// Holds at most one of an AwardCheckData (All) or an AwardCheckDataIncrement (Inc) in a
      /// single slot, with valueCase_ recording which one.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed class rewardDataFieldIncrement : pb::IMessage<rewardDataFieldIncrement>
          , pb::IBufferMessage {
        /// <summary>
        /// The nested type's own parser; it builds empty instances for parsing.
        /// </summary>
        private static readonly pb::MessageParser<rewardDataFieldIncrement> _parser = new pb::MessageParser<rewardDataFieldIncrement>(() => new rewardDataFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<rewardDataFieldIncrement> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // Depends on this type being the first nested type declared inside
          // ObjScoreBaseInfoIncrement.
          get { return global::Romsg.ObjScoreBaseInfoIncrement.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public rewardDataFieldIncrement() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public rewardDataFieldIncrement(rewardDataFieldIncrement other) : this() {
          // Only the active case is cloned. When the case is None, the copy stays empty with case
          // None.
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              All = other.All.Clone();
              break;
            case ValueOneofCase.Inc:
              Inc = other.Inc.Clone();
              break;
          }

          // Unknown fields are cloned for both paths, including when no case is set.
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public rewardDataFieldIncrement Clone() {
          return new rewardDataFieldIncrement(this);
        }

        /// <summary>Field number for the "All" field.</summary>
        public const int AllFieldNumber = 1;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.AwardCheckData All {
          // The getter returns null whenever the other case, or no case, is active, even though
          // value_ may hold an object.
          get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.AwardCheckData) value_ : null; }
          set {
            // Both members share value_, so setting All replaces any Inc. Assigning null clears
            // the oneof to None.
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        /// <summary>Field number for the "Inc" field.</summary>
        public const int IncFieldNumber = 2;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.AwardCheckDataIncrement Inc {
          // Works like All, but for case Inc and tag 18.
          get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.AwardCheckDataIncrement) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        /// <summary>
        /// The single storage slot for whichever member is active. Its type is only known through
        /// valueCase_.
        /// </summary>
        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        public enum ValueOneofCase {
          None = 0,
          All = 1,
          Inc = 2,
        }
        /// <summary>
        /// Defaults to None (0), so a new instance holds neither member.
        /// </summary>
        private ValueOneofCase valueCase_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ValueOneofCase ValueCase {
          get { return valueCase_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearValue() {
          // Resets both the case and the slot, so neither getter returns the old object.
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as rewardDataFieldIncrement);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(rewardDataFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // For an inactive member both getters return null, so these checks pass. The ValueCase
          // check then separates an empty oneof from one holding a member.
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
          if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
          // Mixing in the case number makes an empty oneof hash differently from a present member
          // whose own hash might cancel out.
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
          // The library routes this call to the InternalWriteTo below.
          output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (valueCase_ == ValueOneofCase.All) {
            // 10 is field 1 with wire type 2, so the tag is followed by the length of All and then
            // its bytes.
            output.WriteRawTag(10);
            output.WriteMessage(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            // 18 is field 2 with wire type 2. At most one of these two blocks runs, because only
            // one case can be active.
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
            // The 1 counts the single tag byte. ComputeMessageSize adds the length prefix and the
            // body.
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
        public void MergeFrom(rewardDataFieldIncrement other) {
          if (other == null) {
            return;
          }
          // When the other side holds a different case than this one, the getter here returns
          // null, so a fresh instance is created and assigned. This switches the case and drops
          // the old member.
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              // When both sides hold All, the existing object is merged into instead of being
              // replaced.
              if (All == null) {
                All = new global::Romsg.AwardCheckData();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.AwardCheckDataIncrement();
              }
              Inc.MergeFrom(other.Inc);
              break;
          }

          // Unknown fields are merged even when other has no case set.
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          // Parsing loops until end of input, following the same tag rules as the outer message.
          while ((tag = input.ReadTag()) != 0) {
          if ((tag & 7) == 4) {
            // Abort on any end group tag.
            return;
          }
          switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              // A fresh builder is used so the stored object is only replaced after a successful
              // read. Seeding it from the current All keeps repeated occurrences merging, as
              // protobuf requires for message fields.
              case 10: {
                global::Romsg.AwardCheckData subBuilder = new global::Romsg.AwardCheckData();
                // The current value is only copied when All is already the active case. If Inc was
                // active, it is discarded by the assignment below.
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                // Assigning through the setter switches valueCase_ to All.
                All = subBuilder;
                break;
              }
              // Mirrors the All case for field 2, switching the oneof to Inc once the read
              // finishes.
              case 18: {
                global::Romsg.AwardCheckDataIncrement subBuilder = new global::Romsg.AwardCheckDataIncrement();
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
