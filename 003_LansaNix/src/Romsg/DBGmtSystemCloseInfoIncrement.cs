/*
 * Defines two protocol buffer messages for an incremental change. The outer one holds a map from
 * 64-bit keys to per-key change entries, plus an optional int OperationSource and an optional bool
 * AllCose. The public WriteTo, MergeFrom and CalculateSize methods hand off to the IBufferMessage
 * hooks, which read and write the wire bytes directly. The outer message records whether each
 * scalar is present in one bit mask. Each map value keeps at most one of three alternatives (All,
 * Inc, Del) in a single boxed slot marked by a case enum. Merging, whether from another instance
 * or from a stream, lays set values over existing ones and does not reset first.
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
/// Outer message with one map field (number 10) and two scalar fields (numbers 20 and 30) that
/// track presence explicitly. An explicitly set default is therefore still written out, while an
/// unset field is left off the wire.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public sealed class DBGmtSystemCloseInfoIncrement : pb::IMessage<DBGmtSystemCloseInfoIncrement>
    , pb::IBufferMessage
{
    /// <summary>
    /// The factory makes an empty instance, and the parser then merges input into it, so parsing
    /// always starts from defaults: an empty map, no presence bits and no unknown fields.
    /// </summary>
    private static readonly pb::MessageParser<DBGmtSystemCloseInfoIncrement> _parser = new pb::MessageParser<DBGmtSystemCloseInfoIncrement>(() => new DBGmtSystemCloseInfoIncrement());
    /// <summary>
    /// Holds any tag InternalMergeFrom does not recognise, so WriteTo can send it back out
    /// unchanged. It stays null until such a tag appears, and every method that uses it either
    /// checks for null or passes it to UnknownFieldSet helpers.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Bit 1 means OperationSource is set and bit 2 means AllCose is set. For example, setting both
    /// gives 3, and ClearOperationSource then leaves 2.
    /// </summary>
    private int _hasBits0;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DBGmtSystemCloseInfoIncrement> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The descriptor is looked up by its position in the file's message list, so index 2 has to
      // match the order of declarations in the reflection descriptor.
      get { return global::Romsg.MGDBIncrementReflection.Descriptor.MessageTypes[2]; }
    }

    /// <summary>
    /// The interface view returns the same static descriptor, so reflection through IMessage and
    /// through the type itself agree.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBGmtSystemCloseInfoIncrement() {
    }

    /// <summary>
    /// Presence bits are copied together with the raw values, so the Has* properties on the copy
    /// match the source. The map is cloned rather than shared, so adding or removing keys on the
    /// copy does not change the source's map.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBGmtSystemCloseInfoIncrement(DBGmtSystemCloseInfoIncrement other) : this() {
      _hasBits0 = other._hasBits0;
      subSystemCloseInfos_ = other.subSystemCloseInfos_.Clone();
      operationSource_ = other.operationSource_;
      allCose_ = other.allCose_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Delegates to the copy constructor, so anything added there is picked up here as well.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBGmtSystemCloseInfoIncrement Clone() {
      return new DBGmtSystemCloseInfoIncrement(this);
    }

    /// <summary>Field number for the "subSystemCloseInfos" field.</summary>
    public const int SubSystemCloseInfosFieldNumber = 10;
    /// <summary>
    /// Each map entry is written as its own sub-message under tag 82, which is (10 &lt;&lt; 3) | 2.
    /// Inside an entry, the key is field 1 as a varint (tag 8, default 0) and the value is field 2
    /// as a length-delimited message (tag 18).
    /// </summary>
    private static readonly pbc::MapField<long, global::Romsg.DBGmtSystemCloseInfoIncrement.Types.subSystemCloseInfosFieldIncrement>.Codec _map_subSystemCloseInfos_codec
        = new pbc::MapField<long, global::Romsg.DBGmtSystemCloseInfoIncrement.Types.subSystemCloseInfosFieldIncrement>.Codec(pb::FieldCodec.ForInt64(8, 0L), pb::FieldCodec.ForMessage(18, global::Romsg.DBGmtSystemCloseInfoIncrement.Types.subSystemCloseInfosFieldIncrement.Parser), 82);
    /// <summary>
    /// Readonly and never null, so callers change it in place through SubSystemCloseInfos. It has
    /// no presence bit: an empty map writes nothing and adds nothing to CalculateSize.
    /// </summary>
    private readonly pbc::MapField<long, global::Romsg.DBGmtSystemCloseInfoIncrement.Types.subSystemCloseInfosFieldIncrement> subSystemCloseInfos_ = new pbc::MapField<long, global::Romsg.DBGmtSystemCloseInfoIncrement.Types.subSystemCloseInfosFieldIncrement>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, global::Romsg.DBGmtSystemCloseInfoIncrement.Types.subSystemCloseInfosFieldIncrement> SubSystemCloseInfos {
      get { return subSystemCloseInfos_; }
    }

    /// <summary>Field number for the "operationSource" field.</summary>
    public const int OperationSourceFieldNumber = 20;
    /// <summary>
    /// Returned by the getter whenever bit 1 of _hasBits0 is clear, whatever operationSource_ still
    /// holds.
    /// </summary>
    private readonly static int OperationSourceDefaultValue = 0;

    /// <summary>
    /// Raw storage that only counts while bit 1 is set. ClearOperationSource leaves the old number
    /// here, but the getter hides it until the next set overwrites it.
    /// </summary>
    private int operationSource_;
    /// <summary>
    /// Setting this to any value, including 0, sets bit 1, so the field is serialized. For example,
    /// OperationSource = 0 writes three bytes: a two-byte tag and a one-byte varint.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int OperationSource {
      get { if ((_hasBits0 & 1) != 0) { return operationSource_; } else { return OperationSourceDefaultValue; } }
      set {
        _hasBits0 |= 1;
        operationSource_ = value;
      }
    }
    /// <summary>Gets whether the "operationSource" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasOperationSource {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "operationSource" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearOperationSource() {
      // Only the presence bit is dropped. After this call HasOperationSource is false, and the
      // getter falls back to OperationSourceDefaultValue.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "allCose" field.</summary>
    public const int AllCoseFieldNumber = 30;
    private readonly static bool AllCoseDefaultValue = false;

    /// <summary>
    /// Raw storage for AllCose. It only counts while bit 2 of _hasBits0 is set, and ClearAllCose
    /// leaves the last value here, hidden.
    /// </summary>
    private bool allCose_;
    /// <summary>
    /// Setting false still sets bit 2, so an explicit false is written as a two-byte tag plus one
    /// byte, and HasAllCose reports true.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool AllCose {
      get { if ((_hasBits0 & 2) != 0) { return allCose_; } else { return AllCoseDefaultValue; } }
      set {
        _hasBits0 |= 2;
        allCose_ = value;
      }
    }
    /// <summary>Gets whether the "allCose" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasAllCose {
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the "allCose" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearAllCose() {
      _hasBits0 &= ~2;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as DBGmtSystemCloseInfoIncrement);
    }

    /// <summary>
    /// Scalars are compared through their getters, so an unset field equals one explicitly set to
    /// its default. The map is compared entry by entry, and unknown fields must match too.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DBGmtSystemCloseInfoIncrement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!SubSystemCloseInfos.Equals(other.SubSystemCloseInfos)) return false;
      if (OperationSource != other.OperationSource) return false;
      if (AllCose != other.AllCose) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Combines parts with XOR, starting from 1. Only set scalars are mixed in, and because 0 and
    /// false both hash to 0, an unset field and an explicit default give the same hash, which
    /// agrees with Equals.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      hash ^= SubSystemCloseInfos.GetHashCode();
      if (HasOperationSource) hash ^= OperationSource.GetHashCode();
      if (HasAllCose) hash ^= AllCose.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Writes map entries first, then field 20, then field 30, then unknown fields. Tag 160 is 20
    /// &lt;&lt; 3 with varint wire type; it needs two varint bytes, 160 and 1. Field 30 works the
    /// same way, giving 240 and 1.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      subSystemCloseInfos_.WriteTo(ref output, _map_subSystemCloseInfos_codec);
      if (HasOperationSource) {
        output.WriteRawTag(160, 1);
        output.WriteInt32(OperationSource);
      }
      if (HasAllCose) {
        output.WriteRawTag(240, 1);
        output.WriteBool(AllCose);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must count exactly the bytes InternalWriteTo writes. Each scalar costs a two-byte tag, and a
    /// bool always takes one byte. For example, OperationSource = 300 adds 2 + 2 = 4, and a
    /// negative value adds 2 + 10 = 12 because negative int32 values use ten-byte varints.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      size += subSystemCloseInfos_.CalculateSize(_map_subSystemCloseInfos_codec);
      if (HasOperationSource) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(OperationSource);
      }
      if (HasAllCose) {
        size += 2 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Passing null does nothing. Map entries from other replace entries here that have the same
    /// key, and other keys are kept. Scalars are copied only when set in other, so an unset field
    /// in other never clears a value here.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DBGmtSystemCloseInfoIncrement other) {
      if (other == null) {
        return;
      }
      subSystemCloseInfos_.MergeFrom(other.subSystemCloseInfos_);
      if (other.HasOperationSource) {
        OperationSource = other.OperationSource;
      }
      if (other.HasAllCose) {
        AllCose = other.AllCose;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Goes through ReadRawMessage into InternalMergeFrom. Because this merges into the current
    /// state, a message that is reused keeps any field the input does not mention.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until ReadTag returns 0 at the end of the input. The switch matches the whole
    /// tag, wire type included, so field 20 arriving with a different wire type goes to default and
    /// is kept as an unknown field, not decoded. A scalar that appears twice ends with the last
    /// value, since each read goes through the setter.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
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
          // Each occurrence of tag 82 carries one entry. If a key repeats in the stream, the later
          // entry replaces the earlier one.
          case 82: {
            subSystemCloseInfos_.AddEntriesFrom(ref input, _map_subSystemCloseInfos_codec);
            break;
          }
          case 160: {
            OperationSource = input.ReadInt32();
            break;
          }
          case 240: {
            AllCose = input.ReadBool();
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the DBGmtSystemCloseInfoIncrement message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static class Types {
      /// <summary>
      /// Value type of the SubSystemCloseInfos map. It holds at most one alternative of a oneof
      /// named value: All or Inc as int, or Del as bool.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed class subSystemCloseInfosFieldIncrement : pb::IMessage<subSystemCloseInfosFieldIncrement>
          , pb::IBufferMessage
      {
        private static readonly pb::MessageParser<subSystemCloseInfosFieldIncrement> _parser = new pb::MessageParser<subSystemCloseInfosFieldIncrement>(() => new subSystemCloseInfosFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<subSystemCloseInfosFieldIncrement> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // Taken from the outer message's descriptor as its first nested type, so it depends on
          // where the outer descriptor sits.
          get { return global::Romsg.DBGmtSystemCloseInfoIncrement.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public subSystemCloseInfosFieldIncrement() {
        }

        /// <summary>
        /// Copies only the active alternative, through its setter, which stores the value and sets
        /// the case together. When other has None, the switch matches nothing and the copy stays at
        /// None.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public subSystemCloseInfosFieldIncrement(subSystemCloseInfosFieldIncrement other) : this() {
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

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public subSystemCloseInfosFieldIncrement Clone() {
          return new subSystemCloseInfosFieldIncrement(this);
        }

        /// <summary>Field number for the "all" field.</summary>
        public const int AllFieldNumber = 1;
        /// <summary>
        /// Returns the stored int only while All is the active case; otherwise it returns 0.
        /// Setting it replaces any other alternative. For example, Inc = 5 followed by All = 7
        /// leaves Inc reading 0 and ValueCase as All.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int All {
          get { return HasAll ? (int) value_ : 0; }
          set {
            value_ = value;
            valueCase_ = ValueOneofCase.All;
          }
        }
        /// <summary>Gets whether the "all" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasAll {
          get { return valueCase_ == ValueOneofCase.All; }
        }
        /// <summary>Clears the value of the oneof if it's currently set to "all"</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearAll() {
          // Acts only when All is the active alternative, so calling it while Inc or Del is set
          // changes nothing.
          if (HasAll) {
            ClearValue();
          }
        }

        /// <summary>Field number for the "inc" field.</summary>
        public const int IncFieldNumber = 2;
        /// <summary>
        /// Same pattern as All under case Inc: it reads 0 unless Inc is active, and setting it
        /// takes over the shared slot.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int Inc {
          get { return HasInc ? (int) value_ : 0; }
          set {
            value_ = value;
            valueCase_ = ValueOneofCase.Inc;
          }
        }
        /// <summary>Gets whether the "inc" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasInc {
          get { return valueCase_ == ValueOneofCase.Inc; }
        }
        /// <summary>Clears the value of the oneof if it's currently set to "inc"</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearInc() {
          // Leaves All or Del in place if one of them is the active alternative.
          if (HasInc) {
            ClearValue();
          }
        }

        /// <summary>Field number for the "del" field.</summary>
        public const int DelFieldNumber = 3;
        /// <summary>
        /// Unboxes value_ as bool only under case Del; otherwise it returns false. An explicit Del
        /// = false still makes Del the active case.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Del {
          get { return HasDel ? (bool) value_ : false; }
          set {
            value_ = value;
            valueCase_ = ValueOneofCase.Del;
          }
        }
        /// <summary>Gets whether the "del" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasDel {
          get { return valueCase_ == ValueOneofCase.Del; }
        }
        /// <summary>Clears the value of the oneof if it's currently set to "del"</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearDel() {
          // Leaves All or Inc in place if one of them is the active alternative.
          if (HasDel) {
            ClearValue();
          }
        }

        /// <summary>
        /// Shared slot for whichever alternative is active. It holds a boxed int for All or Inc, a
        /// boxed bool for Del, and null for None. The getters' casts rely on valueCase_ and the
        /// boxed type always changing together, which every setter does.
        /// </summary>
        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        public enum ValueOneofCase {
          /// <summary>
          /// Each case's number equals the field number of its alternative, and None (0) means
          /// nothing is set. GetHashCode mixes these numbers in directly.
          /// </summary>
          None = 0,
          All = 1,
          Inc = 2,
          Del = 3,
        }
        private ValueOneofCase valueCase_ = ValueOneofCase.None;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ValueOneofCase ValueCase {
          get { return valueCase_; }
        }

        /// <summary>
        /// Resets the case and drops the boxed value together, leaving the slot as a fresh instance
        /// has it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearValue() {
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as subSystemCloseInfosFieldIncrement);
        }

        /// <summary>
        /// Inactive alternatives read as 0 or false, so the three value checks cannot tell All = 0
        /// apart from no value at all. For example, All = 0 and None pass those checks, and only
        /// the ValueCase comparison separates them.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(subSystemCloseInfosFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (All != other.All) return false;
          if (Inc != other.Inc) return false;
          if (Del != other.Del) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// XORs in the case number, so entries with the same value but different cases hash
        /// differently. For example, All = 0 gives 1 ^ 0 ^ 1 = 0, while None stays at 1.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (HasAll) hash ^= All.GetHashCode();
          if (HasInc) hash ^= Inc.GetHashCode();
          if (HasDel) hash ^= Del.GetHashCode();
          hash ^= (int) valueCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        /// <summary>
        /// At most one of the Has* checks can be true, so at most one alternative is written. Tags
        /// 8, 16 and 24 are field numbers 1, 2 and 3 shifted left by three, with varint wire type.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (HasAll) {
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

        /// <summary>
        /// Tags here take one byte each. For example, All = 300 adds 1 + 2 = 3, All = -1 adds 1 +
        /// 10 = 11, and Del adds 1 + 1 = 2.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (HasAll) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(All);
          }
          if (HasInc) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Inc);
          }
          if (HasDel) {
            size += 1 + 1;
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        /// <summary>
        /// Passing null does nothing. Other's active alternative replaces this one's even if it is
        /// a different case, and when other has None, this instance keeps its value.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(subSystemCloseInfosFieldIncrement other) {
          if (other == null) {
            return;
          }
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

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        /// <summary>
        /// Every read goes through a setter that switches the case, so the last alternative in the
        /// stream wins. For example, tag 8 followed by tag 24 leaves Del active and All reading 0.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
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
              // All is read as a varint int32, so a negative value sent as a ten-byte varint is
              // truncated back to its 32-bit value.
              case 8: {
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

    }
    #endregion

  }

  #endregion

}

#endregion Designer generated code
