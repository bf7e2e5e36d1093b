/*
 * Holds one incremental update for an area as a protocol-buffer message: an int64 area id, three
 * maps keyed by long, and nine optional sub-message fields, numbered in steps of ten from 10 to
 * 130. Data comes in through the parser or MergeFrom, which decode tags into the backing fields.
 * It goes out through WriteTo, and CalculateSize must measure that byte layout exactly. Presence
 * is tracked by the _hasBits0 bitmask for the id and by null for each sub-message, and that one
 * notion of presence drives hashing, serialization and merging alike.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

#region Messages
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed partial class DBGmtAreaDataIncrement : pb::IMessage<DBGmtAreaDataIncrement>, pb::IBufferMessage
{
    /// <summary>
    /// Tags the parser does not recognize are kept here and written back after the known fields, so
    /// unfamiliar data survives a read-then-write round trip; it stays null until the first such
    /// tag arrives.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence bits for scalar fields; only bit 1 is used, and it marks AreaId as set. Clearing
    /// the bit is enough to make the field read as absent, because the getter never looks at
    /// areaId_ without it.
    /// </summary>
    private int _hasBits0;

    /// <summary>
    /// Each tag handled in InternalWriteTo and InternalMergeFrom is a field number shifted left
    /// three bits, with the wire type in the low bits. For this varint field that gives 10 &lt;&lt;
    /// 3 | 0 = 80. Changing a number here without changing those tags would break decoding.
    /// </summary>
    public const int AreaIdFieldNumber = 10;

    /// <summary>
    /// Raw storage for AreaId; its value counts only while bit 1 of _hasBits0 is set.
    /// </summary>
    private long areaId_;

    public const int KGmtMailInfosFieldNumber = 20;
    /// <summary>
    /// The maps are readonly and created up front, so callers never see null; an empty map is
    /// simply not written. Field 20 is length-delimited, so its tag is 20 &lt;&lt; 3 | 2 = 162.
    /// </summary>
    private readonly pbc::MapField<long, global::Romsg.DBGmtAreaDataIncrement.Types.kGmtMailInfosFieldIncrement> kGmtMailInfos_ = new pbc::MapField<long, global::Romsg.DBGmtAreaDataIncrement.Types.kGmtMailInfosFieldIncrement>();

    /// <summary>
    /// Field 30 is length-delimited, giving tag 30 &lt;&lt; 3 | 2 = 242.
    /// </summary>
    public const int KGmtBroadcastInfosFieldNumber = 30;
    private readonly pbc::MapField<long, global::Romsg.DBGmtAreaDataIncrement.Types.kGmtBroadcastInfosFieldIncrement> kGmtBroadcastInfos_ = new pbc::MapField<long, global::Romsg.DBGmtAreaDataIncrement.Types.kGmtBroadcastInfosFieldIncrement>();

    /// <summary>
    /// Field 40 gives tag 40 &lt;&lt; 3 | 2 = 322.
    /// </summary>
    public const int KGmtSystemCloseInfosFieldNumber = 40;
    private readonly pbc::MapField<long, global::Romsg.DBGmtAreaDataIncrement.Types.kGmtSystemCloseInfosFieldIncrement> kGmtSystemCloseInfos_ = new pbc::MapField<long, global::Romsg.DBGmtAreaDataIncrement.Types.kGmtSystemCloseInfosFieldIncrement>();

    public const int KGmtPlayerForbidChatInfoFieldNumber = 50;
    /// <summary>
    /// Singular message fields use null to mean absent and have no presence bit. Field 50 with wire
    /// type 2 gives tag 402, which as a varint is the two bytes 146, 3: 402 = 18 + 3 × 128, and the
    /// low byte 18 | 128 = 146.
    /// </summary>
    private global::Romsg.DBGmtAreaDataIncrement.Types.kGmtPlayerForbidChatInfoFieldIncrement kGmtPlayerForbidChatInfo_;

    public const int KGmtHotfixVersionInfoFieldNumber = 60;
    /// <summary>
    /// Field 60 gives tag 482 = 98 + 3 × 128, written as the bytes 226, 3.
    /// </summary>
    private global::Romsg.DBGmtAreaDataIncrement.Types.kGmtHotfixVersionInfoFieldIncrement kGmtHotfixVersionInfo_;

    public const int KGmtQuestionnaireDataFieldNumber = 70;
    private global::Romsg.DBGmtAreaDataIncrement.Types.kGmtQuestionnaireDataFieldIncrement kGmtQuestionnaireData_;

    public const int KLeaderBoardLastCloseTimeFieldNumber = 80;
    /// <summary>
    /// Field 80 gives tag 642 = 2 + 5 × 128, written as 130, 5.
    /// </summary>
    private global::Romsg.DBGmtAreaDataIncrement.Types.kLeaderBoardLastCloseTimeFieldIncrement kLeaderBoardLastCloseTime_;

    public const int KGmtPopupImageInfoFieldNumber = 90;
    private global::Romsg.DBGmtAreaDataIncrement.Types.kGmtPopupImageInfoFieldIncrement kGmtPopupImageInfo_;

    public const int ServerFunctionInfosFieldNumber = 100;
    /// <summary>
    /// Field 100 gives tag 802 = 34 + 6 × 128, written as 162, 6.
    /// </summary>
    private global::Romsg.DBGmtAreaDataIncrement.Types.serverFunctionInfosFieldIncrement serverFunctionInfos_;

    public const int ItemControlInfoFieldNumber = 110;
    private global::Romsg.DBGmtAreaDataIncrement.Types.itemControlInfoFieldIncrement itemControlInfo_;

    public const int ClosedDungeonEntryIdsFieldNumber = 120;
    private global::Romsg.DBGmtAreaDataIncrement.Types.closedDungeonEntryIdsFieldIncrement closedDungeonEntryIds_;

    public const int LeaderBoardFieldNumber = 130;
    private global::Romsg.DBGmtAreaDataIncrement.Types.leaderBoardFieldIncrement leaderBoard_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public static pb::MessageParser<DBGmtAreaDataIncrement> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public static pbr::MessageDescriptor Descriptor {
      // Looks up the descriptor by position 63 among the message types that
      // MGDBIncrementReflection exposes, so that position must stay in step with the order of
      // messages in that descriptor.
      get { return global::Romsg.MGDBIncrementReflection.Descriptor.MessageTypes[63]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public DBGmtAreaDataIncrement() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public DBGmtAreaDataIncrement(DBGmtAreaDataIncrement other) : this() {
      // The presence bits are copied along with the raw value, so the copy's HasAreaId matches the
      // source even when the id is unset and areaId_ holds an old number.
      _hasBits0 = other._hasBits0;
      areaId_ = other.areaId_;
      // Maps are cloned rather than shared, so adding or removing entries on the copy leaves the
      // source map unchanged.
      kGmtMailInfos_ = other.kGmtMailInfos_.Clone();
      kGmtBroadcastInfos_ = other.kGmtBroadcastInfos_.Clone();
      kGmtSystemCloseInfos_ = other.kGmtSystemCloseInfos_.Clone();
      // A sub-message is cloned only when present; an absent field stays null, so the copy also
      // reports it absent and skips it on write.
      kGmtPlayerForbidChatInfo_ = other.kGmtPlayerForbidChatInfo_ != null ? other.kGmtPlayerForbidChatInfo_.Clone() : null;
      kGmtHotfixVersionInfo_ = other.kGmtHotfixVersionInfo_ != null ? other.kGmtHotfixVersionInfo_.Clone() : null;
      kGmtQuestionnaireData_ = other.kGmtQuestionnaireData_ != null ? other.kGmtQuestionnaireData_.Clone() : null;
      kLeaderBoardLastCloseTime_ = other.kLeaderBoardLastCloseTime_ != null ? other.kLeaderBoardLastCloseTime_.Clone() : null;
      kGmtPopupImageInfo_ = other.kGmtPopupImageInfo_ != null ? other.kGmtPopupImageInfo_.Clone() : null;
      serverFunctionInfos_ = other.serverFunctionInfos_ != null ? other.serverFunctionInfos_.Clone() : null;
      itemControlInfo_ = other.itemControlInfo_ != null ? other.itemControlInfo_.Clone() : null;
      closedDungeonEntryIds_ = other.closedDungeonEntryIds_ != null ? other.closedDungeonEntryIds_.Clone() : null;
      leaderBoard_ = other.leaderBoard_ != null ? other.leaderBoard_.Clone() : null;
      // Unknown fields are copied as well, so the copy re-serializes the same unrecognized data as
      // the source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public DBGmtAreaDataIncrement Clone() {
      // Delegates to the copy constructor, which clones each map and each present sub-message
      // instead of sharing references.
      return new DBGmtAreaDataIncrement(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public long AreaId {
      // When the bit is clear the getter returns AreaIdDefaultValue and ignores areaId_. A cleared
      // field therefore reads as the default, even though areaId_ still holds the old number.
      get { if ((_hasBits0 & 1) != 0) { return areaId_; } else { return AreaIdDefaultValue; } }
      set {
        // Setting any value, including the default, marks the field present, so it is then written
        // and counted by CalculateSize.
        _hasBits0 |= 1;
        areaId_ = value;
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public bool HasAreaId {
      get { return (_hasBits0 & 1) != 0; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public void ClearAreaId() {
      // Only the bit is cleared. areaId_ keeps its value, but AreaId no longer returns it and it
      // is not written.
      _hasBits0 &= ~1;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public pbc::MapField<long, global::Romsg.DBGmtAreaDataIncrement.Types.kGmtMailInfosFieldIncrement> KGmtMailInfos {
      // There is no setter: callers change the map's contents in place, and the same map instance
      // lasts as long as the message.
      get { return kGmtMailInfos_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public pbc::MapField<long, global::Romsg.DBGmtAreaDataIncrement.Types.kGmtBroadcastInfosFieldIncrement> KGmtBroadcastInfos {
      get { return kGmtBroadcastInfos_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public pbc::MapField<long, global::Romsg.DBGmtAreaDataIncrement.Types.kGmtSystemCloseInfosFieldIncrement> KGmtSystemCloseInfos {
      get { return kGmtSystemCloseInfos_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public global::Romsg.DBGmtAreaDataIncrement.Types.kGmtPlayerForbidChatInfoFieldIncrement KGmtPlayerForbidChatInfo {
      get { return kGmtPlayerForbidChatInfo_; }
      set {
        // Assigning null makes the field absent, so WriteTo and CalculateSize skip it and
        // GetHashCode leaves it out; the same holds for every sub-message setter below.
        kGmtPlayerForbidChatInfo_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public global::Romsg.DBGmtAreaDataIncrement.Types.kGmtHotfixVersionInfoFieldIncrement KGmtHotfixVersionInfo {
      get { return kGmtHotfixVersionInfo_; }
      set {
        kGmtHotfixVersionInfo_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public global::Romsg.DBGmtAreaDataIncrement.Types.kGmtQuestionnaireDataFieldIncrement KGmtQuestionnaireData {
      get { return kGmtQuestionnaireData_; }
      set {
        kGmtQuestionnaireData_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public global::Romsg.DBGmtAreaDataIncrement.Types.kLeaderBoardLastCloseTimeFieldIncrement KLeaderBoardLastCloseTime {
      get { return kLeaderBoardLastCloseTime_; }
      set {
        kLeaderBoardLastCloseTime_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public global::Romsg.DBGmtAreaDataIncrement.Types.kGmtPopupImageInfoFieldIncrement KGmtPopupImageInfo {
      get { return kGmtPopupImageInfo_; }
      set {
        kGmtPopupImageInfo_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public global::Romsg.DBGmtAreaDataIncrement.Types.serverFunctionInfosFieldIncrement ServerFunctionInfos {
      get { return serverFunctionInfos_; }
      set {
        serverFunctionInfos_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public global::Romsg.DBGmtAreaDataIncrement.Types.itemControlInfoFieldIncrement ItemControlInfo {
      get { return itemControlInfo_; }
      set {
        itemControlInfo_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public global::Romsg.DBGmtAreaDataIncrement.Types.closedDungeonEntryIdsFieldIncrement ClosedDungeonEntryIds {
      get { return closedDungeonEntryIds_; }
      set {
        closedDungeonEntryIds_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public global::Romsg.DBGmtAreaDataIncrement.Types.leaderBoardFieldIncrement LeaderBoard {
      get { return leaderBoard_; }
      set {
        leaderBoard_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public override bool Equals(object other) {
      // Any object that is not this message type, including null, becomes null through the as cast
      // and so compares unequal.
      return Equals(other as DBGmtAreaDataIncrement);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public bool Equals(DBGmtAreaDataIncrement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // AreaId is compared through its getter, so an unset id and one set to AreaIdDefaultValue
      // compare equal here.
      if (AreaId != other.AreaId) return false;
      // Maps compare by content, key by key, not by reference.
      if (!KGmtMailInfos.Equals(other.KGmtMailInfos)) return false;
      if (!KGmtBroadcastInfos.Equals(other.KGmtBroadcastInfos)) return false;
      if (!KGmtSystemCloseInfos.Equals(other.KGmtSystemCloseInfos)) return false;
      // object.Equals treats two nulls as equal and otherwise calls the sub-message's own Equals.
      // Two absent fields therefore match, while an absent field and a present empty one do not.
      if (!object.Equals(KGmtPlayerForbidChatInfo, other.KGmtPlayerForbidChatInfo)) return false;
      if (!object.Equals(KGmtHotfixVersionInfo, other.KGmtHotfixVersionInfo)) return false;
      if (!object.Equals(KGmtQuestionnaireData, other.KGmtQuestionnaireData)) return false;
      if (!object.Equals(KLeaderBoardLastCloseTime, other.KLeaderBoardLastCloseTime)) return false;
      if (!object.Equals(KGmtPopupImageInfo, other.KGmtPopupImageInfo)) return false;
      if (!object.Equals(ServerFunctionInfos, other.ServerFunctionInfos)) return false;
      if (!object.Equals(ItemControlInfo, other.ItemControlInfo)) return false;
      if (!object.Equals(ClosedDungeonEntryIds, other.ClosedDungeonEntryIds)) return false;
      if (!object.Equals(LeaderBoard, other.LeaderBoard)) return false;
      // Unknown fields take part in equality, so two messages with the same known fields but
      // different unrecognized data are unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public override int GetHashCode() {
      // Starts from 1 and XORs in the hash of each present field; absent sub-messages and a null
      // unknown set add nothing. Because XOR is used, the order of these steps does not affect the
      // result.
      int hash = 1;
      if (HasAreaId) hash ^= AreaId.GetHashCode();
      hash ^= KGmtMailInfos.GetHashCode();
      hash ^= KGmtBroadcastInfos.GetHashCode();
      hash ^= KGmtSystemCloseInfos.GetHashCode();
      if (kGmtPlayerForbidChatInfo_ != null) hash ^= KGmtPlayerForbidChatInfo.GetHashCode();
      if (kGmtHotfixVersionInfo_ != null) hash ^= KGmtHotfixVersionInfo.GetHashCode();
      if (kGmtQuestionnaireData_ != null) hash ^= KGmtQuestionnaireData.GetHashCode();
      if (kLeaderBoardLastCloseTime_ != null) hash ^= KLeaderBoardLastCloseTime.GetHashCode();
      if (kGmtPopupImageInfo_ != null) hash ^= KGmtPopupImageInfo.GetHashCode();
      if (serverFunctionInfos_ != null) hash ^= ServerFunctionInfos.GetHashCode();
      if (itemControlInfo_ != null) hash ^= ItemControlInfo.GetHashCode();
      if (closedDungeonEntryIds_ != null) hash ^= ClosedDungeonEntryIds.GetHashCode();
      if (leaderBoard_ != null) hash ^= LeaderBoard.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public override string ToString() {
      // Renders the message as JSON for diagnostics, and the DebuggerDisplay attribute on the
      // class shows this string.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public void WriteTo(pb::CodedOutputStream output) {
      // Routes through the buffer-based writer, which ends in InternalWriteTo.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in ascending field-number order. The id is written only when its bit is
      // set, as tag 80 followed by a varint.
      if (HasAreaId) {
        output.WriteRawTag(80);
        output.WriteInt64(AreaId);
      }
      // Each map entry is written as its own length-delimited record under the map's tag and
      // encoded by the matching codec; an empty map writes nothing.
      kGmtMailInfos_.WriteTo(ref output, _map_kGmtMailInfos_codec);
      kGmtBroadcastInfos_.WriteTo(ref output, _map_kGmtBroadcastInfos_codec);
      kGmtSystemCloseInfos_.WriteTo(ref output, _map_kGmtSystemCloseInfos_codec);
      if (kGmtPlayerForbidChatInfo_ != null) {
        // The two-byte tag for field 50 is 146, 3. The cases below follow the same scheme; for
        // example, field 130 gives 1042 = 18 + 8 × 128, written as 146, 8.
        output.WriteRawTag(146, 3);
        // WriteMessage writes a length prefix followed by the body.
        output.WriteMessage(KGmtPlayerForbidChatInfo);
      }
      if (kGmtHotfixVersionInfo_ != null) {
        output.WriteRawTag(226, 3);
        output.WriteMessage(KGmtHotfixVersionInfo);
      }
      if (kGmtQuestionnaireData_ != null) {
        output.WriteRawTag(178, 4);
        output.WriteMessage(KGmtQuestionnaireData);
      }
      if (kLeaderBoardLastCloseTime_ != null) {
        output.WriteRawTag(130, 5);
        output.WriteMessage(KLeaderBoardLastCloseTime);
      }
      if (kGmtPopupImageInfo_ != null) {
        output.WriteRawTag(210, 5);
        output.WriteMessage(KGmtPopupImageInfo);
      }
      if (serverFunctionInfos_ != null) {
        output.WriteRawTag(162, 6);
        output.WriteMessage(ServerFunctionInfos);
      }
      if (itemControlInfo_ != null) {
        output.WriteRawTag(242, 6);
        output.WriteMessage(ItemControlInfo);
      }
      if (closedDungeonEntryIds_ != null) {
        output.WriteRawTag(194, 7);
        output.WriteMessage(ClosedDungeonEntryIds);
      }
      if (leaderBoard_ != null) {
        output.WriteRawTag(146, 8);
        output.WriteMessage(LeaderBoard);
      }
      if (_unknownFields != null) {
        // Unknown fields always go last, after all known fields.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public int CalculateSize() {
      // The total must match exactly what InternalWriteTo writes, because the library uses it for
      // buffer sizes and length prefixes. Any change to one method needs the same change in the
      // other.
      int size = 0;
      if (HasAreaId) {
        // One byte for tag 80 plus the varint size of the id; a negative int64 takes ten bytes as
        // a varint.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(AreaId);
      }
      size += kGmtMailInfos_.CalculateSize(_map_kGmtMailInfos_codec);
      size += kGmtBroadcastInfos_.CalculateSize(_map_kGmtBroadcastInfos_codec);
      size += kGmtSystemCloseInfos_.CalculateSize(_map_kGmtSystemCloseInfos_codec);
      if (kGmtPlayerForbidChatInfo_ != null) {
        // Two bytes for the tag, plus ComputeMessageSize, which covers both the length prefix and
        // the body.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(KGmtPlayerForbidChatInfo);
      }
      if (kGmtHotfixVersionInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(KGmtHotfixVersionInfo);
      }
      if (kGmtQuestionnaireData_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(KGmtQuestionnaireData);
      }
      if (kLeaderBoardLastCloseTime_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(KLeaderBoardLastCloseTime);
      }
      if (kGmtPopupImageInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(KGmtPopupImageInfo);
      }
      if (serverFunctionInfos_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ServerFunctionInfos);
      }
      if (itemControlInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ItemControlInfo);
      }
      if (closedDungeonEntryIds_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ClosedDungeonEntryIds);
      }
      if (leaderBoard_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(LeaderBoard);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public void MergeFrom(DBGmtAreaDataIncrement other) {
      // A null source is ignored rather than causing an exception.
      if (other == null) {
        return;
      }
      // The id is copied only when the source has it set, so an unset id there never overwrites a
      // value here.
      if (other.HasAreaId) {
        AreaId = other.AreaId;
      }
      // Source entries are stored under their keys and replace any entry here with the same key;
      // keys present only here are kept.
      kGmtMailInfos_.MergeFrom(other.kGmtMailInfos_);
      kGmtBroadcastInfos_.MergeFrom(other.kGmtBroadcastInfos_);
      kGmtSystemCloseInfos_.MergeFrom(other.kGmtSystemCloseInfos_);
      // A sub-message merges field by field into the existing instance rather than replacing it,
      // and an empty instance is created first when this side has none. An absent source field
      // leaves this side's value alone.
      if (other.kGmtPlayerForbidChatInfo_ != null) {
        if (kGmtPlayerForbidChatInfo_ == null) {
          KGmtPlayerForbidChatInfo = new global::Romsg.DBGmtAreaDataIncrement.Types.kGmtPlayerForbidChatInfoFieldIncrement();
        }
        KGmtPlayerForbidChatInfo.MergeFrom(other.KGmtPlayerForbidChatInfo);
      }
      if (other.kGmtHotfixVersionInfo_ != null) {
        if (kGmtHotfixVersionInfo_ == null) {
          KGmtHotfixVersionInfo = new global::Romsg.DBGmtAreaDataIncrement.Types.kGmtHotfixVersionInfoFieldIncrement();
        }
        KGmtHotfixVersionInfo.MergeFrom(other.KGmtHotfixVersionInfo);
      }
      if (other.kGmtQuestionnaireData_ != null) {
        if (kGmtQuestionnaireData_ == null) {
          KGmtQuestionnaireData = new global::Romsg.DBGmtAreaDataIncrement.Types.kGmtQuestionnaireDataFieldIncrement();
        }
        KGmtQuestionnaireData.MergeFrom(other.KGmtQuestionnaireData);
      }
      if (other.kLeaderBoardLastCloseTime_ != null) {
        if (kLeaderBoardLastCloseTime_ == null) {
          KLeaderBoardLastCloseTime = new global::Romsg.DBGmtAreaDataIncrement.Types.kLeaderBoardLastCloseTimeFieldIncrement();
        }
        KLeaderBoardLastCloseTime.MergeFrom(other.KLeaderBoardLastCloseTime);
      }
      if (other.kGmtPopupImageInfo_ != null) {
        if (kGmtPopupImageInfo_ == null) {
          KGmtPopupImageInfo = new global::Romsg.DBGmtAreaDataIncrement.Types.kGmtPopupImageInfoFieldIncrement();
        }
        KGmtPopupImageInfo.MergeFrom(other.KGmtPopupImageInfo);
      }
      if (other.serverFunctionInfos_ != null) {
        if (serverFunctionInfos_ == null) {
          ServerFunctionInfos = new global::Romsg.DBGmtAreaDataIncrement.Types.serverFunctionInfosFieldIncrement();
        }
        ServerFunctionInfos.MergeFrom(other.ServerFunctionInfos);
      }
      if (other.itemControlInfo_ != null) {
        if (itemControlInfo_ == null) {
          ItemControlInfo = new global::Romsg.DBGmtAreaDataIncrement.Types.itemControlInfoFieldIncrement();
        }
        ItemControlInfo.MergeFrom(other.ItemControlInfo);
      }
      if (other.closedDungeonEntryIds_ != null) {
        if (closedDungeonEntryIds_ == null) {
          ClosedDungeonEntryIds = new global::Romsg.DBGmtAreaDataIncrement.Types.closedDungeonEntryIdsFieldIncrement();
        }
        ClosedDungeonEntryIds.MergeFrom(other.ClosedDungeonEntryIds);
      }
      if (other.leaderBoard_ != null) {
        if (leaderBoard_ == null) {
          LeaderBoard = new global::Romsg.DBGmtAreaDataIncrement.Types.leaderBoardFieldIncrement();
        }
        LeaderBoard.MergeFrom(other.LeaderBoard);
      }
      // Unknown fields from both sides are combined, and the helper accepts either side being
      // null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public void MergeFrom(pb::CodedInputStream input) {
      // Merges into the existing state without clearing it first, so parsing into a non-empty
      // message layers the new data over the old.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag not listed here goes to _unknownFields instead of being dropped or rejected.
            // That includes a known field number that arrives with an unexpected wire type,
            // because the tag value then differs.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Setting through the property also sets the presence bit; if the id appears twice, the
          // later value wins.
          case 80: {
            AreaId = input.ReadInt64();
            break;
          }
          case 162: {
            // Each occurrence of tag 162 carries one map entry. AddEntriesFrom decodes it with the
            // codec and stores it under its key, so a repeated key keeps the later value.
            kGmtMailInfos_.AddEntriesFrom(ref input, _map_kGmtMailInfos_codec);
            break;
          }
          case 242: {
            kGmtBroadcastInfos_.AddEntriesFrom(ref input, _map_kGmtBroadcastInfos_codec);
            break;
          }
          case 322: {
            kGmtSystemCloseInfos_.AddEntriesFrom(ref input, _map_kGmtSystemCloseInfos_codec);
            break;
          }
          case 402: {
            // If field 50 appears more than once, later occurrences merge into the same instance
            // instead of replacing it, which matches MergeFrom.
            if (kGmtPlayerForbidChatInfo_ == null) {
              KGmtPlayerForbidChatInfo = new global::Romsg.DBGmtAreaDataIncrement.Types.kGmtPlayerForbidChatInfoFieldIncrement();
            }
            input.ReadMessage(KGmtPlayerForbidChatInfo);
            break;
          }
          case 482: {
            if (kGmtHotfixVersionInfo_ == null) {
              KGmtHotfixVersionInfo = new global::Romsg.DBGmtAreaDataIncrement.Types.kGmtHotfixVersionInfoFieldIncrement();
            }
            input.ReadMessage(KGmtHotfixVersionInfo);
            break;
          }
          case 562: {
            if (kGmtQuestionnaireData_ == null) {
              KGmtQuestionnaireData = new global::Romsg.DBGmtAreaDataIncrement.Types.kGmtQuestionnaireDataFieldIncrement();
            }
            input.ReadMessage(KGmtQuestionnaireData);
            break;
          }
          case 642: {
            if (kLeaderBoardLastCloseTime_ == null) {
              KLeaderBoardLastCloseTime = new global::Romsg.DBGmtAreaDataIncrement.Types.kLeaderBoardLastCloseTimeFieldIncrement();
            }
            input.ReadMessage(KLeaderBoardLastCloseTime);
            break;
          }
          case 722: {
            if (kGmtPopupImageInfo_ == null) {
              KGmtPopupImageInfo = new global::Romsg.DBGmtAreaDataIncrement.Types.kGmtPopupImageInfoFieldIncrement();
            }
            input.ReadMessage(KGmtPopupImageInfo);
            break;
          }
          case 802: {
            if (serverFunctionInfos_ == null) {
              ServerFunctionInfos = new global::Romsg.DBGmtAreaDataIncrement.Types.serverFunctionInfosFieldIncrement();
            }
            input.ReadMessage(ServerFunctionInfos);
            break;
          }
          case 882: {
            if (itemControlInfo_ == null) {
              ItemControlInfo = new global::Romsg.DBGmtAreaDataIncrement.Types.itemControlInfoFieldIncrement();
            }
            input.ReadMessage(ItemControlInfo);
            break;
          }
          case 962: {
            if (closedDungeonEntryIds_ == null) {
              ClosedDungeonEntryIds = new global::Romsg.DBGmtAreaDataIncrement.Types.closedDungeonEntryIdsFieldIncrement();
            }
            input.ReadMessage(ClosedDungeonEntryIds);
            break;
          }
          // Tag 1042 is field 130 with wire type 2. As in the other sub-message cases, the
          // instance is created only the first time the field is seen.
          case 1042: {
            if (leaderBoard_ == null) {
              LeaderBoard = new global::Romsg.DBGmtAreaDataIncrement.Types.leaderBoardFieldIncrement();
            }
            input.ReadMessage(LeaderBoard);
            break;
          }
        }
      }
    }

  }
#endregion

}

#endregion Designer generated code
