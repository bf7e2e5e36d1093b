/*
 * Protobuf message holding one map from int32 slot keys to ItemBaseInfo messages, stored under
 * field number 1. Parsing goes through the static Parser or MergeFrom(CodedInputStream), and both
 * reach InternalMergeFrom, which adds map entries and keeps any unrecognised fields in
 * _unknownFields. Serialising goes from WriteTo into InternalWriteTo, which writes the map and
 * then the kept unknown fields, and CalculateSize must report the same byte count. Equality,
 * hashing, cloning and merging all cover both the map and _unknownFields, so unknown data survives
 * a read, modify and write round trip.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>
  /// 配置目录为 Resources/config/CardRelatedData/CardInfo.json
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class EquipCardInfo : pb::IMessage<EquipCardInfo>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory makes an empty instance; parsing fills that instance through
    /// InternalMergeFrom below.
    /// </summary>
    private static readonly pb::MessageParser<EquipCardInfo> _parser = new pb::MessageParser<EquipCardInfo>(() => new EquipCardInfo());
    /// <summary>
    /// Holds fields read with tags this type does not handle. It stays null until one arrives,
    /// which is why every use checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<EquipCardInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looked up by position 108 in the MGCommonReflection file descriptor, so this index has to
      // match the message's place in that list.
      get { return global::Romsg.MGCommonReflection.Descriptor.MessageTypes[108]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public EquipCardInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public EquipCardInfo(EquipCardInfo other) : this() {
      // The map is cloned rather than shared, so later edits to either copy's map do not reach the
      // other.
      cardSlotInfo_ = other.cardSlotInfo_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public EquipCardInfo Clone() {
      return new EquipCardInfo(this);
    }

    /// <summary>Field number for the "card_slot_info" field.</summary>
    public const int CardSlotInfoFieldNumber = 1;
    /// <summary>
    /// Entry codec: the key uses tag 8 (field 1, varint int32), the value uses tag 18 (field 2,
    /// length-delimited message), and each whole entry is wrapped under tag 10, which is field 1
    /// with wire type 2 (1 &lt;&lt; 3 | 2).
    /// </summary>
    private static readonly pbc::MapField<int, global::Romsg.ItemBaseInfo>.Codec _map_cardSlotInfo_codec
        = new pbc::MapField<int, global::Romsg.ItemBaseInfo>.Codec(pb::FieldCodec.ForInt32(8), pb::FieldCodec.ForMessage(18, global::Romsg.ItemBaseInfo.Parser), 10);
    /// <summary>
    /// Readonly and created with the object, so CardSlotInfo is never null; callers change entries
    /// through the map instead of replacing it.
    /// </summary>
    private readonly pbc::MapField<int, global::Romsg.ItemBaseInfo> cardSlotInfo_ = new pbc::MapField<int, global::Romsg.ItemBaseInfo>();
    /// <summary>
    ///位置 - 卡片信息
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<int, global::Romsg.ItemBaseInfo> CardSlotInfo {
      get { return cardSlotInfo_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as EquipCardInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(EquipCardInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // MapField equality compares entries by key and value, whatever order they were inserted in.
      if (!CardSlotInfo.Equals(other.CardSlotInfo)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // The map hash always goes in, even for an empty map, unlike the scalar fields in other
      // messages that skip default values.
      hash ^= CardSlotInfo.GetHashCode();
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
      // Each entry is written as its own length-delimited record under tag 10; an empty map writes
      // nothing at all.
      cardSlotInfo_.WriteTo(ref output, _map_cardSlotInfo_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      // Must stay in step with InternalWriteTo byte for byte, since an enclosing message uses this
      // size as the length prefix.
      size += cardSlotInfo_.CalculateSize(_map_cardSlotInfo_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(EquipCardInfo other) {
      if (other == null) {
        return;
      }
      // Entries from other are added to this map; a key present in both ends up with other's
      // value.
      cardSlotInfo_.MergeFrom(other.cardSlotInfo_);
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
        // Wire type 4 marks an end group; returning here hands control back to the parser that
        // opened the group.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Any tag not listed, including field 1 sent with a different wire type, is kept raw
            // so it is written out again later.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // One entry is read per tag-10 record; if the same key appears twice, the later record
            // replaces the earlier one.
            cardSlotInfo_.AddEntriesFrom(ref input, _map_cardSlotInfo_codec);
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
