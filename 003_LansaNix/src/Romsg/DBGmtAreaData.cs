/*
 * Defines a protocol-buffers message that holds one area's record: a long area id, two long values
 * with high field numbers, three maps from long keys to submessages, two lists of longs and
 * several optional submessages. Bytes come in through InternalMergeFrom, which switches on each
 * wire tag and sends unrecognised fields into _unknownFields. Bytes go out through InternalWriteTo
 * in ascending field-number order, and CalculateSize must add up exactly what that method emits.
 * The copy constructor, Equals, GetHashCode and MergeFrom all walk the same set of fields, so a
 * new field has to be added to each of them.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>
  /// The debugger shows an instance through ToString, which gives its JSON diagnostic form rather
  /// than its type name.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class DBGmtAreaData : pb::IMessage<DBGmtAreaData>, pb::IBufferMessage {
    /// <summary>
    /// The shared parser builds each parsed message by calling the parameterless constructor and
    /// then reading into that fresh instance.
    /// </summary>
    private static readonly pb::MessageParser<DBGmtAreaData> _parser = new pb::MessageParser<DBGmtAreaData>(() => new DBGmtAreaData());
    /// <summary>
    /// Stays null until a parse or merge meets a field number this class does not declare; those
    /// raw fields are kept so that writing the message again passes them through unchanged.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DBGmtAreaData> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The index 14 selects this message by its position among the message types declared in
      // MGDBReflection's file descriptor. Adding or reordering messages there shifts this index.
      get { return global::Romsg.MGDBReflection.Descriptor.MessageTypes[14]; }
    }

    /// <summary>
    /// Explicit interface implementation so that code holding only an IMessage reaches the same
    /// static descriptor.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBGmtAreaData() {
    }

    /// <summary>
    /// Makes a deep copy: scalars are copied by value, while maps, lists and present submessages
    /// get their own copies, so changing the copy never changes the source.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBGmtAreaData(DBGmtAreaData other) : this() {
      ro3DefineSaveVersion_ = other.ro3DefineSaveVersion_;
      ro3DefineDbTerm_ = other.ro3DefineDbTerm_;
      areaId_ = other.areaId_;
      // Cloning the maps and lists keeps the new instance from sharing the source's collections; a
      // plain reference copy would let edits to one show up in the other.
      kGmtMailInfos_ = other.kGmtMailInfos_.Clone();
      kGmtBroadcastInfos_ = other.kGmtBroadcastInfos_.Clone();
      kGmtSystemCloseInfos_ = other.kGmtSystemCloseInfos_.Clone();
      // A missing submessage stays null in the copy rather than becoming an empty instance, so the
      // copy still reports the field as absent and does not write it.
      kGmtPlayerForbidChatInfo_ = other.kGmtPlayerForbidChatInfo_ != null ? other.kGmtPlayerForbidChatInfo_.Clone() : null;
      kGmtHotfixVersionInfo_ = other.kGmtHotfixVersionInfo_ != null ? other.kGmtHotfixVersionInfo_.Clone() : null;
      kGmtQuestionnaireData_ = other.kGmtQuestionnaireData_ != null ? other.kGmtQuestionnaireData_.Clone() : null;
      kLeaderBoardLastCloseTime_ = other.kLeaderBoardLastCloseTime_ != null ? other.kLeaderBoardLastCloseTime_.Clone() : null;
      kGmtPopupImageInfo_ = other.kGmtPopupImageInfo_ != null ? other.kGmtPopupImageInfo_.Clone() : null;
      serverFunctionInfos_ = other.serverFunctionInfos_.Clone();
      itemControlInfo_ = other.itemControlInfo_ != null ? other.itemControlInfo_.Clone() : null;
      closedDungeonEntryIds_ = other.closedDungeonEntryIds_.Clone();
      leaderBoard_ = other.leaderBoard_ != null ? other.leaderBoard_.Clone() : null;
      // Unknown fields are copied as well, so a clone writes out the same bytes as its source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Delegates to the copy constructor, so a clone is deep in the same way.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBGmtAreaData Clone() {
      return new DBGmtAreaData(this);
    }

    /// <summary>Field number for the "ro3DefineSaveVersion" field.</summary>
    public const int Ro3DefineSaveVersionFieldNumber = 9999;
    /// <summary>
    /// Holds field 9999, a varint; 0 counts as unset and is neither written nor hashed.
    /// </summary>
    private long ro3DefineSaveVersion_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long Ro3DefineSaveVersion {
      get { return ro3DefineSaveVersion_; }
      set {
        ro3DefineSaveVersion_ = value;
      }
    }

    /// <summary>Field number for the "ro3DefineDbTerm" field.</summary>
    public const int Ro3DefineDbTermFieldNumber = 10000;
    /// <summary>
    /// Holds field 10000. Because it is the highest field number, it is the last declared field
    /// that InternalWriteTo writes.
    /// </summary>
    private long ro3DefineDbTerm_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long Ro3DefineDbTerm {
      get { return ro3DefineDbTerm_; }
      set {
        ro3DefineDbTerm_ = value;
      }
    }

    /// <summary>Field number for the "areaId" field.</summary>
    public const int AreaIdFieldNumber = 1;
    /// <summary>
    /// Field 1. A value of 0 is the default and is skipped on output, so a reader cannot tell an
    /// area id of 0 from a missing one.
    /// </summary>
    private long areaId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long AreaId {
      get { return areaId_; }
      set {
        areaId_ = value;
      }
    }

    /// <summary>Field number for the "KGmtMailInfos" field.</summary>
    public const int KGmtMailInfosFieldNumber = 2;
    /// <summary>
    /// Each map entry is written as a nested message with its key under tag 8 (field 1, varint) and
    /// its value under tag 18 (field 2, length-delimited). The outer tag 18 is field 2 with wire
    /// type 2, since (2 &lt;&lt; 3) | 2 = 18.
    /// </summary>
    private static readonly pbc::MapField<long, global::Romsg.DBGmtAreaMailInfo>.Codec _map_kGmtMailInfos_codec
        = new pbc::MapField<long, global::Romsg.DBGmtAreaMailInfo>.Codec(pb::FieldCodec.ForInt64(8, 0L), pb::FieldCodec.ForMessage(18, global::Romsg.DBGmtAreaMailInfo.Parser), 18);
    /// <summary>
    /// Readonly and only reachable through a getter, so callers change its contents but can never
    /// replace or null the map itself.
    /// </summary>
    private readonly pbc::MapField<long, global::Romsg.DBGmtAreaMailInfo> kGmtMailInfos_ = new pbc::MapField<long, global::Romsg.DBGmtAreaMailInfo>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, global::Romsg.DBGmtAreaMailInfo> KGmtMailInfos {
      get { return kGmtMailInfos_; }
    }

    /// <summary>Field number for the "KGmtBroadcastInfos" field.</summary>
    public const int KGmtBroadcastInfosFieldNumber = 3;
    /// <summary>
    /// Uses the same entry layout as the mail map; only the outer tag changes, 26 = (3 &lt;&lt; 3)
    /// | 2.
    /// </summary>
    private static readonly pbc::MapField<long, global::Romsg.DBGmtBroadcastInfo>.Codec _map_kGmtBroadcastInfos_codec
        = new pbc::MapField<long, global::Romsg.DBGmtBroadcastInfo>.Codec(pb::FieldCodec.ForInt64(8, 0L), pb::FieldCodec.ForMessage(18, global::Romsg.DBGmtBroadcastInfo.Parser), 26);
    private readonly pbc::MapField<long, global::Romsg.DBGmtBroadcastInfo> kGmtBroadcastInfos_ = new pbc::MapField<long, global::Romsg.DBGmtBroadcastInfo>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, global::Romsg.DBGmtBroadcastInfo> KGmtBroadcastInfos {
      get { return kGmtBroadcastInfos_; }
    }

    /// <summary>Field number for the "KGmtSystemCloseInfos" field.</summary>
    public const int KGmtSystemCloseInfosFieldNumber = 4;
    /// <summary>
    /// Outer tag 34 = (4 &lt;&lt; 3) | 2 for field 4; the key and value layout match the other two
    /// maps.
    /// </summary>
    private static readonly pbc::MapField<long, global::Romsg.DBGmtSystemCloseInfo>.Codec _map_kGmtSystemCloseInfos_codec
        = new pbc::MapField<long, global::Romsg.DBGmtSystemCloseInfo>.Codec(pb::FieldCodec.ForInt64(8, 0L), pb::FieldCodec.ForMessage(18, global::Romsg.DBGmtSystemCloseInfo.Parser), 34);
    private readonly pbc::MapField<long, global::Romsg.DBGmtSystemCloseInfo> kGmtSystemCloseInfos_ = new pbc::MapField<long, global::Romsg.DBGmtSystemCloseInfo>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, global::Romsg.DBGmtSystemCloseInfo> KGmtSystemCloseInfos {
      get { return kGmtSystemCloseInfos_; }
    }

    /// <summary>Field number for the "KGmtPlayerForbidChatInfo" field.</summary>
    public const int KGmtPlayerForbidChatInfoFieldNumber = 5;
    /// <summary>
    /// Null means absent. The setter stores whatever it is given, including null, and every output
    /// path checks for null before writing.
    /// </summary>
    private global::Romsg.DBGmtPlayerForbidChatInfo kGmtPlayerForbidChatInfo_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBGmtPlayerForbidChatInfo KGmtPlayerForbidChatInfo {
      get { return kGmtPlayerForbidChatInfo_; }
      set {
        kGmtPlayerForbidChatInfo_ = value;
      }
    }

    /// <summary>Field number for the "KGmtHotfixVersionInfo" field.</summary>
    public const int KGmtHotfixVersionInfoFieldNumber = 6;
    private global::Romsg.DBGmtHotfixVersionInfo kGmtHotfixVersionInfo_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBGmtHotfixVersionInfo KGmtHotfixVersionInfo {
      get { return kGmtHotfixVersionInfo_; }
      set {
        kGmtHotfixVersionInfo_ = value;
      }
    }

    /// <summary>Field number for the "KGmtQuestionnaireData" field.</summary>
    public const int KGmtQuestionnaireDataFieldNumber = 7;
    private global::Romsg.DBGmtQuestionnaireData kGmtQuestionnaireData_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBGmtQuestionnaireData KGmtQuestionnaireData {
      get { return kGmtQuestionnaireData_; }
      set {
        kGmtQuestionnaireData_ = value;
      }
    }

    /// <summary>Field number for the "KLeaderBoardLastCloseTime" field.</summary>
    public const int KLeaderBoardLastCloseTimeFieldNumber = 8;
    private global::Romsg.DBLeaderBoardLastCloseTime kLeaderBoardLastCloseTime_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBLeaderBoardLastCloseTime KLeaderBoardLastCloseTime {
      get { return kLeaderBoardLastCloseTime_; }
      set {
        kLeaderBoardLastCloseTime_ = value;
      }
    }

    /// <summary>Field number for the "KGmtPopupImageInfo" field.</summary>
    public const int KGmtPopupImageInfoFieldNumber = 9;
    private global::Romsg.DBGmtPopupImageInfo kGmtPopupImageInfo_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBGmtPopupImageInfo KGmtPopupImageInfo {
      get { return kGmtPopupImageInfo_; }
      set {
        kGmtPopupImageInfo_ = value;
      }
    }

    /// <summary>Field number for the "ServerFunctionInfos" field.</summary>
    public const int ServerFunctionInfosFieldNumber = 10;
    /// <summary>
    /// Tag 82 = (10 &lt;&lt; 3) | 2 writes the list as one packed, length-delimited block of
    /// varints.
    /// </summary>
    private static readonly pb::FieldCodec<long> _repeated_serverFunctionInfos_codec
        = pb::FieldCodec.ForInt64(82);
    /// <summary>
    /// Readonly and exposed only through a getter, like the maps, so this list is never null.
    /// </summary>
    private readonly pbc::RepeatedField<long> serverFunctionInfos_ = new pbc::RepeatedField<long>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<long> ServerFunctionInfos {
      get { return serverFunctionInfos_; }
    }

    /// <summary>Field number for the "ItemControlInfo" field.</summary>
    public const int ItemControlInfoFieldNumber = 11;
    /// <summary>
    /// Field 11 is an optional submessage: null means it is not written, and parsing creates it
    /// lazily.
    /// </summary>
    private global::Romsg.ItemControlServerInfo itemControlInfo_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.ItemControlServerInfo ItemControlInfo {
      get { return itemControlInfo_; }
      set {
        itemControlInfo_ = value;
      }
    }

    /// <summary>Field number for the "ClosedDungeonEntryIds" field.</summary>
    public const int ClosedDungeonEntryIdsFieldNumber = 12;
    /// <summary>
    /// Tag 98 = (12 &lt;&lt; 3) | 2, the packed form for field 12.
    /// </summary>
    private static readonly pb::FieldCodec<long> _repeated_closedDungeonEntryIds_codec
        = pb::FieldCodec.ForInt64(98);
    private readonly pbc::RepeatedField<long> closedDungeonEntryIds_ = new pbc::RepeatedField<long>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<long> ClosedDungeonEntryIds {
      get { return closedDungeonEntryIds_; }
    }

    /// <summary>Field number for the "LeaderBoard" field.</summary>
    public const int LeaderBoardFieldNumber = 13;
    /// <summary>
    /// Field 13 is the last low-numbered field; it is written just before the two fields numbered
    /// 9999 and 10000.
    /// </summary>
    private global::Romsg.DBGmtLeaderBoardInfo leaderBoard_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBGmtLeaderBoardInfo LeaderBoard {
      get { return leaderBoard_; }
      set {
        leaderBoard_ = value;
      }
    }

    /// <summary>
    /// Any object that is not a DBGmtAreaData becomes null through the as-cast, so the typed
    /// overload returns false.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as DBGmtAreaData);
    }

    /// <summary>
    /// Compares by content, field by field, and stops at the first difference; two instances are
    /// equal only if their unknown fields match too.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DBGmtAreaData other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Ro3DefineSaveVersion != other.Ro3DefineSaveVersion) return false;
      if (Ro3DefineDbTerm != other.Ro3DefineDbTerm) return false;
      if (AreaId != other.AreaId) return false;
      // MapField.Equals compares entries by key and value rather than by reference, so two maps
      // built separately with the same contents count as equal.
      if (!KGmtMailInfos.Equals(other.KGmtMailInfos)) return false;
      if (!KGmtBroadcastInfos.Equals(other.KGmtBroadcastInfos)) return false;
      if (!KGmtSystemCloseInfos.Equals(other.KGmtSystemCloseInfos)) return false;
      // object.Equals treats two nulls as equal and a null against a non-null as unequal, and
      // otherwise calls the submessage's own Equals.
      if (!object.Equals(KGmtPlayerForbidChatInfo, other.KGmtPlayerForbidChatInfo)) return false;
      if (!object.Equals(KGmtHotfixVersionInfo, other.KGmtHotfixVersionInfo)) return false;
      if (!object.Equals(KGmtQuestionnaireData, other.KGmtQuestionnaireData)) return false;
      if (!object.Equals(KLeaderBoardLastCloseTime, other.KLeaderBoardLastCloseTime)) return false;
      if (!object.Equals(KGmtPopupImageInfo, other.KGmtPopupImageInfo)) return false;
      // RepeatedField equality checks the elements in order, so lists holding the same values in a
      // different order are unequal.
      if(!serverFunctionInfos_.Equals(other.serverFunctionInfos_)) return false;
      if (!object.Equals(ItemControlInfo, other.ItemControlInfo)) return false;
      if(!closedDungeonEntryIds_.Equals(other.closedDungeonEntryIds_)) return false;
      if (!object.Equals(LeaderBoard, other.LeaderBoard)) return false;
      // The static object.Equals is used here because either side may be null when no unknown
      // fields were read.
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Combines the field hashes with XOR, starting from 1; a field at its default value adds
    /// nothing. Instances equal under Equals therefore hash the same.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Zero scalars are skipped, which matches Equals: a value of 0 and an untouched field are
      // the same state.
      if (Ro3DefineSaveVersion != 0L) hash ^= Ro3DefineSaveVersion.GetHashCode();
      if (Ro3DefineDbTerm != 0L) hash ^= Ro3DefineDbTerm.GetHashCode();
      if (AreaId != 0L) hash ^= AreaId.GetHashCode();
      // Maps and lists are always folded in, because an empty collection has a hash of its own
      // that both equal sides share.
      hash ^= KGmtMailInfos.GetHashCode();
      hash ^= KGmtBroadcastInfos.GetHashCode();
      hash ^= KGmtSystemCloseInfos.GetHashCode();
      // Null submessages are skipped, since calling GetHashCode on them would throw.
      if (kGmtPlayerForbidChatInfo_ != null) hash ^= KGmtPlayerForbidChatInfo.GetHashCode();
      if (kGmtHotfixVersionInfo_ != null) hash ^= KGmtHotfixVersionInfo.GetHashCode();
      if (kGmtQuestionnaireData_ != null) hash ^= KGmtQuestionnaireData.GetHashCode();
      if (kLeaderBoardLastCloseTime_ != null) hash ^= KLeaderBoardLastCloseTime.GetHashCode();
      if (kGmtPopupImageInfo_ != null) hash ^= KGmtPopupImageInfo.GetHashCode();
      hash ^= serverFunctionInfos_.GetHashCode();
      if (itemControlInfo_ != null) hash ^= ItemControlInfo.GetHashCode();
      hash ^= closedDungeonEntryIds_.GetHashCode();
      if (leaderBoard_ != null) hash ^= LeaderBoard.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces JSON through the library's diagnostic formatter, which is meant for logs and
      // debugging output.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands the work to the stream, which calls InternalWriteTo below through the IBufferMessage
      // interface.
      output.WriteRawMessage(this);
    }
    /// <summary>
    /// Writes each present field in ascending field-number order. Scalars at 0, null submessages
    /// and empty collections write nothing, so a default instance writes zero bytes.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Tag 8 = (1 << 3) | 0 for field 1 as a varint.
      if (AreaId != 0L) {
        output.WriteRawTag(8);
        output.WriteInt64(AreaId);
      }
      // Writes one tagged entry message for each pair in the map; an empty map emits no bytes.
      kGmtMailInfos_.WriteTo(ref output, _map_kGmtMailInfos_codec);
      kGmtBroadcastInfos_.WriteTo(ref output, _map_kGmtBroadcastInfos_codec);
      kGmtSystemCloseInfos_.WriteTo(ref output, _map_kGmtSystemCloseInfos_codec);
      if (kGmtPlayerForbidChatInfo_ != null) {
        // Tag 42 = (5 << 3) | 2. WriteMessage puts a length prefix before the submessage body.
        output.WriteRawTag(42);
        output.WriteMessage(KGmtPlayerForbidChatInfo);
      }
      if (kGmtHotfixVersionInfo_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(KGmtHotfixVersionInfo);
      }
      if (kGmtQuestionnaireData_ != null) {
        output.WriteRawTag(58);
        output.WriteMessage(KGmtQuestionnaireData);
      }
      if (kLeaderBoardLastCloseTime_ != null) {
        output.WriteRawTag(66);
        output.WriteMessage(KLeaderBoardLastCloseTime);
      }
      if (kGmtPopupImageInfo_ != null) {
        output.WriteRawTag(74);
        output.WriteMessage(KGmtPopupImageInfo);
      }
      // The codec writes the whole list as one packed block under tag 82, or nothing if the list
      // is empty.
      serverFunctionInfos_.WriteTo(ref output, _repeated_serverFunctionInfos_codec);
      if (itemControlInfo_ != null) {
        output.WriteRawTag(90);
        output.WriteMessage(ItemControlInfo);
      }
      closedDungeonEntryIds_.WriteTo(ref output, _repeated_closedDungeonEntryIds_codec);
      if (leaderBoard_ != null) {
        output.WriteRawTag(106);
        output.WriteMessage(LeaderBoard);
      }
      if (Ro3DefineSaveVersion != 0L) {
        // Field 9999 with wire type 0 gives the tag 79992, and its varint encoding takes three
        // bytes. The low seven bits are 120, giving 248 with the continuation bit set. The next
        // seven bits are 112, giving 240. The last byte is 4.
        output.WriteRawTag(248, 240, 4);
        output.WriteInt64(Ro3DefineSaveVersion);
      }
      if (Ro3DefineDbTerm != 0L) {
        // Tag 80000 for field 10000. The low seven bits are 0, giving 128 with the continuation
        // bit; the next seven are 113, giving 241; the last byte is 4.
        output.WriteRawTag(128, 241, 4);
        output.WriteInt64(Ro3DefineDbTerm);
      }
      // Unknown fields go last. Because they are appended after the known fields, a message read
      // and then written again may not keep the original byte order.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must count exactly the bytes InternalWriteTo emits, because the serializer uses this size
    /// for length prefixes and buffers; each branch mirrors a branch there.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (Ro3DefineSaveVersion != 0L) {
        // The 3 is the length of the three-byte tag written for field 9999. The value itself takes
        // 1 to 10 bytes as a varint; a negative long always takes 10.
        size += 3 + pb::CodedOutputStream.ComputeInt64Size(Ro3DefineSaveVersion);
      }
      if (Ro3DefineDbTerm != 0L) {
        size += 3 + pb::CodedOutputStream.ComputeInt64Size(Ro3DefineDbTerm);
      }
      if (AreaId != 0L) {
        // A 1-byte tag plus the varint. For example, an area id of 300 takes 1 + 2 = 3 bytes.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(AreaId);
      }
      // The map codec counts each entry's outer tag, length prefix, key and value.
      size += kGmtMailInfos_.CalculateSize(_map_kGmtMailInfos_codec);
      size += kGmtBroadcastInfos_.CalculateSize(_map_kGmtBroadcastInfos_codec);
      size += kGmtSystemCloseInfos_.CalculateSize(_map_kGmtSystemCloseInfos_codec);
      if (kGmtPlayerForbidChatInfo_ != null) {
        // ComputeMessageSize already includes the length prefix; the added 1 is the single-byte
        // tag.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(KGmtPlayerForbidChatInfo);
      }
      if (kGmtHotfixVersionInfo_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(KGmtHotfixVersionInfo);
      }
      if (kGmtQuestionnaireData_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(KGmtQuestionnaireData);
      }
      if (kLeaderBoardLastCloseTime_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(KLeaderBoardLastCloseTime);
      }
      if (kGmtPopupImageInfo_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(KGmtPopupImageInfo);
      }
      // Counts the packed form: the tag, the length prefix and every varint, or 0 for an empty
      // list.
      size += serverFunctionInfos_.CalculateSize(_repeated_serverFunctionInfos_codec);
      if (itemControlInfo_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ItemControlInfo);
      }
      size += closedDungeonEntryIds_.CalculateSize(_repeated_closedDungeonEntryIds_codec);
      if (leaderBoard_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(LeaderBoard);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Combines another instance into this one, following the usual protobuf merge rules. Nonzero
    /// scalars overwrite, map entries are added by key, lists are appended and present submessages
    /// are merged recursively.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DBGmtAreaData other) {
      // A null argument is a no-op rather than an error.
      if (other == null) {
        return;
      }
      // Only nonzero values are copied over, so merging can never reset a field back to 0. For
      // example, merging an instance whose area id is 0 keeps this instance's area id.
      if (other.Ro3DefineSaveVersion != 0L) {
        Ro3DefineSaveVersion = other.Ro3DefineSaveVersion;
      }
      if (other.Ro3DefineDbTerm != 0L) {
        Ro3DefineDbTerm = other.Ro3DefineDbTerm;
      }
      if (other.AreaId != 0L) {
        AreaId = other.AreaId;
      }
      // Entries from the other map are added to this one, and where both maps hold the same key,
      // the other side's value replaces this side's.
      kGmtMailInfos_.MergeFrom(other.kGmtMailInfos_);
      kGmtBroadcastInfos_.MergeFrom(other.kGmtBroadcastInfos_);
      kGmtSystemCloseInfos_.MergeFrom(other.kGmtSystemCloseInfos_);
      // A submessage that is null on the other side leaves this side untouched, even if this side
      // has a value.
      if (other.kGmtPlayerForbidChatInfo_ != null) {
        // This side's submessage is created empty first, so merging into it gives the same result
        // as copying the other side's fields. The other instance is never shared by reference.
        if (kGmtPlayerForbidChatInfo_ == null) {
          KGmtPlayerForbidChatInfo = new global::Romsg.DBGmtPlayerForbidChatInfo();
        }
        KGmtPlayerForbidChatInfo.MergeFrom(other.KGmtPlayerForbidChatInfo);
      }
      if (other.kGmtHotfixVersionInfo_ != null) {
        if (kGmtHotfixVersionInfo_ == null) {
          KGmtHotfixVersionInfo = new global::Romsg.DBGmtHotfixVersionInfo();
        }
        KGmtHotfixVersionInfo.MergeFrom(other.KGmtHotfixVersionInfo);
      }
      if (other.kGmtQuestionnaireData_ != null) {
        if (kGmtQuestionnaireData_ == null) {
          KGmtQuestionnaireData = new global::Romsg.DBGmtQuestionnaireData();
        }
        KGmtQuestionnaireData.MergeFrom(other.KGmtQuestionnaireData);
      }
      if (other.kLeaderBoardLastCloseTime_ != null) {
        if (kLeaderBoardLastCloseTime_ == null) {
          KLeaderBoardLastCloseTime = new global::Romsg.DBLeaderBoardLastCloseTime();
        }
        KLeaderBoardLastCloseTime.MergeFrom(other.KLeaderBoardLastCloseTime);
      }
      if (other.kGmtPopupImageInfo_ != null) {
        if (kGmtPopupImageInfo_ == null) {
          KGmtPopupImageInfo = new global::Romsg.DBGmtPopupImageInfo();
        }
        KGmtPopupImageInfo.MergeFrom(other.KGmtPopupImageInfo);
      }
      // Appends without removing duplicates: merging [1, 2] into [2] gives [2, 1, 2].
      serverFunctionInfos_.Add(other.serverFunctionInfos_);
      if (other.itemControlInfo_ != null) {
        if (itemControlInfo_ == null) {
          ItemControlInfo = new global::Romsg.ItemControlServerInfo();
        }
        ItemControlInfo.MergeFrom(other.ItemControlInfo);
      }
      closedDungeonEntryIds_.Add(other.closedDungeonEntryIds_);
      if (other.leaderBoard_ != null) {
        if (leaderBoard_ == null) {
          LeaderBoard = new global::Romsg.DBGmtLeaderBoardInfo();
        }
        LeaderBoard.MergeFrom(other.LeaderBoard);
      }
      // Combines both sets of unknown fields. The result may stay null when neither side has any.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Hands the work to the stream, which calls InternalMergeFrom. Reading merges into the
      // current contents rather than clearing them first.
      input.ReadRawMessage(this);
    }
    /// <summary>
    /// Reads tags until the input runs out (ReadTag returns 0). Each field is applied as it is met,
    /// so a field that appears more than once follows the merge rules: for scalars the last value
    /// wins.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 marks the end of a group, so this message is being read inside a group and
        // must stop at that marker.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          // Any unrecognised tag, including one whose wire type does not match a known field, has
          // its value read and saved in _unknownFields rather than dropped.
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // Tag 8 is field 1 as a varint. A later occurrence of the same field overwrites an
            // earlier one.
            AreaId = input.ReadInt64();
            break;
          }
          case 18: {
            // Each tag 18 carries one map entry. A key that shows up again replaces the earlier
            // value for that key.
            kGmtMailInfos_.AddEntriesFrom(ref input, _map_kGmtMailInfos_codec);
            break;
          }
          case 26: {
            kGmtBroadcastInfos_.AddEntriesFrom(ref input, _map_kGmtBroadcastInfos_codec);
            break;
          }
          case 34: {
            kGmtSystemCloseInfos_.AddEntriesFrom(ref input, _map_kGmtSystemCloseInfos_codec);
            break;
          }
          case 42: {
            // The submessage is created on first sight. If field 5 appears again later,
            // ReadMessage merges into the same instance rather than replacing it.
            if (kGmtPlayerForbidChatInfo_ == null) {
              KGmtPlayerForbidChatInfo = new global::Romsg.DBGmtPlayerForbidChatInfo();
            }
            input.ReadMessage(KGmtPlayerForbidChatInfo);
            break;
          }
          case 50: {
            if (kGmtHotfixVersionInfo_ == null) {
              KGmtHotfixVersionInfo = new global::Romsg.DBGmtHotfixVersionInfo();
            }
            input.ReadMessage(KGmtHotfixVersionInfo);
            break;
          }
          case 58: {
            if (kGmtQuestionnaireData_ == null) {
              KGmtQuestionnaireData = new global::Romsg.DBGmtQuestionnaireData();
            }
            input.ReadMessage(KGmtQuestionnaireData);
            break;
          }
          case 66: {
            if (kLeaderBoardLastCloseTime_ == null) {
              KLeaderBoardLastCloseTime = new global::Romsg.DBLeaderBoardLastCloseTime();
            }
            input.ReadMessage(KLeaderBoardLastCloseTime);
            break;
          }
          case 74: {
            if (kGmtPopupImageInfo_ == null) {
              KGmtPopupImageInfo = new global::Romsg.DBGmtPopupImageInfo();
            }
            input.ReadMessage(KGmtPopupImageInfo);
            break;
          }
          // Both encodings are accepted: 82 is the packed form and 80 = (10 << 3) | 0 is a single
          // unpacked varint, so data from either style of writer parses.
          case 82:
          case 80: {
            serverFunctionInfos_.AddEntriesFrom(ref input, _repeated_serverFunctionInfos_codec);
            break;
          }
          case 90: {
            if (itemControlInfo_ == null) {
              ItemControlInfo = new global::Romsg.ItemControlServerInfo();
            }
            input.ReadMessage(ItemControlInfo);
            break;
          }
          // As with field 10, 98 is the packed form and 96 is a single varint for field 12. Both
          // append to the list.
          case 98:
          case 96: {
            closedDungeonEntryIds_.AddEntriesFrom(ref input, _repeated_closedDungeonEntryIds_codec);
            break;
          }
          case 106: {
            if (leaderBoard_ == null) {
              LeaderBoard = new global::Romsg.DBGmtLeaderBoardInfo();
            }
            input.ReadMessage(LeaderBoard);
            break;
          }
          // 79992 is field 9999 as a varint, read as a multi-byte tag and matched as one number.
          case 79992: {
            Ro3DefineSaveVersion = input.ReadInt64();
            break;
          }
          // 80000 is field 10000 as a varint, the counterpart of the three-byte tag 128, 241, 4
          // written above.
          case 80000: {
            Ro3DefineDbTerm = input.ReadInt64();
            break;
          }
        }
      }
    }
  }
}

#endregion Designer generated code
