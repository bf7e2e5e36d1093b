/*
 * Defines four protobuf message types about player combat: a fight-status notice, a notice with
 * lists of enemy ids to add and remove, a notice with one enemy id to add and one to remove, and
 * an enemy-lock request. Each class keeps its fields in private backing fields. Serialization goes
 * through Google.Protobuf's buffer path: WriteTo hands off to InternalWriteTo, and
 * MergeFrom(CodedInputStream) hands off to InternalMergeFrom. CalculateSize uses the same rule of
 * skipping default values. Tags with no matching case are kept in an UnknownFieldSet and written
 * back out, and equality, hashing, cloning and merging all include that set.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Romsg;

/// <summary>
/// Carries a player id (field 1, int64) and an EFightStatus (field 2, enum), both varint-encoded. A
/// field holding zero is left off the wire, so a parsed message cannot tell an unset field from one
/// set to zero.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class PlayerFightStatusNotify : pb::IMessage<PlayerFightStatusNotify>, pb::IBufferMessage
{
	/// <summary>
	/// One parser is shared by every parse of this type. Its factory makes an empty instance each
	/// time, which InternalMergeFrom then fills.
	/// </summary>
	private static readonly pb::MessageParser<PlayerFightStatusNotify> _parser = new pb::MessageParser<PlayerFightStatusNotify>(() => new PlayerFightStatusNotify());
	/// <summary>
	/// Stays null until a parse meets a tag this class has no case for, which is why each method
	/// checks it for null before use.
	/// </summary>
	private pb::UnknownFieldSet _unknownFields;

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public static pb::MessageParser<PlayerFightStatusNotify> Parser => _parser;

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public static pbr::MessageDescriptor Descriptor => MGPlayerReflection.Descriptor.MessageTypes[17];

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	pbr::MessageDescriptor pb::IMessage.Descriptor => Descriptor;

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public PlayerFightStatusNotify()
	{
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public PlayerFightStatusNotify(PlayerFightStatusNotify other) : this()
	{
		playerId_ = other.playerId_;
		status_ = other.status_;
		_unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public PlayerFightStatusNotify Clone() => new PlayerFightStatusNotify(this);

	/// <summary>
	/// Field number 1 with wire type 0 (varint) forms the tag 8, which is (1 &lt;&lt; 3) | 0 and is
	/// used in both InternalWriteTo and the parse switch.
	/// </summary>
	public const int PlayerIdFieldNumber = 1;
	private long playerId_;

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public long PlayerId
	{
		get { return playerId_; }
		set { playerId_ = value; }
	}

	/// <summary>
	/// Field number 2 with varint wire type gives the tag 16, which is (2 &lt;&lt; 3) | 0.
	/// </summary>
	public const int StatusFieldNumber = 2;
	private global::Romsg.EFightStatus status_;

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public global::Romsg.EFightStatus Status
	{
		get { return status_; }
		set { status_ = value; }
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override bool Equals(object other) => Equals(other as PlayerFightStatusNotify);

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool Equals(PlayerFightStatusNotify other)
	{
		// Null is never equal, and the same reference is equal without comparing any fields.
		if (ReferenceEquals(other, null)) return false;
		if (ReferenceEquals(other, this)) return true;
		if (PlayerId != other.PlayerId) return false;
		if (Status != other.Status) return false;
		// object.Equals treats two null sets as equal and a null set against a non-null one as
		// unequal. As a result, an extra unknown field alone makes two messages differ.
		return Equals(_unknownFields, other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override int GetHashCode()
	{
		// Starts at 1 and XORs in the hash of each non-default field. Zero fields are skipped, so
		// they add nothing, just as they add nothing on the wire.
		int hash = 1;
		if (PlayerId != 0L) hash ^= PlayerId.GetHashCode();
		if (Status != default) hash ^= Status.GetHashCode();
		if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
		return hash;
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override string ToString() => pb::JsonFormatter.ToDiagnosticString(this);

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void WriteTo(pb::CodedOutputStream output)
	{
		// WriteRawMessage reaches InternalWriteTo through the IBufferMessage interface.
		output.WriteRawMessage(this);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
	{
		// Zero is the proto3 default and is skipped; the reader gets 0 for an absent field anyway.
		if (PlayerId != 0L)
		{
			// For PlayerId 300 this writes 0x08, then the varint bytes 0xAC 0x02. A negative id
			// takes ten varint bytes.
			output.WriteRawTag(8);
			output.WriteInt64(PlayerId);
		}
		if (Status != default)
		{
			output.WriteRawTag(16);
			// The enum goes out as its int value in varint form. A negative value is sign-extended
			// and takes ten bytes.
			output.WriteEnum((int)Status);
		}
		if (_unknownFields != null)
		{
			// Unknown fields are written after all known fields.
			_unknownFields.WriteTo(ref output);
		}
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public int CalculateSize()
	{
		// Must mirror InternalWriteTo field by field. The 1 added per field is the tag, which fits
		// in one byte because 8 and 16 are both below 128. Example: PlayerId 300 and Status 0 give
		// 1 + 2 = 3.
		int size = 0;
		if (PlayerId != 0L) size += 1 + pb::CodedOutputStream.ComputeInt64Size(PlayerId);
		if (Status != default) size += 1 + pb::CodedOutputStream.ComputeEnumSize((int)Status);
		if (_unknownFields != null) size += _unknownFields.CalculateSize();
		return size;
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void MergeFrom(PlayerFightStatusNotify other)
	{
		// A null source leaves this message unchanged.
		if (other == null) return;
		// Only non-zero values overwrite. Merging a source whose PlayerId is 0 keeps the current
		// PlayerId rather than clearing it.
		if (other.PlayerId != 0L) PlayerId = other.PlayerId;
		if (other.Status != default) Status = other.Status;
		// Unknown fields from both messages are combined, not replaced.
		_unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void MergeFrom(pb::CodedInputStream input)
	{
		// Fills this instance from the stream. Values already set are overwritten by any later
		// values read for the same field.
		input.ReadRawMessage(this);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
	{
		uint tag;
		// ReadTag returns 0 at the end of the input, which ends the loop.
		while ((tag = input.ReadTag()) != 0)
		{
			// Wire type 4 is an end-group tag. Returning here lets this message be read when it is
			// embedded as a group inside another message.
			if ((tag & 7) == 4) return;
			switch (tag)
			{
				case 8:
					PlayerId = input.ReadInt64();
					break;
				case 16:
					// Any int is cast without checking, so a number not defined in EFightStatus is
					// kept as it is.
					Status = (global::Romsg.EFightStatus)input.ReadEnum();
					break;
				default:
					// Any other tag goes here, including field 1 or 2 sent with an unexpected wire
					// type, and is stored rather than dropped.
					_unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
					break;
			}
		}
	}
}

/// <summary>
/// Carries two lists of int64 enemy ids: AddEnemyList is field 1 and RemoveEnemyList is field 2.
/// The lists are never null, are written in packed form, and an empty list writes nothing.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class PlayerBeHatredNotify : pb::IMessage<PlayerBeHatredNotify>, pb::IBufferMessage
{
	private static readonly pb::MessageParser<PlayerBeHatredNotify> _parser = new pb::MessageParser<PlayerBeHatredNotify>(() => new PlayerBeHatredNotify());
	private pb::UnknownFieldSet _unknownFields;

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public static pb::MessageParser<PlayerBeHatredNotify> Parser => _parser;

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public static pbr::MessageDescriptor Descriptor => MGPlayerReflection.Descriptor.MessageTypes[18];

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	pbr::MessageDescriptor pb::IMessage.Descriptor => Descriptor;

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public PlayerBeHatredNotify()
	{
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public PlayerBeHatredNotify(PlayerBeHatredNotify other) : this()
	{
		// RepeatedField.Clone copies the elements, so edits to the copy's lists do not reach the
		// original.
		addEnemyList_ = other.addEnemyList_.Clone();
		removeEnemyList_ = other.removeEnemyList_.Clone();
		_unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public PlayerBeHatredNotify Clone() => new PlayerBeHatredNotify(this);

	public const int AddEnemyListFieldNumber = 1;
	/// <summary>
	/// Tag 10 is field 1 with wire type 2. The list is written packed: one tag, a byte-length
	/// varint, then the values as varints back to back.
	/// </summary>
	private static readonly pb::FieldCodec<long> _repeated_addEnemyList_codec = pb::FieldCodec.ForInt64(10);
	/// <summary>
	/// Readonly and created with the message. Callers change the list through AddEnemyList and
	/// cannot replace it.
	/// </summary>
	private readonly pbc::RepeatedField<long> addEnemyList_ = new pbc::RepeatedField<long>();

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public pbc::RepeatedField<long> AddEnemyList => addEnemyList_;

	public const int RemoveEnemyListFieldNumber = 2;
	/// <summary>
	/// Tag 18 is field 2 in packed form, laid out the same way as the add list.
	/// </summary>
	private static readonly pb::FieldCodec<long> _repeated_removeEnemyList_codec = pb::FieldCodec.ForInt64(18);
	private readonly pbc::RepeatedField<long> removeEnemyList_ = new pbc::RepeatedField<long>();

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public pbc::RepeatedField<long> RemoveEnemyList => removeEnemyList_;

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override bool Equals(object other) => Equals(other as PlayerBeHatredNotify);

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool Equals(PlayerBeHatredNotify other)
	{
		if (ReferenceEquals(other, null)) return false;
		if (ReferenceEquals(other, this)) return true;
		// Lists are compared by count and element order, so [1, 2] and [2, 1] are not equal.
		if (!addEnemyList_.Equals(other.addEnemyList_)) return false;
		if (!removeEnemyList_.Equals(other.removeEnemyList_)) return false;
		return Equals(_unknownFields, other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override int GetHashCode()
	{
		int hash = 1;
		// Lists are hashed even when empty; repeated fields have no default check.
		hash ^= addEnemyList_.GetHashCode();
		hash ^= removeEnemyList_.GetHashCode();
		if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
		return hash;
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override string ToString() => pb::JsonFormatter.ToDiagnosticString(this);

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void WriteTo(pb::CodedOutputStream output)
	{
		output.WriteRawMessage(this);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
	{
		// The add list is written before the remove list. A packed codec emits nothing for an
		// empty list.
		addEnemyList_.WriteTo(ref output, _repeated_addEnemyList_codec);
		removeEnemyList_.WriteTo(ref output, _repeated_removeEnemyList_codec);
		if (_unknownFields != null)
		{
			_unknownFields.WriteTo(ref output);
		}
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public int CalculateSize()
	{
		int size = 0;
		// For AddEnemyList [1, 300] the payload is 1 + 2 = 3 bytes. With 1 tag byte and 1 length
		// byte, the field costs 5 bytes.
		size += addEnemyList_.CalculateSize(_repeated_addEnemyList_codec);
		size += removeEnemyList_.CalculateSize(_repeated_removeEnemyList_codec);
		if (_unknownFields != null) size += _unknownFields.CalculateSize();
		return size;
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void MergeFrom(PlayerBeHatredNotify other)
	{
		if (other == null) return;
		// Appends the source's ids after the existing ones. Ids already present are added again,
		// not deduplicated.
		addEnemyList_.Add(other.addEnemyList_);
		removeEnemyList_.Add(other.removeEnemyList_);
		_unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void MergeFrom(pb::CodedInputStream input)
	{
		input.ReadRawMessage(this);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
	{
		uint tag;
		while ((tag = input.ReadTag()) != 0)
		{
			if ((tag & 7) == 4) return;
			switch (tag)
			{
				// Tag 8 carries one unpacked value and tag 10 a packed run. Both feed the same
				// list, so a sender may use either encoding.
				case 8:
				case 10:
					addEnemyList_.AddEntriesFrom(ref input, _repeated_addEnemyList_codec);
					break;
				// The same two encodings are accepted for field 2, as tags 16 and 18.
				case 16:
				case 18:
					removeEnemyList_.AddEntriesFrom(ref input, _repeated_removeEnemyList_codec);
					break;
				default:
					_unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
					break;
			}
		}
	}
}

/// <summary>
/// Uses the same two field numbers as the list notice, but each field holds a single int64. A
/// message therefore names at most one id to add and one to remove, and zero means the field is
/// absent.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class PlayerBeMonsterLockedNotify : pb::IMessage<PlayerBeMonsterLockedNotify>, pb::IBufferMessage
{
	private static readonly pb::MessageParser<PlayerBeMonsterLockedNotify> _parser = new pb::MessageParser<PlayerBeMonsterLockedNotify>(() => new PlayerBeMonsterLockedNotify());
	private pb::UnknownFieldSet _unknownFields;

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public static pb::MessageParser<PlayerBeMonsterLockedNotify> Parser => _parser;

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public static pbr::MessageDescriptor Descriptor => MGPlayerReflection.Descriptor.MessageTypes[19];

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	pbr::MessageDescriptor pb::IMessage.Descriptor => Descriptor;

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public PlayerBeMonsterLockedNotify()
	{
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public PlayerBeMonsterLockedNotify(PlayerBeMonsterLockedNotify other) : this()
	{
		addEnemy_ = other.addEnemy_;
		removeEnemy_ = other.removeEnemy_;
		_unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public PlayerBeMonsterLockedNotify Clone() => new PlayerBeMonsterLockedNotify(this);

	public const int AddEnemyFieldNumber = 1;
	private long addEnemy_;

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public long AddEnemy
	{
		get { return addEnemy_; }
		set { addEnemy_ = value; }
	}

	public const int RemoveEnemyFieldNumber = 2;
	private long removeEnemy_;

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public long RemoveEnemy
	{
		get { return removeEnemy_; }
		set { removeEnemy_ = value; }
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override bool Equals(object other) => Equals(other as PlayerBeMonsterLockedNotify);

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool Equals(PlayerBeMonsterLockedNotify other)
	{
		if (ReferenceEquals(other, null)) return false;
		if (ReferenceEquals(other, this)) return true;
		// Fields are compared in declaration order; the first difference ends the check.
		if (AddEnemy != other.AddEnemy) return false;
		if (RemoveEnemy != other.RemoveEnemy) return false;
		return Equals(_unknownFields, other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override int GetHashCode()
	{
		int hash = 1;
		if (AddEnemy != 0L) hash ^= AddEnemy.GetHashCode();
		if (RemoveEnemy != 0L) hash ^= RemoveEnemy.GetHashCode();
		if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
		return hash;
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override string ToString() => pb::JsonFormatter.ToDiagnosticString(this);

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void WriteTo(pb::CodedOutputStream output)
	{
		output.WriteRawMessage(this);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
	{
		// Each field is checked on its own, so a message can carry either field, both, or neither.
		if (AddEnemy != 0L)
		{
			output.WriteRawTag(8);
			output.WriteInt64(AddEnemy);
		}
		if (RemoveEnemy != 0L)
		{
			output.WriteRawTag(16);
			output.WriteInt64(RemoveEnemy);
		}
		if (_unknownFields != null)
		{
			_unknownFields.WriteTo(ref output);
		}
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public int CalculateSize()
	{
		int size = 0;
		// A negative id encodes as a ten-byte varint, so that field costs 11 bytes with its tag.
		if (AddEnemy != 0L) size += 1 + pb::CodedOutputStream.ComputeInt64Size(AddEnemy);
		if (RemoveEnemy != 0L) size += 1 + pb::CodedOutputStream.ComputeInt64Size(RemoveEnemy);
		if (_unknownFields != null) size += _unknownFields.CalculateSize();
		return size;
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void MergeFrom(PlayerBeMonsterLockedNotify other)
	{
		if (other == null) return;
		// Each field merges independently. A source with only RemoveEnemy set leaves AddEnemy
		// untouched.
		if (other.AddEnemy != 0L) AddEnemy = other.AddEnemy;
		if (other.RemoveEnemy != 0L) RemoveEnemy = other.RemoveEnemy;
		_unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void MergeFrom(pb::CodedInputStream input)
	{
		input.ReadRawMessage(this);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
	{
		uint tag;
		while ((tag = input.ReadTag()) != 0)
		{
			if ((tag & 7) == 4) return;
			switch (tag)
			{
				// If field 1 appears more than once, the last value read wins.
				case 8:
					AddEnemy = input.ReadInt64();
					break;
				case 16:
					RemoveEnemy = input.ReadInt64();
					break;
				default:
					_unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
					break;
			}
		}
	}
}

/// <summary>
/// A request carrying one int64 enemy id as field 1. An id of 0 is not written, so the receiver
/// cannot tell it from a request with no id.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class LockEnemyReq : pb::IMessage<LockEnemyReq>, pb::IBufferMessage
{
	private static readonly pb::MessageParser<LockEnemyReq> _parser = new pb::MessageParser<LockEnemyReq>(() => new LockEnemyReq());
	private pb::UnknownFieldSet _unknownFields;

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public static pb::MessageParser<LockEnemyReq> Parser => _parser;

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public static pbr::MessageDescriptor Descriptor => MGPlayerReflection.Descriptor.MessageTypes[20];

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	pbr::MessageDescriptor pb::IMessage.Descriptor => Descriptor;

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public LockEnemyReq()
	{
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public LockEnemyReq(LockEnemyReq other) : this()
	{
		enemyId_ = other.enemyId_;
		// Cloning the unknown fields keeps the copy independent of the original's set.
		_unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public LockEnemyReq Clone() => new LockEnemyReq(this);

	public const int EnemyIdFieldNumber = 1;
	private long enemyId_;

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public long EnemyId
	{
		get { return enemyId_; }
		set { enemyId_ = value; }
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override bool Equals(object other) => Equals(other as LockEnemyReq);

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool Equals(LockEnemyReq other)
	{
		if (ReferenceEquals(other, null)) return false;
		if (ReferenceEquals(other, this)) return true;
		if (EnemyId != other.EnemyId) return false;
		return Equals(_unknownFields, other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override int GetHashCode()
	{
		int hash = 1;
		// A zero EnemyId adds nothing, so a request with no fields and no unknown fields hashes to
		// 1.
		if (EnemyId != 0L) hash ^= EnemyId.GetHashCode();
		if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
		return hash;
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override string ToString() => pb::JsonFormatter.ToDiagnosticString(this);

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void WriteTo(pb::CodedOutputStream output)
	{
		output.WriteRawMessage(this);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
	{
		if (EnemyId != 0L)
		{
			// Tag 8 marks field 1 as a varint, matching case 8 in InternalMergeFrom.
			output.WriteRawTag(8);
			output.WriteInt64(EnemyId);
		}
		if (_unknownFields != null)
		{
			_unknownFields.WriteTo(ref output);
		}
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public int CalculateSize()
	{
		int size = 0;
		// EnemyId 1 gives 1 + 1 = 2 bytes. EnemyId 0 with no unknown fields gives 0, an empty
		// message.
		if (EnemyId != 0L) size += 1 + pb::CodedOutputStream.ComputeInt64Size(EnemyId);
		if (_unknownFields != null) size += _unknownFields.CalculateSize();
		return size;
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void MergeFrom(LockEnemyReq other)
	{
		if (other == null) return;
		// A source id of 0 does not clear the current EnemyId.
		if (other.EnemyId != 0L) EnemyId = other.EnemyId;
		_unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void MergeFrom(pb::CodedInputStream input)
	{
		input.ReadRawMessage(this);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
	{
		uint tag;
		while ((tag = input.ReadTag()) != 0)
		{
			// An end-group tag ends this message's fields when it is read as a group.
			if ((tag & 7) == 4) return;
			switch (tag)
			{
				case 8:
					// Repeated occurrences of field 1 overwrite each other, so the last one read
					// is kept.
					EnemyId = input.ReadInt64();
					break;
				default:
					// Tags other than 8 are kept as unknown fields and written back by
					// InternalWriteTo.
					_unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
					break;
			}
		}
	}
}
