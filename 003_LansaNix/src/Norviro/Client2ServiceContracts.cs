/*
 * Defines three protobuf request messages for mail queries: a count request keyed by a category, a
 * paged list request, and a rank lookup request. Each message can copy, compare, size, serialize
 * and parse itself. Writing starts in WriteTo, which hands the stream to the library, which then
 * calls InternalWriteTo; that method emits each non-default field as a tag plus a value in
 * field-number order, followed by any preserved unknown fields. Parsing goes through Parser or
 * MergeFrom(CodedInputStream) into InternalMergeFrom, which loops over tags, fills known fields
 * and keeps the rest in _unknownFields so they survive a round trip. CalculateSize must agree byte
 * for byte with InternalWriteTo.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norviro {

/// <summary>
/// Message with a single uint32 field. When that field is 0 and there are no unknown fields, the
/// message serializes to zero bytes, so an empty input parses into an instance equal to a new one.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class MailGetMailCountRequest : pb::IMessage<MailGetMailCountRequest>
    , pb::IBufferMessage
{
  /// <summary>
  /// Shared parser whose factory builds a fresh empty instance for each parse, so parsed messages
  /// do not share field state with one another.
  /// </summary>
  private static readonly pb::MessageParser<MailGetMailCountRequest> _parser = new pb::MessageParser<MailGetMailCountRequest>(() => new MailGetMailCountRequest());
  /// <summary>
  /// Holds fields whose tags this class does not recognize. It stays null until such a field is
  /// read or merged, which is why every use below checks for null first.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pb::MessageParser<MailGetMailCountRequest> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Index 14 selects this message's entry in the descriptor list of the reflection class. If
    // messages are reordered there, this index must move with them, or reflection and the JSON
    // formatter in ToString will describe the wrong type.
    get { return global::Norviro.Client2ServiceReflection.Descriptor.MessageTypes[14]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public MailGetMailCountRequest() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public MailGetMailCountRequest(MailGetMailCountRequest other) : this() {
    // Copy constructor: the scalar is copied by value and the unknown-field set is cloned, so
    // later changes to either instance do not show in the other.
    mailCustomCategory_ = other.mailCustomCategory_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public MailGetMailCountRequest Clone() {
    return new MailGetMailCountRequest(this);
  }

  /// <summary>Field number for the "mailCustomCategory" field.</summary>
  public const int MailCustomCategoryFieldNumber = 1;
  /// <summary>
  /// Proto3 scalar with default 0. A value of 0 is neither written nor used to overwrite during
  /// MergeFrom, so the wire cannot tell an unset category from category 0.
  /// </summary>
  private uint mailCustomCategory_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public uint MailCustomCategory {
    get { return mailCustomCategory_; }
    set {
      mailCustomCategory_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override bool Equals(object other) {
    // A null or differently typed argument becomes null through the as cast, and the typed Equals
    // then returns false.
    return Equals(other as MailGetMailCountRequest);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public bool Equals(MailGetMailCountRequest other) {
    // Equality is by value. The same reference short-cuts to true; otherwise both the field and
    // the unknown fields must match, so two messages differing only in fields this class does not
    // know still compare unequal.
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (MailCustomCategory != other.MailCustomCategory) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override int GetHashCode() {
    int hash = 1;
    // The hash starts at 1 and XORs in only non-default values, so an instance with category 0 and
    // no unknown fields hashes to 1, consistent with all such instances being equal.
    if (MailCustomCategory != 0) hash ^= MailCustomCategory.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override string ToString() {
    // Renders the message as JSON for diagnostics; the class-level DebuggerDisplay shows this same
    // string in the debugger.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // The library calls back into InternalWriteTo below, and it relies on CalculateSize matching
    // exactly what that method writes.
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (MailCustomCategory != 0) {
      // Tag 8 is field 1 shifted left by 3 with wire type 0 (varint): (1 << 3) | 0 = 8, which fits
      // in one byte.
      output.WriteRawTag(8);
      output.WriteUInt32(MailCustomCategory);
    }
    if (_unknownFields != null) {
      // Unknown fields are written last, after all known fields, so bytes this class could not
      // interpret are passed on unchanged.
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    if (MailCustomCategory != 0) {
      // The size is one byte for tag 8 plus the varint length of the value. A value of 5 gives 1 +
      // 1 = 2 bytes, while 300 needs two varint bytes and gives 3.
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(MailCustomCategory);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    // An all-default message with no unknown fields returns 0 here, matching the zero bytes
    // InternalWriteTo emits for it.
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void MergeFrom(MailGetMailCountRequest other) {
    if (other == null) {
      return;
    }
    if (other.MailCustomCategory != 0) {
      // Only a non-zero category overwrites this one. Merging a message whose category is 0 leaves
      // the current value in place.
      MailCustomCategory = other.MailCustomCategory;
    }
    // The unknown fields of both messages are combined; the result can be a new set even if this
    // instance had none before.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // Parsing adds onto this instance rather than replacing it, so reading into a non-empty
    // message combines the stream with its current values.
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
    // Wire type 4 marks the end of a group. Returning here stops reading this message when it is
    // nested inside a group.
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    switch(tag) {
        default:
          // Any tag other than 8 is kept as an unknown field, including field 1 sent with a
          // different wire type.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 8: {
          // If tag 8 appears more than once, each read overwrites the previous one, so the last
          // value in the stream wins.
          MailCustomCategory = input.ReadUInt32();
          break;
        }
      }
    }
  }

}

/// <summary>
/// Paged mail list request carrying a category, a starting sequence id, a limit, a list of mail
/// uids and two flags as fields 2 through 7. Field 1 is never read as a known field, so a field 1
/// on the wire ends up in the unknown fields.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class MailGetMailListRequest : pb::IMessage<MailGetMailListRequest>
    , pb::IBufferMessage
{
  private static readonly pb::MessageParser<MailGetMailListRequest> _parser = new pb::MessageParser<MailGetMailListRequest>(() => new MailGetMailListRequest());
  private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pb::MessageParser<MailGetMailListRequest> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Index 15 in the reflection descriptor's message list; it must keep matching this message's
    // position there.
    get { return global::Norviro.Client2ServiceReflection.Descriptor.MessageTypes[15]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public MailGetMailListRequest() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public MailGetMailListRequest(MailGetMailListRequest other) : this() {
    // Scalars and flags copy by value. The uid list is cloned into a new RepeatedField, so adding
    // to the copy leaves the source list unchanged.
    mailCustomCategory_ = other.mailCustomCategory_;
    startSeqId_ = other.startSeqId_;
    mailLimit_ = other.mailLimit_;
    mailUid_ = other.mailUid_.Clone();
    needMailContent_ = other.needMailContent_;
    isDescending_ = other.isDescending_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public MailGetMailListRequest Clone() {
    // Clone delegates to the copy constructor, so a clone is exactly as deep as that constructor's
    // copy.
    return new MailGetMailListRequest(this);
  }

  /// <summary>Field number for the "mailCustomCategory" field.</summary>
  public const int MailCustomCategoryFieldNumber = 2;
  private uint mailCustomCategory_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public uint MailCustomCategory {
    get { return mailCustomCategory_; }
    set {
      mailCustomCategory_ = value;
    }
  }

  /// <summary>Field number for the "startSeqId" field.</summary>
  public const int StartSeqIdFieldNumber = 3;
  /// <summary>
  /// Unsigned 64-bit field encoded as a varint of 1 to 10 bytes, so a large id costs one tag byte
  /// plus up to 10 value bytes.
  /// </summary>
  private ulong startSeqId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public ulong StartSeqId {
    get { return startSeqId_; }
    set {
      startSeqId_ = value;
    }
  }

  /// <summary>Field number for the "mailLimit" field.</summary>
  public const int MailLimitFieldNumber = 4;
  /// <summary>
  /// As with the other scalars, 0 is the default and is not sent, so a receiver sees no limit field
  /// at all for a limit of 0.
  /// </summary>
  private uint mailLimit_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public uint MailLimit {
    get { return mailLimit_; }
    set {
      mailLimit_ = value;
    }
  }

  /// <summary>Field number for the "mailUid" field.</summary>
  public const int MailUidFieldNumber = 5;
  /// <summary>
  /// The codec is built with tag 42, which is field 5 with wire type 2: (5 &lt;&lt; 3) | 2 = 42.
  /// This makes the uids be written packed, as one length-prefixed block of varints.
  /// </summary>
  private static readonly pb::FieldCodec<ulong> _repeated_mailUid_codec
      = pb::FieldCodec.ForUInt64(42);
  /// <summary>
  /// The list is readonly and created up front, so it is never null. The property has no setter, so
  /// callers change it through Add or Clear.
  /// </summary>
  private readonly pbc::RepeatedField<ulong> mailUid_ = new pbc::RepeatedField<ulong>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public pbc::RepeatedField<ulong> MailUid {
    get { return mailUid_; }
  }

  /// <summary>Field number for the "needMailContent" field.</summary>
  public const int NeedMailContentFieldNumber = 6;
  /// <summary>
  /// A bool costs one tag byte and one value byte when true and nothing when false, which is why
  /// CalculateSize adds 1 + 1 for each set flag.
  /// </summary>
  private bool needMailContent_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public bool NeedMailContent {
    get { return needMailContent_; }
    set {
      needMailContent_ = value;
    }
  }

  /// <summary>Field number for the "isDescending" field.</summary>
  public const int IsDescendingFieldNumber = 7;
  private bool isDescending_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public bool IsDescending {
    get { return isDescending_; }
    set {
      isDescending_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as MailGetMailListRequest);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public bool Equals(MailGetMailListRequest other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (MailCustomCategory != other.MailCustomCategory) return false;
    if (StartSeqId != other.StartSeqId) return false;
    if (MailLimit != other.MailLimit) return false;
    // The uid lists compare element by element in order, so the same uids in a different order
    // make the messages unequal.
    if(!mailUid_.Equals(other.mailUid_)) return false;
    if (NeedMailContent != other.NeedMailContent) return false;
    if (IsDescending != other.IsDescending) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override int GetHashCode() {
    int hash = 1;
    if (MailCustomCategory != 0) hash ^= MailCustomCategory.GetHashCode();
    if (StartSeqId != 0UL) hash ^= StartSeqId.GetHashCode();
    if (MailLimit != 0) hash ^= MailLimit.GetHashCode();
    // The uid list is hashed even when empty, whereas the scalars are mixed in only when they are
    // non-default.
    hash ^= mailUid_.GetHashCode();
    if (NeedMailContent != false) hash ^= NeedMailContent.GetHashCode();
    if (IsDescending != false) hash ^= IsDescending.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Fields are written in ascending field-number order. Tags 16, 24 and 32 are fields 2, 3 and 4
    // with varint wire type; for example, (3 << 3) | 0 = 24.
    if (MailCustomCategory != 0) {
      output.WriteRawTag(16);
      output.WriteUInt32(MailCustomCategory);
    }
    if (StartSeqId != 0UL) {
      output.WriteRawTag(24);
      output.WriteUInt64(StartSeqId);
    }
    if (MailLimit != 0) {
      output.WriteRawTag(32);
      output.WriteUInt32(MailLimit);
    }
    // The list writes itself through the packed codec. It writes nothing when empty; otherwise it
    // writes tag 42, the byte length, then each uid as a varint.
    mailUid_.WriteTo(ref output, _repeated_mailUid_codec);
    if (NeedMailContent != false) {
      // Tags 48 and 56 are fields 6 and 7 as varints, and a bool value always takes a single byte.
      output.WriteRawTag(48);
      output.WriteBool(NeedMailContent);
    }
    if (IsDescending != false) {
      output.WriteRawTag(56);
      output.WriteBool(IsDescending);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    if (MailCustomCategory != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(MailCustomCategory);
    }
    if (StartSeqId != 0UL) {
      size += 1 + pb::CodedOutputStream.ComputeUInt64Size(StartSeqId);
    }
    if (MailLimit != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(MailLimit);
    }
    // Packed size for the uids. For two uids, 1 and 300, this is 1 tag byte + 1 length byte + 1 +
    // 2 payload bytes = 5; an empty list adds 0.
    size += mailUid_.CalculateSize(_repeated_mailUid_codec);
    if (NeedMailContent != false) {
      size += 1 + 1;
    }
    if (IsDescending != false) {
      size += 1 + 1;
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void MergeFrom(MailGetMailListRequest other) {
    if (other == null) {
      return;
    }
    if (other.MailCustomCategory != 0) {
      MailCustomCategory = other.MailCustomCategory;
    }
    if (other.StartSeqId != 0UL) {
      StartSeqId = other.StartSeqId;
    }
    if (other.MailLimit != 0) {
      MailLimit = other.MailLimit;
    }
    // Unlike the scalars, the uid list is appended to rather than replaced, so merging the same
    // message twice repeats its uids.
    mailUid_.Add(other.mailUid_);
    // A false flag in the other message cannot clear a true flag here, because only true values
    // are copied.
    if (other.NeedMailContent != false) {
      NeedMailContent = other.NeedMailContent;
    }
    if (other.IsDescending != false) {
      IsDescending = other.IsDescending;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // Runs the tag loop below on top of the current values; a uid list that already has entries
    // keeps them, and the parsed uids are appended after them.
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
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
        case 16: {
          MailCustomCategory = input.ReadUInt32();
          break;
        }
        case 24: {
          // StartSeqId is read as a full 64-bit varint; repeated occurrences overwrite one
          // another, and the last one wins.
          StartSeqId = input.ReadUInt64();
          break;
        }
        case 32: {
          MailLimit = input.ReadUInt32();
          break;
        }
        // Both encodings of field 5 are accepted: tag 42 is a packed block and tag 40 is a single
        // unpacked varint. Either way, the entries are appended to the existing list.
        case 42:
        case 40: {
          mailUid_.AddEntriesFrom(ref input, _repeated_mailUid_codec);
          break;
        }
        case 48: {
          // Any non-zero varint reads as true here, while writing always emits a single byte.
          NeedMailContent = input.ReadBool();
          break;
        }
        case 56: {
          IsDescending = input.ReadBool();
          break;
        }
      }
    }
  }

}

/// <summary>
///按 rank 偏移量查找消息 seqId（rank=0 即最新消息）
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class MailGetSeqIdByRankRequest : pb::IMessage<MailGetSeqIdByRankRequest>
    , pb::IBufferMessage
{
  /// <summary>
  /// Rank lookup request carrying a signed rank in field 2, a category in field 3 and the
  /// IsDescending flag in field 4. Field 1 is never read as a known field.
  /// </summary>
  private static readonly pb::MessageParser<MailGetSeqIdByRankRequest> _parser = new pb::MessageParser<MailGetSeqIdByRankRequest>(() => new MailGetSeqIdByRankRequest());
  private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pb::MessageParser<MailGetSeqIdByRankRequest> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Index 16 in the reflection descriptor's message list; like the other indexes, it is tied to
    // this message's position there.
    get { return global::Norviro.Client2ServiceReflection.Descriptor.MessageTypes[16]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public MailGetSeqIdByRankRequest() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public MailGetSeqIdByRankRequest(MailGetSeqIdByRankRequest other) : this() {
    // Copies all three values and clones the unknown fields, giving an independent instance.
    rank_ = other.rank_;
    mailCustomCategory_ = other.mailCustomCategory_;
    isDescending_ = other.isDescending_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public MailGetSeqIdByRankRequest Clone() {
    return new MailGetSeqIdByRankRequest(this);
  }

  /// <summary>Field number for the "rank" field.</summary>
  public const int RankFieldNumber = 2;
  /// <summary>
  /// Signed 32-bit rank with default 0. A rank of 0 is not sent, so rank 0 and an absent rank read
  /// back the same way.
  /// </summary>
  private int rank_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public int Rank {
    get { return rank_; }
    set {
      rank_ = value;
    }
  }

  /// <summary>Field number for the "mailCustomCategory" field.</summary>
  public const int MailCustomCategoryFieldNumber = 3;
  private uint mailCustomCategory_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public uint MailCustomCategory {
    get { return mailCustomCategory_; }
    set {
      // Holds whatever category was last set or parsed, with no range check; 0 is treated as unset
      // on the wire.
      mailCustomCategory_ = value;
    }
  }

  /// <summary>Field number for the "isDescending" field.</summary>
  public const int IsDescendingFieldNumber = 4;
  private bool isDescending_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public bool IsDescending {
    get { return isDescending_; }
    set {
      isDescending_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as MailGetSeqIdByRankRequest);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public bool Equals(MailGetSeqIdByRankRequest other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (Rank != other.Rank) return false;
    if (MailCustomCategory != other.MailCustomCategory) return false;
    if (IsDescending != other.IsDescending) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override int GetHashCode() {
    int hash = 1;
    // Only non-default fields are mixed into a hash that starts at 1, so a default instance hashes
    // to 1 like the other two messages.
    if (Rank != 0) hash ^= Rank.GetHashCode();
    if (MailCustomCategory != 0) hash ^= MailCustomCategory.GetHashCode();
    if (IsDescending != false) hash ^= IsDescending.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (Rank != 0) {
      // Tag 16 is field 2 as a varint, which shows the numbering here starts at 2.
      output.WriteRawTag(16);
      // A negative rank is sign-extended to 64 bits on the wire, so it always takes 10 varint
      // bytes.
      output.WriteInt32(Rank);
    }
    if (MailCustomCategory != 0) {
      output.WriteRawTag(24);
      output.WriteUInt32(MailCustomCategory);
    }
    if (IsDescending != false) {
      output.WriteRawTag(32);
      output.WriteBool(IsDescending);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    if (Rank != 0) {
      // For Rank = -1 this adds 1 + 10 = 11 bytes; for Rank = 5 it adds 1 + 1 = 2.
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Rank);
    }
    if (MailCustomCategory != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(MailCustomCategory);
    }
    if (IsDescending != false) {
      size += 1 + 1;
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void MergeFrom(MailGetSeqIdByRankRequest other) {
    if (other == null) {
      return;
    }
    if (other.Rank != 0) {
      // Only a non-zero rank overwrites, so a merge cannot reset the rank to 0; assign Rank
      // directly to do that.
      Rank = other.Rank;
    }
    if (other.MailCustomCategory != 0) {
      MailCustomCategory = other.MailCustomCategory;
    }
    if (other.IsDescending != false) {
      IsDescending = other.IsDescending;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
    // Stops at an end-group tag, as the other two messages do.
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 16: {
          // ReadInt32 reads the varint and keeps the low 32 bits, so the 10-byte form of a
          // negative rank reads back as the original value.
          Rank = input.ReadInt32();
          break;
        }
        case 24: {
          MailCustomCategory = input.ReadUInt32();
          break;
        }
        case 32: {
          // Tag 32 here is field 4, a bool, whereas in the list request the same tag number
          // carries the uint32 limit; tags are only meaningful per message.
          IsDescending = input.ReadBool();
          break;
        }
      }
    }
  }

}

}

#endregion
