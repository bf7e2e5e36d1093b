/*
 * Holds a two-integer protobuf message, a result code and a book id, and converts it to and from
 * the protobuf wire format. Reads go through Parser or MergeFrom(CodedInputStream), which hand off
 * to InternalMergeFrom. Writes go through WriteTo, which hands off to InternalWriteTo, and
 * CalculateSize counts the bytes of that same encoding. Fields equal to zero are neither written
 * nor counted. Unrecognised tags are kept in _unknownFields, so they survive a parse followed by a
 * re-serialise.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Romsg;

[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed partial class LibraryClaimBookRewardResp : pb::IMessage<LibraryClaimBookRewardResp>
    , pb::IBufferMessage {
  /// <summary>
  /// One shared parser serves every caller; its factory makes a fresh empty instance for each
  /// parse.
  /// </summary>
  private static readonly pb::MessageParser<LibraryClaimBookRewardResp> _parser = new pb::MessageParser<LibraryClaimBookRewardResp>(() => new LibraryClaimBookRewardResp());
  /// <summary>
  /// Holds wire fields that match no case in InternalMergeFrom; it stays null until such a field
  /// arrives, and every user checks for null first.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<LibraryClaimBookRewardResp> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
      // Index 0 ties this class to the first message in the library file descriptor, so it must
      // match the message's position there.
      get { return global::Romsg.MGLibraryReflection.Descriptor.MessageTypes[0]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public LibraryClaimBookRewardResp() {
    // C# removes this call when the partial method below has no implementing declaration.
    OnConstruction();
  }

  partial void OnConstruction();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public LibraryClaimBookRewardResp(LibraryClaimBookRewardResp other) : this() {
    // Both fields are ints, so plain assignment gives an independent copy; unknown fields are
    // cloned rather than shared.
    result_ = other.result_;
    bookId_ = other.bookId_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public LibraryClaimBookRewardResp Clone() {
    return new LibraryClaimBookRewardResp(this);
  }

  /// <summary>Field number for the "result" field.</summary>
  public const int ResultFieldNumber = 1;
  private int result_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int Result {
    get { return result_; }
    set {
      result_ = value;
    }
  }

  /// <summary>Field number for the "bookID" field.</summary>
  public const int BookIdFieldNumber = 2;
  private int bookId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int BookId {
    get { return bookId_; }
    set {
      bookId_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    // A different type becomes null through as, which the typed overload treats as unequal.
    return Equals(other as LibraryClaimBookRewardResp);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(LibraryClaimBookRewardResp other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Known fields compare first and unknown fields last, so two messages that differ only in
    // preserved unknown data are unequal.
    if (Result != other.Result) return false;
    if (BookId != other.BookId) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Zero fields are skipped, matching the rule that zero is not sent; a default message with no
    // unknown fields hashes to 1.
    int hash = 1;
    if (Result != 0) hash ^= Result.GetHashCode();
    if (BookId != 0) hash ^= BookId.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    // Gives the diagnostic JSON form that the DebuggerDisplay attribute also shows.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // WriteRawMessage routes back into InternalWriteTo below through IBufferMessage.
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Tag 8 is field 1 with wire type 0 (varint), 1 << 3 | 0; a zero Result is omitted, so readers
    // see the default.
    if (Result != 0) {
      output.WriteRawTag(8);
      output.WriteInt32(Result);
    }
    if (BookId != 0) {
      // Tag 16 is field 2 with wire type 0, 2 << 3 | 0.
      output.WriteRawTag(16);
      output.WriteInt32(BookId);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    if (Result != 0) {
      // One tag byte plus the varint length: Result 5 costs 1 + 1 = 2 bytes, BookId 300 costs 1 +
      // 2 = 3, and a negative value costs 1 + 10 = 11 because negatives are sign-extended to 64
      // bits.
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Result);
    }
    if (BookId != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(BookId);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(LibraryClaimBookRewardResp other) {
    if (other == null) {
      return;
    }
    // Only non-zero values overwrite, so a zero in other never clears a value already set here.
    if (other.Result != 0) {
      Result = other.Result;
    }
    if (other.BookId != 0) {
      BookId = other.BookId;
    }
    // Unknown fields from other are added to this message's set, which is created if it was null.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // Fields read here overwrite current values, so parsing into an existing instance merges into
    // it.
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at end of input, which ends the loop.
    while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag other than 8 and 16 lands here, including a known field number sent with
            // another wire type, and is stored rather than dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // A repeated tag overwrites the earlier value, so the last value read wins.
            Result = input.ReadInt32();
            break;
          }
          case 16: {
            BookId = input.ReadInt32();
            break;
          }
      }
    }
  }
}
