/*
 * Holds one protocol-buffer message record of fourteen fields (three longs, five nested messages,
 * four maps and two repeated lists) and converts it to and from the protobuf wire format through
 * Google.Protobuf. Encoding goes from WriteTo through the library into InternalWriteTo, which
 * emits each set field in ascending field-number order, so field 9998 comes last. CalculateSize
 * counts the same bytes, so the two methods must change together. Decoding goes from Parser or
 * MergeFrom(CodedInputStream) into InternalMergeFrom, which dispatches on each wire tag and keeps
 * unrecognized tags in _unknownFields so they are written back out. The copy constructor, Equals,
 * GetHashCode and MergeFrom(DBItemsInfo) each walk the same fields, so a field added to one needs
 * adding to all of them.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {
  /// <summary>
  /// The debugger shows the JSON text from ToString instead of the type name.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class DBItemsInfo : pb::IMessage<DBItemsInfo>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Stays null until InternalMergeFrom meets a tag it has no case for, or a merge brings in such
    /// data; the bytes are kept so that they survive a decode and re-encode.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// Shared static parser whose factory makes an empty instance for each parse; decoding then
    /// fills that instance through InternalMergeFrom.
    /// </summary>
    static readonly pb::MessageParser<DBItemsInfo> _parser = new pb::MessageParser<DBItemsInfo>(() => { return new DBItemsInfo(); });
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public static pb::MessageParser<DBItemsInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public static pbr::MessageDescriptor Descriptor {
      // Takes this message's descriptor from position 24 in the message-type list of
      // MGDBReflection's descriptor.
      get { return global::Romsg.MGDBReflection.Descriptor.MessageTypes[24]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public DBItemsInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public DBItemsInfo(DBItemsInfo other) : this() {
      // Scalars are copied by value, while maps, lists and nested messages are cloned, so edits to
      // the copy never reach the original; a null nested message stays null.
      ro3DefineSyncVersion_ = other.ro3DefineSyncVersion_;
      packInfo_ = other.packInfo_.Clone();
      quickUseInfos_ = other.quickUseInfos_.Clone();
      itemCds_ = other.itemCds_ != null ? other.itemCds_.Clone() : null;
      shareCds_ = other.shareCds_ != null ? other.shareCds_.Clone() : null;
      useTimes_ = other.useTimes_.Clone();
      medicinesAutoUse_ = other.medicinesAutoUse_ != null ? other.medicinesAutoUse_.Clone() : null;
      currentArrowID_ = other.currentArrowID_;
      autoDecomposeSetting_ = other.autoDecomposeSetting_ != null ? other.autoDecomposeSetting_.Clone() : null;
      flowId_ = other.flowId_;
      currency_ = other.currency_.Clone();
      storagePack_ = other.storagePack_ != null ? other.storagePack_.Clone() : null;
      guidToNew_ = other.guidToNew_.Clone();
      shortcutBarInfos_ = other.shortcutBarInfos_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public DBItemsInfo Clone() {
      return new DBItemsInfo(this);
    }

    /// <summary>Field number for the "ro3_define_sync_version" field.</summary>
    public const int Ro3DefineSyncVersionFieldNumber = 9998;
    /// <summary>
    /// Zero is the default: it is neither written nor hashed, and a zero in a merge source is
    /// ignored. Its tag is 9998 &lt;&lt; 3 | 0 = 79984, which takes three bytes on the wire.
    /// </summary>
    private long ro3DefineSyncVersion_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public long Ro3DefineSyncVersion {
      get { return ro3DefineSyncVersion_; }
      set {
        ro3DefineSyncVersion_ = value;
      }
    }

    /// <summary>Field number for the "PackInfo" field.</summary>
    public const int PackInfoFieldNumber = 1;
    /// <summary>
    /// The key codec uses tag 8 (entry field 1, varint) and the value codec uses tag 18 (entry
    /// field 2, length-delimited). The outer tag is 10 = 1 &lt;&lt; 3 | 2, repeated before every
    /// key/value entry.
    /// </summary>
    private static readonly pbc::MapField<int, DBPackInfo>.Codec _map_packInfo_codec
        = new pbc::MapField<int, DBPackInfo>.Codec(pb::FieldCodec.ForInt32(8), pb::FieldCodec.ForMessage(18, global::Romsg.DBPackInfo.Parser), 10);
    /// <summary>
    /// Read-only with no setter: callers change the map in place, and decoding and merging add to
    /// it rather than replacing it.
    /// </summary>
    private readonly pbc::MapField<int, global::Romsg.DBPackInfo> packInfo_ = new pbc::MapField<int, global::Romsg.DBPackInfo>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public pbc::MapField<int, global::Romsg.DBPackInfo> PackInfo {
      get { return packInfo_; }
    }

    /// <summary>Field number for the "QuickUseInfos" field.</summary>
    public const int QuickUseInfosFieldNumber = 2;
    /// <summary>
    /// Tag 18 = 2 &lt;&lt; 3 | 2; each list element is written as its own tagged, length-prefixed
    /// record.
    /// </summary>
    private static readonly pb::FieldCodec<global::Romsg.QuickUseSaveInfo> _repeated_quickUseInfos_codec
        = pb::FieldCodec.ForMessage(18, global::Romsg.QuickUseSaveInfo.Parser);
    private readonly pbc::RepeatedField<global::Romsg.QuickUseSaveInfo> quickUseInfos_ = new pbc::RepeatedField<global::Romsg.QuickUseSaveInfo>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public pbc::RepeatedField<global::Romsg.QuickUseSaveInfo> QuickUseInfos {
      get { return quickUseInfos_; }
    }

    /// <summary>Field number for the "ItemCds" field.</summary>
    public const int ItemCdsFieldNumber = 3;
    /// <summary>
    /// Null means absent: a null message is not written, hashed or merged, and decoding creates it
    /// on first sight of tag 26.
    /// </summary>
    private global::Romsg.CdData itemCds_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public global::Romsg.CdData ItemCds {
      get { return itemCds_; }
      set {
        itemCds_ = value;
      }
    }

    /// <summary>Field number for the "ShareCds" field.</summary>
    public const int ShareCdsFieldNumber = 4;
    private global::Romsg.CdData shareCds_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public global::Romsg.CdData ShareCds {
      get { return shareCds_; }
      set {
        shareCds_ = value;
      }
    }

    /// <summary>Field number for the "UseTimes" field.</summary>
    public const int UseTimesFieldNumber = 5;
    /// <summary>
    /// Int32 keys with tag 8 and int32 values with tag 16. The outer tag is 42 = 5 &lt;&lt; 3 | 2.
    /// </summary>
    private static readonly pbc::MapField<int, int>.Codec _map_useTimes_codec
        = new pbc::MapField<int, int>.Codec(pb::FieldCodec.ForInt32(8), pb::FieldCodec.ForInt32(16), 42);
    private readonly pbc::MapField<int, int> useTimes_ = new pbc::MapField<int, int>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public pbc::MapField<int, int> UseTimes {
      get { return useTimes_; }
    }

    /// <summary>Field number for the "MedicinesAutoUse" field.</summary>
    public const int MedicinesAutoUseFieldNumber = 6;
    private global::Romsg.MedicinesAutoUseSet medicinesAutoUse_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public global::Romsg.MedicinesAutoUseSet MedicinesAutoUse {
      get { return medicinesAutoUse_; }
      set {
        medicinesAutoUse_ = value;
      }
    }

    /// <summary>Field number for the "CurrentArrowID" field.</summary>
    public const int CurrentArrowIDFieldNumber = 7;
    /// <summary>
    /// Written with tag 56 = 7 &lt;&lt; 3 | 0 as a varint, and only when non-zero.
    /// </summary>
    private long currentArrowID_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public long CurrentArrowID {
      get { return currentArrowID_; }
      set {
        currentArrowID_ = value;
      }
    }

    /// <summary>Field number for the "AutoDecomposeSetting" field.</summary>
    public const int AutoDecomposeSettingFieldNumber = 8;
    private global::Romsg.AutoDecomposeSetting autoDecomposeSetting_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public global::Romsg.AutoDecomposeSetting AutoDecomposeSetting {
      get { return autoDecomposeSetting_; }
      set {
        autoDecomposeSetting_ = value;
      }
    }

    /// <summary>Field number for the "FlowId" field.</summary>
    public const int FlowIdFieldNumber = 9;
    /// <summary>
    /// Written with tag 72 = 9 &lt;&lt; 3 | 0 as a varint, and only when non-zero.
    /// </summary>
    private long flowId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public long FlowId {
      get { return flowId_; }
      set {
        flowId_ = value;
      }
    }

    /// <summary>Field number for the "Currency" field.</summary>
    public const int CurrencyFieldNumber = 10;
    /// <summary>
    /// Int32 keys with tag 8 and int64 values with tag 16. The outer tag is 82 = 10 &lt;&lt; 3 | 2.
    /// </summary>
    private static readonly pbc::MapField<int, long>.Codec _map_currency_codec
        = new pbc::MapField<int, long>.Codec(pb::FieldCodec.ForInt32(8), pb::FieldCodec.ForInt64(16), 82);
    private readonly pbc::MapField<int, long> currency_ = new pbc::MapField<int, long>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public pbc::MapField<int, long> Currency {
      get { return currency_; }
    }

    /// <summary>Field number for the "StoragePack" field.</summary>
    public const int StoragePackFieldNumber = 11;
    private global::Romsg.DBStoragePack storagePack_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public global::Romsg.DBStoragePack StoragePack {
      get { return storagePack_; }
      set {
        storagePack_ = value;
      }
    }

    /// <summary>Field number for the "GuidToNew" field.</summary>
    public const int GuidToNewFieldNumber = 12;
    /// <summary>
    /// Int64 keys with tag 8 and bool values with tag 16. The outer tag is 98 = 12 &lt;&lt; 3 | 2.
    /// </summary>
    private static readonly pbc::MapField<long, bool>.Codec _map_guidToNew_codec
        = new pbc::MapField<long, bool>.Codec(pb::FieldCodec.ForInt64(8), pb::FieldCodec.ForBool(16), 98);
    private readonly pbc::MapField<long, bool> guidToNew_ = new pbc::MapField<long, bool>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public pbc::MapField<long, bool> GuidToNew {
      get { return guidToNew_; }
    }

    /// <summary>Field number for the "ShortcutBarInfos" field.</summary>
    public const int ShortcutBarInfosFieldNumber = 13;
    /// <summary>
    /// Tag 106 = 13 &lt;&lt; 3 | 2; each element is written as its own length-prefixed record.
    /// </summary>
    private static readonly pb::FieldCodec<global::Romsg.ShortcutBarInfo> _repeated_shortcutBarInfos_codec
        = pb::FieldCodec.ForMessage(106, global::Romsg.ShortcutBarInfo.Parser);
    private readonly pbc::RepeatedField<global::Romsg.ShortcutBarInfo> shortcutBarInfos_ = new pbc::RepeatedField<global::Romsg.ShortcutBarInfo>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public pbc::RepeatedField<global::Romsg.ShortcutBarInfo> ShortcutBarInfos {
      get { return shortcutBarInfos_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public override bool Equals(object other) {
      // Any object that is not a DBItemsInfo becomes null through the cast, so the typed overload
      // returns false.
      return Equals(other as DBItemsInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public bool Equals(DBItemsInfo other) {
      // Checks a null argument first, then the same instance, then every field. Maps and lists
      // compare by content, and object.Equals treats two null nested messages as equal. Unknown
      // fields are compared too, so two messages that differ only in bytes this type cannot read
      // are unequal.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Ro3DefineSyncVersion != other.Ro3DefineSyncVersion) return false;
      if (!PackInfo.Equals(other.PackInfo)) return false;
      if(!quickUseInfos_.Equals(other.quickUseInfos_)) return false;
      if (!object.Equals(ItemCds, other.ItemCds)) return false;
      if (!object.Equals(ShareCds, other.ShareCds)) return false;
      if (!UseTimes.Equals(other.UseTimes)) return false;
      if (!object.Equals(MedicinesAutoUse, other.MedicinesAutoUse)) return false;
      if (CurrentArrowID != other.CurrentArrowID) return false;
      if (!object.Equals(AutoDecomposeSetting, other.AutoDecomposeSetting)) return false;
      if (FlowId != other.FlowId) return false;
      if (!Currency.Equals(other.Currency)) return false;
      if (!object.Equals(StoragePack, other.StoragePack)) return false;
      if (!GuidToNew.Equals(other.GuidToNew)) return false;
      if(!shortcutBarInfos_.Equals(other.shortcutBarInfos_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public override int GetHashCode() {
      // XOR-combines the field hashes. Zero longs and null messages are skipped, which matches the
      // default-value treatment used when writing; the order of the terms does not change the
      // result.
      int hash = 1;
      if (Ro3DefineSyncVersion != 0L) hash ^= Ro3DefineSyncVersion.GetHashCode();
      hash ^= PackInfo.GetHashCode();
      hash ^= quickUseInfos_.GetHashCode();
      if (itemCds_ != null) hash ^= ItemCds.GetHashCode();
      if (shareCds_ != null) hash ^= ShareCds.GetHashCode();
      hash ^= UseTimes.GetHashCode();
      if (medicinesAutoUse_ != null) hash ^= MedicinesAutoUse.GetHashCode();
      if (CurrentArrowID != 0L) hash ^= CurrentArrowID.GetHashCode();
      if (autoDecomposeSetting_ != null) hash ^= AutoDecomposeSetting.GetHashCode();
      if (FlowId != 0L) hash ^= FlowId.GetHashCode();
      hash ^= Currency.GetHashCode();
      if (storagePack_ != null) hash ^= StoragePack.GetHashCode();
      hash ^= GuidToNew.GetHashCode();
      hash ^= shortcutBarInfos_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public override string ToString() {
      // Builds a JSON diagnostic string of the message's contents, which the debugger display
      // uses.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage hands the stream's buffer to InternalWriteTo through the IBufferMessage
      // interface.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields go out in ascending field-number order. A map or list writes nothing when empty and
      // otherwise writes each entry with its own tag.
      packInfo_.WriteTo(ref output, _map_packInfo_codec);
      quickUseInfos_.WriteTo(ref output, _repeated_quickUseInfos_codec);
      if (itemCds_ != null) {
        // Tag 26 = 3 << 3 | 2 comes first, then WriteMessage writes the length prefix and the
        // nested body.
        output.WriteRawTag(26);
        output.WriteMessage(ItemCds);
      }
      if (shareCds_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(ShareCds);
      }
      useTimes_.WriteTo(ref output, _map_useTimes_codec);
      if (medicinesAutoUse_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(MedicinesAutoUse);
      }
      // A zero value is left out because a reader that finds the field missing already gets 0, so
      // the round trip keeps the same value.
      if (CurrentArrowID != 0L) {
        output.WriteRawTag(56);
        output.WriteInt64(CurrentArrowID);
      }
      if (autoDecomposeSetting_ != null) {
        output.WriteRawTag(66);
        output.WriteMessage(AutoDecomposeSetting);
      }
      if (FlowId != 0L) {
        output.WriteRawTag(72);
        output.WriteInt64(FlowId);
      }
      currency_.WriteTo(ref output, _map_currency_codec);
      if (storagePack_ != null) {
        output.WriteRawTag(90);
        output.WriteMessage(StoragePack);
      }
      guidToNew_.WriteTo(ref output, _map_guidToNew_codec);
      shortcutBarInfos_.WriteTo(ref output, _repeated_shortcutBarInfos_codec);
      if (Ro3DefineSyncVersion != 0L) {
        // These bytes are the varint for tag 79984. 79984 = 4·16384 + 112·128 + 112, giving the
        // low groups 112 and 112, each with the continuation bit set (112 | 128 = 240), and then
        // 4.
        output.WriteRawTag(240, 240, 4);
        output.WriteInt64(Ro3DefineSyncVersion);
      }
      // Unrecognized data read earlier is appended after every known field, so it reaches the
      // output unchanged.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public int CalculateSize() {
      // The sum mirrors InternalWriteTo term by term. Fields 1–13 have one-byte tags, because
      // field numbers up to 15 fit in one byte with the wire type; field 9998 needs 3.
      // ComputeMessageSize includes the nested message's length prefix.
      int size = 0;
      if (Ro3DefineSyncVersion != 0L) {
        size += 3 + pb::CodedOutputStream.ComputeInt64Size(Ro3DefineSyncVersion);
      }
      size += packInfo_.CalculateSize(_map_packInfo_codec);
      size += quickUseInfos_.CalculateSize(_repeated_quickUseInfos_codec);
      if (itemCds_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ItemCds);
      }
      if (shareCds_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ShareCds);
      }
      size += useTimes_.CalculateSize(_map_useTimes_codec);
      if (medicinesAutoUse_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(MedicinesAutoUse);
      }
      if (CurrentArrowID != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(CurrentArrowID);
      }
      if (autoDecomposeSetting_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(AutoDecomposeSetting);
      }
      if (FlowId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(FlowId);
      }
      size += currency_.CalculateSize(_map_currency_codec);
      if (storagePack_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(StoragePack);
      }
      size += guidToNew_.CalculateSize(_map_guidToNew_codec);
      size += shortcutBarInfos_.CalculateSize(_repeated_shortcutBarInfos_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public void MergeFrom(DBItemsInfo other) {
      // Merging from null leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Only non-zero values overwrite, so a merge can never reset a scalar back to 0.
      if (other.Ro3DefineSyncVersion != 0L) {
        Ro3DefineSyncVersion = other.Ro3DefineSyncVersion;
      }
      // Entries from the other map are added, and a key already present takes the other message's
      // value. The repeated fields are appended instead, so merging twice duplicates their
      // elements.
      packInfo_.MergeFrom(other.packInfo_);
      quickUseInfos_.Add(other.quickUseInfos_);
      // A missing nested message is created empty and then merged into recursively. When both
      // sides have one, their fields combine by these same rules rather than the other replacing
      // this one.
      if (other.itemCds_ != null) {
        if (itemCds_ == null) {
          ItemCds = new global::Romsg.CdData();
        }
        ItemCds.MergeFrom(other.ItemCds);
      }
      if (other.shareCds_ != null) {
        if (shareCds_ == null) {
          ShareCds = new global::Romsg.CdData();
        }
        ShareCds.MergeFrom(other.ShareCds);
      }
      useTimes_.MergeFrom(other.useTimes_);
      if (other.medicinesAutoUse_ != null) {
        if (medicinesAutoUse_ == null) {
          MedicinesAutoUse = new global::Romsg.MedicinesAutoUseSet();
        }
        MedicinesAutoUse.MergeFrom(other.MedicinesAutoUse);
      }
      if (other.CurrentArrowID != 0L) {
        CurrentArrowID = other.CurrentArrowID;
      }
      if (other.autoDecomposeSetting_ != null) {
        if (autoDecomposeSetting_ == null) {
          AutoDecomposeSetting = new global::Romsg.AutoDecomposeSetting();
        }
        AutoDecomposeSetting.MergeFrom(other.AutoDecomposeSetting);
      }
      if (other.FlowId != 0L) {
        FlowId = other.FlowId;
      }
      currency_.MergeFrom(other.currency_);
      if (other.storagePack_ != null) {
        if (storagePack_ == null) {
          StoragePack = new global::Romsg.DBStoragePack();
        }
        StoragePack.MergeFrom(other.StoragePack);
      }
      guidToNew_.MergeFrom(other.guidToNew_);
      shortcutBarInfos_.Add(other.shortcutBarInfos_);
      // Unknown fields from both messages are combined, so neither side's unread data is lost.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage drives InternalMergeFrom over the stream. Parsing into an instance that
      // already holds data merges into it instead of clearing it.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      // ReadTag returns 0 at the end of the input, which ends the loop.
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 marks the end of a group. This message stops there and leaves the tag for
        // the enclosing reader.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Any tag without a case, including a known field number that arrives with a different
            // wire type, is stored instead of being dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Each tag-10 record holds one key/value entry and is added to the map, so a key that
            // repeats in the input keeps its later entry.
            packInfo_.AddEntriesFrom(ref input, _map_packInfo_codec);
            break;
          }
          case 18: {
            // Each tag-18 record holds one element and is appended to the list.
            quickUseInfos_.AddEntriesFrom(ref input, _repeated_quickUseInfos_codec);
            break;
          }
          case 26: {
            // If tag 26 appears more than once, the later body is merged into the same instance
            // rather than replacing it.
            if (itemCds_ == null) {
              ItemCds = new global::Romsg.CdData();
            }
            input.ReadMessage(ItemCds);
            break;
          }
          case 34: {
            if (shareCds_ == null) {
              ShareCds = new global::Romsg.CdData();
            }
            input.ReadMessage(ShareCds);
            break;
          }
          case 42: {
            useTimes_.AddEntriesFrom(ref input, _map_useTimes_codec);
            break;
          }
          case 50: {
            if (medicinesAutoUse_ == null) {
              MedicinesAutoUse = new global::Romsg.MedicinesAutoUseSet();
            }
            input.ReadMessage(MedicinesAutoUse);
            break;
          }
          case 56: {
            // A varint scalar that appears twice keeps its last value.
            CurrentArrowID = input.ReadInt64();
            break;
          }
          case 66: {
            if (autoDecomposeSetting_ == null) {
              AutoDecomposeSetting = new global::Romsg.AutoDecomposeSetting();
            }
            input.ReadMessage(AutoDecomposeSetting);
            break;
          }
          case 72: {
            FlowId = input.ReadInt64();
            break;
          }
          case 82: {
            currency_.AddEntriesFrom(ref input, _map_currency_codec);
            break;
          }
          case 90: {
            if (storagePack_ == null) {
              StoragePack = new global::Romsg.DBStoragePack();
            }
            input.ReadMessage(StoragePack);
            break;
          }
          case 98: {
            guidToNew_.AddEntriesFrom(ref input, _map_guidToNew_codec);
            break;
          }
          case 106: {
            shortcutBarInfos_.AddEntriesFrom(ref input, _repeated_shortcutBarInfos_codec);
            break;
          }
          // 79984 is 9998 << 3 | 0, the varint tag for field 9998, matching the three bytes
          // written in InternalWriteTo.
          case 79984: {
            Ro3DefineSyncVersion = input.ReadInt64();
            break;
          }
        }
      }
    }
  }

}

#endregion Designer generated code
