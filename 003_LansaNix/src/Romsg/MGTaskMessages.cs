/*
 * Four protocol buffer message types carry task data: the result, task and goal count of a
 * triggered task event, a quest branch selection request and its response, and a task tracking
 * request. Each type holds plain fields and converts them to and from the protobuf wire format
 * through Google.Protobuf's buffer interfaces. WriteTo and MergeFrom(CodedInputStream) hand the
 * message to the stream, which calls back into InternalWriteTo and InternalMergeFrom.
 * CalculateSize must count exactly the bytes InternalWriteTo emits, because the length prefix of
 * the nested Req in SelectTaskQuestBranchResp is taken from it. Fields holding zero or null are
 * left out on write and ignored on merge.
 */
#nullable disable
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Romsg;

/// <summary>
/// The debugger shows each instance as the JSON diagnostic text from ToString, and nq drops the
/// surrounding quotes.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class TriggerTaskEventResp : pb::IMessage<TriggerTaskEventResp>, pb::IMessage, global::System.IEquatable<TriggerTaskEventResp>, pb::IDeepCloneable<TriggerTaskEventResp>, pb::IBufferMessage
{
	/// <summary>
	/// A single shared parser builds a fresh empty instance through this factory for every parse
	/// and then merges the input into it.
	/// </summary>
	private static readonly pb::MessageParser<TriggerTaskEventResp> _parser = new pb::MessageParser<TriggerTaskEventResp>(() => new TriggerTaskEventResp());
	/// <summary>
	/// Stays null until a field with an unrecognised tag is read or merged in, so every use is
	/// null-checked and an empty message carries no unknown-field overhead.
	/// </summary>
	private pb::UnknownFieldSet _unknownFields;

	/// <summary>
	/// The field number and the wire type together make the tag used on the wire: field 1 with
	/// varint type 0 gives (1 &lt;&lt; 3) | 0 = 8, and fields 2 and 3 give 16 and 24.
	/// </summary>
	public const int ResultFieldNumber = 1;
	private int result_;

	public const int TaskIdFieldNumber = 2;
	private int taskId_;

	public const int GoalCountFieldNumber = 3;
	private int goalCount_;

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public static pb::MessageParser<TriggerTaskEventResp> Parser => _parser;

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public static pbr::MessageDescriptor Descriptor => MGTaskReflection.Descriptor.MessageTypes[19];

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	pbr::MessageDescriptor pb::IMessage.Descriptor => Descriptor;

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public TriggerTaskEventResp()
	{
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public TriggerTaskEventResp(TriggerTaskEventResp other) : this()
	{
		// The three ints are value copies and the unknown fields are cloned, so later merges into
		// the copy do not reach the original's unknown-field set.
		result_ = other.result_;
		taskId_ = other.taskId_;
		goalCount_ = other.goalCount_;
		_unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public TriggerTaskEventResp Clone() => new TriggerTaskEventResp(this);

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public int Result
	{
		get { return result_; }
		set { result_ = value; }
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public int TaskId
	{
		get { return taskId_; }
		set { taskId_ = value; }
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public int GoalCount
	{
		get { return goalCount_; }
		set { goalCount_ = value; }
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override bool Equals(object other) => Equals(other as TriggerTaskEventResp);

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool Equals(TriggerTaskEventResp other)
	{
		// A null argument is never equal, and the same reference is equal without comparing
		// fields.
		if (ReferenceEquals(other, null)) return false;
		if (ReferenceEquals(other, this)) return true;
		if (Result != other.Result) return false;
		if (TaskId != other.TaskId) return false;
		if (GoalCount != other.GoalCount) return false;
		// Unknown fields take part in equality, so two messages with the same three known values
		// differ if only one carried unrecognised data.
		return Equals(_unknownFields, other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override int GetHashCode()
	{
		// XOR starts from 1 and skips zero fields, so an empty message hashes to 1. Int32 hashes
		// to its own value, so Result 3 with TaskId 3 gives 1 ^ 3 ^ 3 = 1, the same hash as an
		// empty message.
		int hash = 1;
		if (Result != 0) hash ^= Result.GetHashCode();
		if (TaskId != 0) hash ^= TaskId.GetHashCode();
		if (GoalCount != 0) hash ^= GoalCount.GetHashCode();
		if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
		return hash;
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override string ToString() => pb::JsonFormatter.ToDiagnosticString(this);

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void WriteTo(pb::CodedOutputStream output) => output.WriteRawMessage(this);

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
	{
		// Fields are written in field-number order, and a zero value writes nothing, so a reader
		// that finds a field missing sees 0 for it.
		if (Result != 0)
		{
			output.WriteRawTag(8);
			output.WriteInt32(Result);
		}
		if (TaskId != 0)
		{
			output.WriteRawTag(16);
			output.WriteInt32(TaskId);
		}
		if (GoalCount != 0)
		{
			output.WriteRawTag(24);
			output.WriteInt32(GoalCount);
		}
		// Unrecognised fields read earlier are written back after the known ones, so data from a
		// newer sender survives a read and a rewrite.
		_unknownFields?.WriteTo(ref output);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public int CalculateSize()
	{
		int size = 0;
		// Each present field costs one tag byte plus its varint. Result 5 gives 1 + 1 = 2 bytes,
		// while Result -1 gives 1 + 10 = 11, because a negative int32 is sign-extended to a
		// ten-byte varint.
		if (Result != 0) size += 1 + pb::CodedOutputStream.ComputeInt32Size(Result);
		if (TaskId != 0) size += 1 + pb::CodedOutputStream.ComputeInt32Size(TaskId);
		if (GoalCount != 0) size += 1 + pb::CodedOutputStream.ComputeInt32Size(GoalCount);
		if (_unknownFields != null) size += _unknownFields.CalculateSize();
		return size;
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void MergeFrom(TriggerTaskEventResp other)
	{
		// Merging a null message changes nothing.
		if (other == null) return;
		// A zero in the source counts as absent and never overwrites, so a merge cannot reset
		// Result, TaskId or GoalCount to zero.
		if (other.Result != 0) Result = other.Result;
		if (other.TaskId != 0) TaskId = other.TaskId;
		if (other.GoalCount != 0) GoalCount = other.GoalCount;
		// Unknown fields from both messages are combined rather than replaced.
		_unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void MergeFrom(pb::CodedInputStream input) => input.ReadRawMessage(this);

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
	{
		uint tag;
		// ReadTag gives 0 once the input or the current length limit is exhausted, which ends the
		// loop.
		while ((tag = input.ReadTag()) != 0)
		{
			// Wire type 4 marks the end of a group, so parsing stops there and control returns to
			// the reader that opened the group.
			if ((tag & 7) == 4) return;
			// The switch matches the whole tag, so field 1 sent with any wire type other than
			// varint falls to the default branch and is kept as unknown data instead of filling
			// Result.
			switch (tag)
			{
				case 8:
					// If a field appears more than once, the last value read wins.
					Result = input.ReadInt32();
					break;
				case 16:
					TaskId = input.ReadInt32();
					break;
				case 24:
					GoalCount = input.ReadInt32();
					break;
				default:
					// Unrecognised tags have their whole field consumed and stored, which keeps
					// the stream aligned on the next tag.
					_unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
					break;
			}
		}
	}
}

/// <summary>
/// Carries a single 64-bit branch id as field 1.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class SelectTaskQuestBranchReq : pb::IMessage<SelectTaskQuestBranchReq>, pb::IMessage, global::System.IEquatable<SelectTaskQuestBranchReq>, pb::IDeepCloneable<SelectTaskQuestBranchReq>, pb::IBufferMessage
{
	private static readonly pb::MessageParser<SelectTaskQuestBranchReq> _parser = new pb::MessageParser<SelectTaskQuestBranchReq>(() => new SelectTaskQuestBranchReq());
	private pb::UnknownFieldSet _unknownFields;

	public const int BranchIdFieldNumber = 1;
	/// <summary>
	/// A 64-bit value: with the same field number, a 32-bit field would write a different Compute
	/// size for large values.
	/// </summary>
	private long branchId_;

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public static pb::MessageParser<SelectTaskQuestBranchReq> Parser => _parser;

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public static pbr::MessageDescriptor Descriptor => MGTaskReflection.Descriptor.MessageTypes[20];

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	pbr::MessageDescriptor pb::IMessage.Descriptor => Descriptor;

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public SelectTaskQuestBranchReq()
	{
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public SelectTaskQuestBranchReq(SelectTaskQuestBranchReq other) : this()
	{
		// The id is a value copy, and only the unknown-field set needs cloning.
		branchId_ = other.branchId_;
		_unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public SelectTaskQuestBranchReq Clone() => new SelectTaskQuestBranchReq(this);

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public long BranchId
	{
		get { return branchId_; }
		set { branchId_ = value; }
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override bool Equals(object other) => Equals(other as SelectTaskQuestBranchReq);

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool Equals(SelectTaskQuestBranchReq other)
	{
		if (ReferenceEquals(other, null)) return false;
		if (ReferenceEquals(other, this)) return true;
		if (BranchId != other.BranchId) return false;
		return Equals(_unknownFields, other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override int GetHashCode()
	{
		int hash = 1;
		// Int64 hashing folds the high and low 32-bit halves together, and a zero id is skipped,
		// so an empty request hashes to 1.
		if (BranchId != 0L) hash ^= BranchId.GetHashCode();
		if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
		return hash;
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override string ToString() => pb::JsonFormatter.ToDiagnosticString(this);

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void WriteTo(pb::CodedOutputStream output) => output.WriteRawMessage(this);

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
	{
		if (BranchId != 0L)
		{
			output.WriteRawTag(8);
			// Varint length grows with magnitude: BranchId 300 takes two bytes, and any negative
			// id takes ten.
			output.WriteInt64(BranchId);
		}
		_unknownFields?.WriteTo(ref output);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public int CalculateSize()
	{
		int size = 0;
		// BranchId 300 gives 1 tag byte + 2 varint bytes = 3, which matches what InternalWriteTo
		// emits.
		if (BranchId != 0L) size += 1 + pb::CodedOutputStream.ComputeInt64Size(BranchId);
		if (_unknownFields != null) size += _unknownFields.CalculateSize();
		return size;
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void MergeFrom(SelectTaskQuestBranchReq other)
	{
		if (other == null) return;
		// A zero id in the source never replaces a nonzero id here.
		if (other.BranchId != 0L) BranchId = other.BranchId;
		_unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void MergeFrom(pb::CodedInputStream input) => input.ReadRawMessage(this);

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
				case 8:
					// Tag 8 is field 1 as a varint, and a repeated occurrence overwrites the
					// earlier id.
					BranchId = input.ReadInt64();
					break;
				default:
					_unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
					break;
			}
		}
	}
}

/// <summary>
/// Wraps a SelectTaskQuestBranchReq as embedded message field 1.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class SelectTaskQuestBranchResp : pb::IMessage<SelectTaskQuestBranchResp>, pb::IMessage, global::System.IEquatable<SelectTaskQuestBranchResp>, pb::IDeepCloneable<SelectTaskQuestBranchResp>, pb::IBufferMessage
{
	private static readonly pb::MessageParser<SelectTaskQuestBranchResp> _parser = new pb::MessageParser<SelectTaskQuestBranchResp>(() => new SelectTaskQuestBranchResp());
	private pb::UnknownFieldSet _unknownFields;

	public const int ReqFieldNumber = 1;
	/// <summary>
	/// Null means the field is absent, and the getter returns null rather than creating an empty
	/// request.
	/// </summary>
	private SelectTaskQuestBranchReq req_;

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public static pb::MessageParser<SelectTaskQuestBranchResp> Parser => _parser;

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public static pbr::MessageDescriptor Descriptor => MGTaskReflection.Descriptor.MessageTypes[21];

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	pbr::MessageDescriptor pb::IMessage.Descriptor => Descriptor;

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public SelectTaskQuestBranchResp()
	{
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public SelectTaskQuestBranchResp(SelectTaskQuestBranchResp other) : this()
	{
		// Req is deep-cloned, so editing BranchId on the copy leaves the original's request
		// untouched.
		req_ = other.req_?.Clone();
		_unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public SelectTaskQuestBranchResp Clone() => new SelectTaskQuestBranchResp(this);

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public SelectTaskQuestBranchReq Req
	{
		get { return req_; }
		set { req_ = value; }
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override bool Equals(object other) => Equals(other as SelectTaskQuestBranchResp);

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool Equals(SelectTaskQuestBranchResp other)
	{
		if (ReferenceEquals(other, null)) return false;
		if (ReferenceEquals(other, this)) return true;
		// Static object.Equals treats two null requests as equal and a single null as unequal,
		// then falls back to the request's own field-by-field Equals.
		if (!Equals(Req, other.Req)) return false;
		return Equals(_unknownFields, other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override int GetHashCode()
	{
		int hash = 1;
		// The nested request's hash counts only when it is present, so an empty but non-null Req
		// still changes the hash from 1.
		if (req_ != null) hash ^= Req.GetHashCode();
		if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
		return hash;
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override string ToString() => pb::JsonFormatter.ToDiagnosticString(this);

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void WriteTo(pb::CodedOutputStream output) => output.WriteRawMessage(this);

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
	{
		if (req_ != null)
		{
			// Tag 10 is field 1 with length-delimited type 2, that is (1 << 3) | 2, and
			// WriteMessage writes the request's size before its bytes.
			output.WriteRawTag(10);
			output.WriteMessage(Req);
		}
		_unknownFields?.WriteTo(ref output);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public int CalculateSize()
	{
		int size = 0;
		// This size covers the tag, the length prefix and the body. A Req with BranchId 5 has a
		// 2-byte body and a 1-byte prefix, so 1 + 1 + 2 = 4. A present but empty Req still costs 2
		// bytes.
		if (req_ != null) size += 1 + pb::CodedOutputStream.ComputeMessageSize(Req);
		if (_unknownFields != null) size += _unknownFields.CalculateSize();
		return size;
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void MergeFrom(SelectTaskQuestBranchResp other)
	{
		if (other == null) return;
		if (other.req_ != null)
		{
			// The source request is merged into the existing one rather than replacing it, so a
			// local BranchId 7 survives when the source's Req has BranchId 0.
			if (req_ == null) Req = new SelectTaskQuestBranchReq();
			Req.MergeFrom(other.Req);
		}
		_unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void MergeFrom(pb::CodedInputStream input) => input.ReadRawMessage(this);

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
				case 10:
					// ReadMessage merges into any Req already present, so two occurrences of field
					// 1 combine, and the later nonzero BranchId wins.
					if (req_ == null) Req = new SelectTaskQuestBranchReq();
					input.ReadMessage(Req);
					break;
				default:
					_unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
					break;
			}
		}
	}
}

/// <summary>
/// Carries a single 64-bit task id as field 1.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class TaskTrackReq : pb::IMessage<TaskTrackReq>, pb::IMessage, global::System.IEquatable<TaskTrackReq>, pb::IDeepCloneable<TaskTrackReq>, pb::IBufferMessage
{
	private static readonly pb::MessageParser<TaskTrackReq> _parser = new pb::MessageParser<TaskTrackReq>(() => new TaskTrackReq());
	private pb::UnknownFieldSet _unknownFields;

	public const int TaskIdFieldNumber = 1;
	/// <summary>
	/// Stored as a long, so ids beyond the 32-bit range round-trip here.
	/// </summary>
	private long taskId_;

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public static pb::MessageParser<TaskTrackReq> Parser => _parser;

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public static pbr::MessageDescriptor Descriptor => MGTaskReflection.Descriptor.MessageTypes[22];

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	pbr::MessageDescriptor pb::IMessage.Descriptor => Descriptor;

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public TaskTrackReq()
	{
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public TaskTrackReq(TaskTrackReq other) : this()
	{
		// Copies the id by value and clones the unknown fields, giving the copy its own state.
		taskId_ = other.taskId_;
		_unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public TaskTrackReq Clone() => new TaskTrackReq(this);

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public long TaskId
	{
		get { return taskId_; }
		set { taskId_ = value; }
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override bool Equals(object other) => Equals(other as TaskTrackReq);

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool Equals(TaskTrackReq other)
	{
		if (ReferenceEquals(other, null)) return false;
		if (ReferenceEquals(other, this)) return true;
		// Equal only when the ids match and the unknown-field sets match too.
		if (TaskId != other.TaskId) return false;
		return Equals(_unknownFields, other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override int GetHashCode()
	{
		int hash = 1;
		// A zero id adds nothing, so the hash of a default request depends only on its unknown
		// fields.
		if (TaskId != 0L) hash ^= TaskId.GetHashCode();
		if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
		return hash;
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override string ToString() => pb::JsonFormatter.ToDiagnosticString(this);

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void WriteTo(pb::CodedOutputStream output) => output.WriteRawMessage(this);

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
	{
		if (TaskId != 0L)
		{
			output.WriteRawTag(8);
			// Omitted when zero, so an id of 0 cannot be told apart from no id on the wire.
			output.WriteInt64(TaskId);
		}
		_unknownFields?.WriteTo(ref output);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public int CalculateSize()
	{
		int size = 0;
		// TaskId 1 takes 1 + 1 = 2 bytes, and TaskId -1 takes 1 + 10 = 11.
		if (TaskId != 0L) size += 1 + pb::CodedOutputStream.ComputeInt64Size(TaskId);
		if (_unknownFields != null) size += _unknownFields.CalculateSize();
		return size;
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void MergeFrom(TaskTrackReq other)
	{
		if (other == null) return;
		// Merging keeps the current id whenever the source id is 0.
		if (other.TaskId != 0L) TaskId = other.TaskId;
		_unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void MergeFrom(pb::CodedInputStream input) => input.ReadRawMessage(this);

	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
	{
		uint tag;
		while ((tag = input.ReadTag()) != 0)
		{
			// A group end tag stops parsing without consuming more input.
			if ((tag & 7) == 4) return;
			switch (tag)
			{
				case 8:
					// Only tag 8, which is field 1 as a varint, sets the id, and any other
					// encoding of field 1 is kept as unknown data.
					TaskId = input.ReadInt64();
					break;
				default:
					_unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
					break;
			}
		}
	}
}
