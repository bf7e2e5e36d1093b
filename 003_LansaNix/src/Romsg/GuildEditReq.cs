/*
 * Holds the fields of a guild edit request and converts it to and from the protocol buffer wire
 * format through the Google.Protobuf runtime. A field left at its default counts as unset: zero,
 * false, an empty string, a null sub-message, or a Tp of EditNone. CalculateSize, InternalWriteTo,
 * GetHashCode and MergeFrom all skip unset fields, and a reader gets them back as defaults.
 * Parsing goes through Parser or MergeFrom(CodedInputStream) into InternalMergeFrom, and writing
 * goes through WriteTo into InternalWriteTo. Tags the reader does not recognize are kept in
 * _unknownFields and written again after the known fields, so they survive a read-modify-write
 * round trip.
 */
using System;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Romsg {

/// <summary>
/// Request to edit guild basic info
/// </summary>
[DebuggerDisplay("{ToString(),nq}")]
public sealed class GuildEditReq : IMessage<GuildEditReq>, IMessage, System.IEquatable<GuildEditReq>, IDeepCloneable<GuildEditReq>, IBufferMessage {
    /// <summary>
    /// Shared parser whose factory builds an empty GuildEditReq for each parse, which
    /// InternalMergeFrom then fills.
    /// </summary>
    private static readonly MessageParser<GuildEditReq> _parser = new MessageParser<GuildEditReq>(() => new GuildEditReq());
    /// <summary>
    /// Tags not matched by the switch in InternalMergeFrom are collected here; it stays null until
    /// the first such tag, so GetHashCode, InternalWriteTo and CalculateSize check for null before
    /// using it.
    /// </summary>
    private UnknownFieldSet _unknownFields;

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static MessageParser<GuildEditReq> Parser { get { return _parser; } }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor {
      // Index 0 ties this class to the first message type declared in the MGGuildReflection file
      // descriptor, so the order of messages in that descriptor decides which type reflection and
      // JSON formatting see for this class.
      get { return MGGuildReflection.Descriptor.MessageTypes[0]; }
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor {
      get { return Descriptor; }
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GuildEditReq() {
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GuildEditReq(GuildEditReq other) : this() {
      tp_ = other.tp_;
      announce_ = other.announce_;
      name_ = other.name_;
      // Sub-messages are copied with Clone, so the new request holds its own Icon and Right
      // objects instead of the source's references; a null sub-message stays null.
      icon_ = other.icon_ != null ? other.icon_.Clone() : null;
      right_ = other.right_ != null ? other.right_.Clone() : null;
      isCheck_ = other.isCheck_;
      guildId_ = other.guildId_;
      notice_ = other.notice_;
      autoAcceptApply_ = other.autoAcceptApply_;
      autoCreateHelper_ = other.autoCreateHelper_;
      joinLevelLimit_ = other.joinLevelLimit_;
      cantBeInvited_ = other.cantBeInvited_;
      isOpeRecruit_ = other.isOpeRecruit_;
      language_ = other.language_;
      // Unrecognized tags are carried over as well, so the copy writes them again just as its
      // source would.
      _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GuildEditReq Clone() {
      // Returns a new instance built by the copy constructor, which copies every field and clones
      // the sub-messages and unknown fields.
      return new GuildEditReq(this);
    }

    /// <summary>Field number for the "tp" field.</summary>
    public const int TpFieldNumber = 1;
    /// <summary>
    /// EditNone is 0, the wire default, so a request left at EditNone writes no tag 8 at all and
    /// reads back as EditNone.
    /// </summary>
    private GuildEditReq.Types.EditType tp_ = GuildEditReq.Types.EditType.EditNone;
    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GuildEditReq.Types.EditType Tp {
      get { return tp_; }
      set {
        tp_ = value;
      }
    }

    /// <summary>Field number for the "announce" field.</summary>
    public const int AnnounceFieldNumber = 2;
    private string announce_ = "";
    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Announce {
      get { return announce_; }
      set {
        // Null is refused here because ProtoPreconditions throws ArgumentNullException; an empty
        // string is the way to clear the field, and an empty value is then left out of the encoded
        // message.
        announce_ = ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "name" field.</summary>
    public const int NameFieldNumber = 3;
    private string name_ = "";
    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Name {
      get { return name_; }
      set {
        name_ = ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "icon" field.</summary>
    public const int IconFieldNumber = 4;
    /// <summary>
    /// Null means absent: no tag 4 is written, and Equals and GetHashCode treat two null icons as
    /// equal.
    /// </summary>
    private GuildHeadIcon icon_;
    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GuildHeadIcon Icon {
      get { return icon_; }
      set {
        // Unlike the string setters this accepts null, which clears the field so it is no longer
        // written.
        icon_ = value;
      }
    }

    /// <summary>Field number for the "right" field.</summary>
    public const int RightFieldNumber = 5;
    private GuildOfficalRight right_;
    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GuildOfficalRight Right {
      get { return right_; }
      set {
        right_ = value;
      }
    }

    /// <summary>Field number for the "isCheck" field.</summary>
    public const int IsCheckFieldNumber = 6;
    private bool isCheck_;
    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool IsCheck {
      get { return isCheck_; }
      set {
        isCheck_ = value;
      }
    }

    /// <summary>Field number for the "guildId" field.</summary>
    public const int GuildIdFieldNumber = 7;
    /// <summary>
    /// Encoded as a plain varint through WriteInt64, so a negative id takes the full 10 bytes on
    /// the wire.
    /// </summary>
    private long guildId_;
    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long GuildId {
      get { return guildId_; }
      set {
        guildId_ = value;
      }
    }

    /// <summary>Field number for the "notice" field.</summary>
    public const int NoticeFieldNumber = 8;
    private string notice_ = "";
    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Notice {
      get { return notice_; }
      set {
        notice_ = ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "autoAcceptApply" field.</summary>
    public const int AutoAcceptApplyFieldNumber = 9;
    private bool autoAcceptApply_;
    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool AutoAcceptApply {
      get { return autoAcceptApply_; }
      set {
        autoAcceptApply_ = value;
      }
    }

    /// <summary>Field number for the "autoCreateHelper" field.</summary>
    public const int AutoCreateHelperFieldNumber = 10;
    private bool autoCreateHelper_;
    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool AutoCreateHelper {
      get { return autoCreateHelper_; }
      set {
        autoCreateHelper_ = value;
      }
    }

    /// <summary>Field number for the "joinLevelLimit" field.</summary>
    public const int JoinLevelLimitFieldNumber = 11;
    /// <summary>
    /// Written with WriteInt32, which sign-extends negatives, so -1 costs 10 bytes after the tag
    /// while values 1 to 127 cost one.
    /// </summary>
    private int joinLevelLimit_;
    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int JoinLevelLimit {
      get { return joinLevelLimit_; }
      set {
        joinLevelLimit_ = value;
      }
    }

    /// <summary>Field number for the "cantBeInvited" field.</summary>
    public const int CantBeInvitedFieldNumber = 12;
    private bool cantBeInvited_;
    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool CantBeInvited {
      get { return cantBeInvited_; }
      set {
        cantBeInvited_ = value;
      }
    }

    /// <summary>Field number for the "isOpeRecruit" field.</summary>
    public const int IsOpeRecruitFieldNumber = 13;
    private bool isOpeRecruit_;
    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool IsOpeRecruit {
      get { return isOpeRecruit_; }
      set {
        isOpeRecruit_ = value;
      }
    }

    /// <summary>Field number for the "language" field.</summary>
    public const int LanguageFieldNumber = 14;
    private string language_ = "";
    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Language {
      get { return language_; }
      set {
        language_ = ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // A null argument or an object of another type becomes null through the as cast, so it
      // compares unequal.
      return Equals(other as GuildEditReq);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(GuildEditReq other) {
      // Null is never equal; the reference check lets an instance equal itself without walking
      // every field.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Tp != other.Tp) return false;
      if (Announce != other.Announce) return false;
      if (Name != other.Name) return false;
      // object.Equals handles null on either side: two null icons are equal, one null and one set
      // are not, and otherwise the sub-message's own Equals decides.
      if (!object.Equals(Icon, other.Icon)) return false;
      if (!object.Equals(Right, other.Right)) return false;
      if (IsCheck != other.IsCheck) return false;
      if (GuildId != other.GuildId) return false;
      if (Notice != other.Notice) return false;
      if (AutoAcceptApply != other.AutoAcceptApply) return false;
      if (AutoCreateHelper != other.AutoCreateHelper) return false;
      if (JoinLevelLimit != other.JoinLevelLimit) return false;
      if (CantBeInvited != other.CantBeInvited) return false;
      if (IsOpeRecruit != other.IsOpeRecruit) return false;
      if (Language != other.Language) return false;
      // Unknown fields take part in equality, so two requests with the same known values but
      // different unrecognized tags are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each non-default field, the same test the writer uses
      // to decide what to encode, so equal requests give equal hashes.
      int hash = 1;
      if (Tp != GuildEditReq.Types.EditType.EditNone) hash ^= Tp.GetHashCode();
      if (Announce.Length != 0) hash ^= Announce.GetHashCode();
      if (Name.Length != 0) hash ^= Name.GetHashCode();
      if (icon_ != null) hash ^= Icon.GetHashCode();
      if (right_ != null) hash ^= Right.GetHashCode();
      if (IsCheck != false) hash ^= IsCheck.GetHashCode();
      if (GuildId != 0L) hash ^= GuildId.GetHashCode();
      if (Notice.Length != 0) hash ^= Notice.GetHashCode();
      if (AutoAcceptApply != false) hash ^= AutoAcceptApply.GetHashCode();
      if (AutoCreateHelper != false) hash ^= AutoCreateHelper.GetHashCode();
      if (JoinLevelLimit != 0) hash ^= JoinLevelLimit.GetHashCode();
      if (CantBeInvited != false) hash ^= CantBeInvited.GetHashCode();
      if (IsOpeRecruit != false) hash ^= IsOpeRecruit.GetHashCode();
      if (Language.Length != 0) hash ^= Language.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces JSON text for debugging; the DebuggerDisplay attribute on the class shows this
      // string in the debugger.
      return JsonFormatter.ToDiagnosticString(this);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output) {
      // Hands the stream to the runtime, which calls back into InternalWriteTo to emit the bytes.
      output.WriteRawMessage(this);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void IBufferMessage.InternalWriteTo(ref WriteContext output) {
      // Each block writes a tag and then the value, in field-number order, only when the value
      // differs from its default. A tag is the field number shifted left by 3, ORed with the wire
      // type: 8 is field 1 with type 0 (varint), and 18 is field 2 with type 2 (length-delimited).
      if (Tp != GuildEditReq.Types.EditType.EditNone) {
        output.WriteRawTag(8);
        output.WriteEnum((int) Tp);
      }
      if (Announce.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Announce);
      }
      if (Name.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(Name);
      }
      if (icon_ != null) {
        // Sub-messages use length-delimited type 2 (34 = 4<<3|2), and WriteMessage puts the
        // sub-message's size before its bytes.
        output.WriteRawTag(34);
        output.WriteMessage(Icon);
      }
      if (right_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(Right);
      }
      if (IsCheck != false) {
        // Bool fields are varints (48 = 6<<3|0) holding 0 or 1, but only true is ever written here
        // because false is the default.
        output.WriteRawTag(48);
        output.WriteBool(IsCheck);
      }
      if (GuildId != 0L) {
        output.WriteRawTag(56);
        output.WriteInt64(GuildId);
      }
      if (Notice.Length != 0) {
        output.WriteRawTag(66);
        output.WriteString(Notice);
      }
      if (AutoAcceptApply != false) {
        output.WriteRawTag(72);
        output.WriteBool(AutoAcceptApply);
      }
      if (AutoCreateHelper != false) {
        output.WriteRawTag(80);
        output.WriteBool(AutoCreateHelper);
      }
      if (JoinLevelLimit != 0) {
        output.WriteRawTag(88);
        output.WriteInt32(JoinLevelLimit);
      }
      if (CantBeInvited != false) {
        output.WriteRawTag(96);
        output.WriteBool(CantBeInvited);
      }
      if (IsOpeRecruit != false) {
        output.WriteRawTag(104);
        output.WriteBool(IsOpeRecruit);
      }
      if (Language.Length != 0) {
        output.WriteRawTag(114);
        // Tag 114 is 14<<3|2, the language string as a length-delimited field.
        output.WriteString(Language);
      }
      // Unrecognized tags are written last, after all known fields, wherever they appeared in the
      // input.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must add up exactly the bytes that InternalWriteTo emits, testing the same conditions,
      // because the runtime relies on this count when it sizes output and length-prefixes nested
      // messages.
      int size = 0;
      if (Tp != GuildEditReq.Types.EditType.EditNone) {
        // The leading 1 is the tag byte: every field number here is below 16, so each tag fits in
        // one varint byte. For example, Tp = EditName (2) gives 1 + 1 = 2 bytes.
        size += 1 + CodedOutputStream.ComputeEnumSize((int) Tp);
      }
      if (Announce.Length != 0) {
        size += 1 + CodedOutputStream.ComputeStringSize(Announce);
      }
      if (Name.Length != 0) {
        size += 1 + CodedOutputStream.ComputeStringSize(Name);
      }
      if (icon_ != null) {
        size += 1 + CodedOutputStream.ComputeMessageSize(Icon);
      }
      if (right_ != null) {
        size += 1 + CodedOutputStream.ComputeMessageSize(Right);
      }
      if (IsCheck != false) {
        // A true bool always encodes as one tag byte plus the single byte 1.
        size += 1 + 1;
      }
      if (GuildId != 0L) {
        size += 1 + CodedOutputStream.ComputeInt64Size(GuildId);
      }
      if (Notice.Length != 0) {
        size += 1 + CodedOutputStream.ComputeStringSize(Notice);
      }
      if (AutoAcceptApply != false) {
        size += 1 + 1;
      }
      if (AutoCreateHelper != false) {
        size += 1 + 1;
      }
      if (JoinLevelLimit != 0) {
        // ComputeInt32Size gives 1 byte for values 1 to 127 and 10 bytes for any negative value,
        // matching the sign-extension in WriteInt32.
        size += 1 + CodedOutputStream.ComputeInt32Size(JoinLevelLimit);
      }
      if (CantBeInvited != false) {
        size += 1 + 1;
      }
      if (IsOpeRecruit != false) {
        size += 1 + 1;
      }
      if (Language.Length != 0) {
        size += 1 + CodedOutputStream.ComputeStringSize(Language);
      }
      if (_unknownFields != null) {
        // Adds the bytes of the unknown fields that InternalWriteTo appends at the end.
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(GuildEditReq other) {
      // A null source leaves this request unchanged.
      if (other == null) {
        return;
      }
      // Only non-default values overwrite, so a merge can set a field but can never reset one. For
      // example, merging a request whose IsCheck is false leaves this IsCheck true if it already
      // was true.
      if (other.Tp != GuildEditReq.Types.EditType.EditNone) {
        Tp = other.Tp;
      }
      if (other.Announce.Length != 0) {
        Announce = other.Announce;
      }
      if (other.Name.Length != 0) {
        Name = other.Name;
      }
      // The sub-message is merged field by field into the existing object, with a new one created
      // first when this side is null, instead of the reference being replaced.
      if (other.icon_ != null) {
        if (icon_ == null) {
          Icon = new GuildHeadIcon();
        }
        Icon.MergeFrom(other.Icon);
      }
      if (other.right_ != null) {
        if (right_ == null) {
          Right = new GuildOfficalRight();
        }
        Right.MergeFrom(other.Right);
      }
      if (other.IsCheck != false) {
        IsCheck = other.IsCheck;
      }
      if (other.GuildId != 0L) {
        GuildId = other.GuildId;
      }
      if (other.Notice.Length != 0) {
        Notice = other.Notice;
      }
      if (other.AutoAcceptApply != false) {
        AutoAcceptApply = other.AutoAcceptApply;
      }
      if (other.AutoCreateHelper != false) {
        AutoCreateHelper = other.AutoCreateHelper;
      }
      if (other.JoinLevelLimit != 0) {
        JoinLevelLimit = other.JoinLevelLimit;
      }
      if (other.CantBeInvited != false) {
        CantBeInvited = other.CantBeInvited;
      }
      if (other.IsOpeRecruit != false) {
        IsOpeRecruit = other.IsOpeRecruit;
      }
      if (other.Language.Length != 0) {
        Language = other.Language;
      }
      // Unknown fields from the source are added to this request's own set rather than replacing
      // it.
      _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input) {
      // Runtime entry point for parsing, which calls back into InternalMergeFrom; values read from
      // the stream are merged into the current ones without clearing them first.
      input.ReadRawMessage(this);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void IBufferMessage.InternalMergeFrom(ref ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks an end-group tag; returning here stops reading at the group's end when
      // this message is read as a group inside an enclosing one.
      if ((tag & 7) == 4) {
        return;
      }
      switch(tag) {
          default:
            // Any tag not listed below is stored instead of dropped, including a known field
            // number that arrives with an unexpected wire type.
            _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // The number is cast without a range check, so a value outside 0 to 10 is kept as an
            // unnamed EditType value.
            Tp = (GuildEditReq.Types.EditType) input.ReadEnum();
            break;
          }
          case 18: {
            // When a string or scalar tag appears more than once, each occurrence overwrites the
            // previous one, so the last one wins.
            Announce = input.ReadString();
            break;
          }
          case 26: {
            Name = input.ReadString();
            break;
          }
          case 34: {
            // A repeated message tag merges into the existing sub-message rather than replacing
            // it, matching MergeFrom(GuildEditReq).
            if (icon_ == null) {
              Icon = new GuildHeadIcon();
            }
            input.ReadMessage(Icon);
            break;
          }
          case 42: {
            if (right_ == null) {
              Right = new GuildOfficalRight();
            }
            input.ReadMessage(Right);
            break;
          }
          case 48: {
            IsCheck = input.ReadBool();
            break;
          }
          case 56: {
            GuildId = input.ReadInt64();
            break;
          }
          case 66: {
            Notice = input.ReadString();
            break;
          }
          case 72: {
            AutoAcceptApply = input.ReadBool();
            break;
          }
          case 80: {
            AutoCreateHelper = input.ReadBool();
            break;
          }
          case 88: {
            JoinLevelLimit = input.ReadInt32();
            break;
          }
          case 96: {
            CantBeInvited = input.ReadBool();
            break;
          }
          case 104: {
            IsOpeRecruit = input.ReadBool();
            break;
          }
          case 114: {
            Language = input.ReadString();
            break;
          }
        }
      }
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static class Types {
      /// <summary>
      /// Stored in Tp, where 0 is the default and is never written on the wire; OriginalName keeps
      /// the .proto spelling that JSON formatting and parsing use for these values.
      /// </summary>
      public enum EditType {
        /// <summary>No edit.</summary>
        [global::Google.Protobuf.Reflection.OriginalName("Edit_None")] EditNone = 0,
        /// <summary>Edit announcement.</summary>
        [global::Google.Protobuf.Reflection.OriginalName("Edit_Announce")] EditAnnounce = 1,
        /// <summary>Edit guild name.</summary>
        [global::Google.Protobuf.Reflection.OriginalName("Edit_Name")] EditName = 2,
        /// <summary>Edit head icon.</summary>
        [global::Google.Protobuf.Reflection.OriginalName("Edit_HeadIcon")] EditHeadIcon = 3,
        /// <summary>Edit official right.</summary>
        [global::Google.Protobuf.Reflection.OriginalName("Edit_OfficalRight")] EditOfficalRight = 4,
        /// <summary>Edit notice.</summary>
        [global::Google.Protobuf.Reflection.OriginalName("Edit_Notice")] EditNotice = 5,
        /// <summary>Edit auto-accept apply.</summary>
        [global::Google.Protobuf.Reflection.OriginalName("Edit_AutoAcceptApply")] EditAutoAcceptApply = 6,
        /// <summary>Edit auto-create helper.</summary>
        [global::Google.Protobuf.Reflection.OriginalName("Edit_AutoCreateHelper")] EditAutoCreateHelper = 7,
        /// <summary>Edit join level limit.</summary>
        [global::Google.Protobuf.Reflection.OriginalName("Edit_JoinLevelLimit")] EditJoinLevelLimit = 8,
        /// <summary>Edit can't be invited.</summary>
        [global::Google.Protobuf.Reflection.OriginalName("Edit_CantBeInvited")] EditCantBeInvited = 9,
        /// <summary>Edit recruit status.</summary>
        [global::Google.Protobuf.Reflection.OriginalName("Edit_Recruit")] EditRecruit = 10
      }
    }
  }
}
