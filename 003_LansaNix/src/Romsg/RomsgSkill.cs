/*
 * Defines three protobuf message types for skill plans: a rename request carrying a plan number
 * and name, its reply adding a result code, and a queue update request carrying a plan, an
 * operation, a queue index and a nested SkillData. In each class, WriteTo hands the message to
 * CodedOutputStream.WriteRawMessage, which calls back into InternalWriteTo, and
 * MergeFrom(CodedInputStream) goes through ReadRawMessage into InternalMergeFrom. CalculateSize
 * must predict exactly the bytes InternalWriteTo emits. Fields at their default value are neither
 * written nor merged, and tags a class does not recognise are kept in _unknownFields and written
 * back out after the known fields.
 */
using Google.Protobuf;
using Google.Protobuf.Reflection;
using System;
using System.Diagnostics;

namespace Romsg;

// 消息结构体
[DebuggerDisplay("{ToString(),nq}")]
public sealed class SkillPlanChangeNameReq : IMessage<SkillPlanChangeNameReq>, IMessage, IEquatable<SkillPlanChangeNameReq>, IDeepCloneable<SkillPlanChangeNameReq>, IBufferMessage {
    /// <summary>
    /// Stays null until a field with an unrecognised tag is read or merged in, which is why the
    /// hash, size and write paths each check it for null before use.
    /// </summary>
    private UnknownFieldSet _unknownFields;
    /// <summary>
    /// One shared parser per type; its factory supplies the empty instance that parsing then fills
    /// through MergeFrom.
    /// </summary>
    private static readonly MessageParser<SkillPlanChangeNameReq> _parser = new MessageParser<SkillPlanChangeNameReq>(() => new SkillPlanChangeNameReq());
    public const int PlanFieldNumber = 1;
    private int plan_;
    public const int NameFieldNumber = 2;
    private string name_ = "";   // 默认初始化为空字符串（proto3 规则）

    public static MessageParser<SkillPlanChangeNameReq> Parser => _parser;
    /// <summary>
    /// Index 0 ties this class to the first message in MGSkillGrowthReflection's list, so
    /// reordering that list would bind it to a different descriptor.
    /// </summary>
    public static MessageDescriptor Descriptor => MGSkillGrowthReflection.Descriptor.MessageTypes[0];
    MessageDescriptor IMessage.Descriptor => Descriptor;

    // 构造函数
    public SkillPlanChangeNameReq() { }

    /// <summary>
    /// Copy constructor behind Clone; the int and the immutable string can be assigned directly,
    /// while the unknown-field set goes through UnknownFieldSet.Clone so the copy does not share
    /// it.
    /// </summary>
    public SkillPlanChangeNameReq(SkillPlanChangeNameReq other) {
        plan_ = other.plan_;
        name_ = other.name_;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public SkillPlanChangeNameReq Clone()
    {
        return new SkillPlanChangeNameReq(this);
    }

    // 字段 plan（字段号 1，int32）
    public int Plan
    {
        get => plan_;
        set => plan_ = value;
    }

    // 字段 name（字段号 2，string）
    public string Name
    {
        get => name_;
        // Null is rejected here, which keeps name_ non-null so that the Name.Length checks in
        // hashing, writing, sizing and merging never dereference null.
        set => name_ = ProtoPreconditions.CheckNotNull(value, nameof(value));
    }

    // 相等性判断
    public override bool Equals(object other) => Equals(other as SkillPlanChangeNameReq);

    /// <summary>
    /// Compares each known field and then the unknown-field sets; the static object.Equals call
    /// treats two null sets as equal.
    /// </summary>
    public bool Equals(SkillPlanChangeNameReq other)
    {
        if (other == null) return false;
        if (ReferenceEquals(other, this)) return true;
        if (Plan != other.Plan) return false;
        if (Name != other.Name) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Starts at 1 and XORs in only non-default fields, so default fields add nothing; for example,
    /// Plan = 5 with an empty Name and no unknown fields gives 1 ^ 5 = 4.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 1;
        if (Plan != 0) hash ^= Plan.GetHashCode();
        if (Name.Length != 0) hash ^= Name.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    /// <summary>
    /// Also used by the DebuggerDisplay attribute, so the debugger shows the diagnostic JSON form.
    /// </summary>
    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    // 写入方法（序列化）
    public void WriteTo(CodedOutputStream output)
    {
        // WriteRawMessage dispatches to the IBufferMessage.InternalWriteTo below rather than
        // serialising the message itself.
        output.WriteRawMessage(this);
    }

    // 内部写入方法（严格遵循字段号、类型、wire_type）
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        // 字段 plan：int32，Tag = (1 << 3) | 0 = 8，写入 Tag=8，再写 int32
        if (Plan != 0)
        {
            // Fields go out in ascending field-number order, and each tag fits in a single raw
            // byte.
            output.WriteRawTag(8);
            output.WriteInt32(Plan);
        }

        // 字段 name：string，Tag = (2 << 3) | 2 = 18，写入 Tag=18，再写 string
        if (Name.Length != 0)
        {
            output.WriteRawTag(18);
            output.WriteString(Name);
        }

        // 写未知字段（兼容新版本）
        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    // 计算序列化后大小
    public int CalculateSize()
    {
        // Must agree byte for byte with InternalWriteTo; the leading 1 in each term is the
        // one-byte tag. For Plan = 300 and Name = "ab": 1 + 2 varint bytes = 3, plus 1 + (1 length
        // byte + 2 UTF-8 bytes) = 4, for a total of 7.
        int size = 0;

        if (Plan != 0)
        {
            // A negative int32 is sign-extended to a 10-byte varint, so Plan = -1 adds 11.
            size += 1 + CodedOutputStream.ComputeInt32Size(Plan);
        }

        if (Name.Length != 0)
        {
            size += 1 + CodedOutputStream.ComputeStringSize(Name);
        }

        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }

        return size;
    }

    // 合并消息
    public void MergeFrom(SkillPlanChangeNameReq other)
    {
        // A null source is ignored, and zero or empty source fields never overwrite this message's
        // values; for example, this Plan = 3 merged with other Plan = 0 stays 3.
        if (other == null) return;

        if (other.Plan != 0)
        {
            Plan = other.Plan;
        }

        if (other.Name.Length != 0)
        {
            Name = other.Name;
        }

        // Unknown fields from both messages are combined rather than replaced.
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    // 读取/反序列化
    public void MergeFrom(CodedInputStream input)
    {
        // ReadRawMessage dispatches to InternalMergeFrom below.
        input.ReadRawMessage(this);
    }

    // 内部读取方法（严格按字段号匹配 Tag，跳过未知字段）
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        // ReadTag returns 0 at the end of the input, which ends the loop; fields already present
        // keep their values unless the input sets them again.
        while ((tag = input.ReadTag()) != 0)
        {
            // The low three bits are the wire type, and 4 marks the end of a group (for example
            // tag 12 is field 1 with wire type 4). Returning without consuming further hands
            // control back to whatever parser opened the group.
            if ((tag & 7) == 4)
            {
                // 遇到 GroupEnd 直接返回（protobuf 3 无 groups，但需严格处理）
                return;
            }

            // The switch matches the whole tag, so both field number and wire type must agree;
            // field 1 arriving as length-delimited (tag 10) falls through to default and is kept
            // as unknown instead of being read as Plan.
            switch (tag)
            {
                // 字段 plan：Tag = 8（field=1, wire_type=0）
                case 8:
                    // If the tag repeats, the last value read wins.
                    Plan = input.ReadInt32();
                    break;

                // 字段 name：Tag = 18（field=2, wire_type=2）
                case 18:
                    Name = input.ReadString();
                    break;

                default:
                    // 未知字段：保留并跳过
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}

// 消息结构体
[DebuggerDisplay("{ToString(),nq}")]
public sealed class SkillPlanChangeNameResp : IMessage<SkillPlanChangeNameResp>, IMessage, IEquatable<SkillPlanChangeNameResp>, IDeepCloneable<SkillPlanChangeNameResp>, IBufferMessage {
    /// <summary>
    /// Holds unrecognised fields for round-tripping; null until one is seen.
    /// </summary>
    private UnknownFieldSet _unknownFields;
    private static readonly MessageParser<SkillPlanChangeNameResp> _parser = new MessageParser<SkillPlanChangeNameResp>(() => new SkillPlanChangeNameResp());
    public const int ResultFieldNumber = 1;
    private int result_;
    public const int PlanFieldNumber = 2;
    private int plan_;
    public const int NameFieldNumber = 3;
    private string name_ = "";   // 默认初始化为空字符串（proto3 规则）

    public static MessageParser<SkillPlanChangeNameResp> Parser => _parser;
    /// <summary>
    /// Index 1 places this reply right after the rename request, at index 15, in the descriptor's
    /// message list.
    /// </summary>
    public static MessageDescriptor Descriptor => MGSkillGrowthReflection.Descriptor.MessageTypes[1];
    /// <summary>
    /// Explicit interface member that forwards to the static descriptor at index 1.
    /// </summary>
    MessageDescriptor IMessage.Descriptor => Descriptor;

    // 构造函数
    public SkillPlanChangeNameResp() { }

    /// <summary>
    /// Copies the three scalar fields and clones the unknown-field set so the copy and the original
    /// do not share it.
    /// </summary>
    public SkillPlanChangeNameResp(SkillPlanChangeNameResp other) {
        result_ = other.result_;
        plan_ = other.plan_;
        name_ = other.name_;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public SkillPlanChangeNameResp Clone()
    {
        return new SkillPlanChangeNameResp(this);
    }

    // 字段 result（字段号 1，int32）
    public int Result
    {
        get => result_;
        set => result_ = value;
    }

    // 字段 plan（字段号 2，int32）
    public int Plan
    {
        get => plan_;
        set => plan_ = value;
    }

    // 字段 name（字段号 3，string）
    public string Name
    {
        get => name_;
        set => name_ = ProtoPreconditions.CheckNotNull(value, nameof(value));
    }

    // 相等性判断
    public override bool Equals(object other) => Equals(other as SkillPlanChangeNameResp);

    /// <summary>
    /// Result, Plan and Name must all match, and the unknown-field sets are compared last.
    /// </summary>
    public bool Equals(SkillPlanChangeNameResp other)
    {
        if (other == null) return false;
        if (ReferenceEquals(other, this)) return true;
        if (Result != other.Result) return false;
        if (Plan != other.Plan) return false;
        if (Name != other.Name) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Same XOR scheme as the request; Result = 2 and Plan = 7 with an empty name give 1 ^ 2 ^ 7 =
    /// 4.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 1;
        if (Result != 0) hash ^= Result.GetHashCode();
        if (Plan != 0) hash ^= Plan.GetHashCode();
        if (Name.Length != 0) hash ^= Name.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    // 写入方法（序列化）
    public void WriteTo(CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    // 内部写入方法（严格遵循字段号、类型、wire_type）
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        // 字段 result：int32，Tag = (1 << 3) | 0 = 8，写入 Tag=8，再写 int32
        if (Result != 0)
        {
            output.WriteRawTag(8);
            output.WriteInt32(Result);
        }

        // 字段 plan：int32，Tag = (2 << 3) | 0 = 16，写入 Tag=16，再写 int32
        if (Plan != 0)
        {
            output.WriteRawTag(16);
            output.WriteInt32(Plan);
        }

        // 字段 name：string，Tag = (3 << 3) | 2 = 26，写入 Tag=26，再写 string
        if (Name.Length != 0)
        {
            output.WriteRawTag(26);
            output.WriteString(Name);
        }

        // 写未知字段（兼容新版本）
        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    // 计算序列化后大小
    public int CalculateSize()
    {
        // Three tags, each one byte, plus the varint or length-prefixed payload for each
        // non-default field, plus the unknown fields.
        int size = 0;

        if (Result != 0)
        {
            size += 1 + CodedOutputStream.ComputeInt32Size(Result);
        }

        if (Plan != 0)
        {
            size += 1 + CodedOutputStream.ComputeInt32Size(Plan);
        }

        if (Name.Length != 0)
        {
            size += 1 + CodedOutputStream.ComputeStringSize(Name);
        }

        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }

        return size;
    }

    // 合并消息
    public void MergeFrom(SkillPlanChangeNameResp other)
    {
        // Each non-default field of the source overwrites this one; defaults in the source leave
        // existing values untouched.
        if (other == null) return;

        if (other.Result != 0)
        {
            Result = other.Result;
        }

        if (other.Plan != 0)
        {
            Plan = other.Plan;
        }

        if (other.Name.Length != 0)
        {
            Name = other.Name;
        }

        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    // 读取/反序列化
    public void MergeFrom(CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    // 内部读取方法（严格按字段号匹配 Tag，跳过未知字段）
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        // Loops until ReadTag returns 0 at the end of the input.
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4)
            {
                // 遇到 GroupEnd 直接返回（protobuf 3 无 groups，但需严格处理）
                return;
            }

            // Tags 8, 16 and 26 are field numbers 1 to 3 shifted left three bits, with wire type 0
            // for the ints and 2 for the string.
            switch (tag)
            {
                // 字段 result：Tag = 8（field=1, wire_type=0）
                case 8:
                    Result = input.ReadInt32();
                    break;

                // 字段 plan：Tag = 16（field=2, wire_type=0）
                case 16:
                    Plan = input.ReadInt32();
                    break;

                // 字段 name：Tag = 26（field=3, wire_type=2）
                case 26:
                    Name = input.ReadString();
                    break;

                // Covers any other tag, including a known field number sent with an unexpected
                // wire type.
                default:
                    // 未知字段：保留并跳过
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}

// 消息结构体
[DebuggerDisplay("{ToString(),nq}")]
public sealed class SkillQueueUpdateReq : IMessage<SkillQueueUpdateReq>, IMessage, IEquatable<SkillQueueUpdateReq>, IDeepCloneable<SkillQueueUpdateReq>, IBufferMessage {
    private UnknownFieldSet _unknownFields;
    private static readonly MessageParser<SkillQueueUpdateReq> _parser = new MessageParser<SkillQueueUpdateReq>(() => new SkillQueueUpdateReq());
    public const int PlanFieldNumber = 1;
    private int plan_;
    public const int OpTypeFieldNumber = 2;
    /// <summary>
    /// Stored as the enum type but written and read as a raw int, so the enum value 0 counts as
    /// "not set".
    /// </summary>
    private SkillLoadOperation opType_;
    public const int QueueIndexFieldNumber = 3;
    private int queueIndex_;
    public const int InfoFieldNumber = 4;
    /// <summary>
    /// Null means the nested message is absent, which is distinct from an empty SkillData that is
    /// present.
    /// </summary>
    private SkillData info_;

    public static MessageParser<SkillQueueUpdateReq> Parser => _parser;
    /// <summary>
    /// Index 4 is this message's position in MGSkillGrowthReflection's message list. Reordering
    /// the schema would make it point at a different message.
    /// </summary>
    public static MessageDescriptor Descriptor => MGSkillGrowthReflection.Descriptor.MessageTypes[4];
    MessageDescriptor IMessage.Descriptor => Descriptor;

    // 构造函数
    public SkillQueueUpdateReq() { }

    public SkillQueueUpdateReq(SkillQueueUpdateReq other) {
        plan_ = other.plan_;
        opType_ = other.opType_;
        queueIndex_ = other.queueIndex_;
        // The nested message is cloned rather than shared, so editing the copy's Info does not
        // touch the original.
        info_ = other.info_ != null ? other.info_.Clone() : null;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public SkillQueueUpdateReq Clone()
    {
        return new SkillQueueUpdateReq(this);
    }

    // 字段 plan（字段号 1，int32）
    public int Plan
    {
        get => plan_;
        set => plan_ = value;
    }

    // 字段 opType（字段号 2，枚举）
    public SkillLoadOperation OpType
    {
        get => opType_;
        set => opType_ = value;
    }

    // 字段 queueIndex（字段号 3，int32）
    public int QueueIndex
    {
        get => queueIndex_;
        set => queueIndex_ = value;
    }

    // 字段 info（字段号 4，消息类型）
    public SkillData Info
    {
        get => info_;
        // Unlike Name in the other classes, this setter accepts null, which clears the field so it
        // is not written.
        set => info_ = value;
    }

    // 相等性判断
    public override bool Equals(object other) => Equals(other as SkillQueueUpdateReq);

    public bool Equals(SkillQueueUpdateReq other)
    {
        if (other == null) return false;
        if (ReferenceEquals(other, this)) return true;
        if (Plan != other.Plan) return false;
        if (OpType != other.OpType) return false;
        if (QueueIndex != other.QueueIndex) return false;
        // The static Equals treats two null Infos as equal and otherwise defers to SkillData's own
        // equality.
        if (!Equals(Info, other.Info)) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode()
    {
        int hash = 1;
        if (Plan != 0) hash ^= Plan.GetHashCode();
        // The enum contributes to the hash only when its underlying value is nonzero.
        if ((int)OpType != 0) hash ^= OpType.GetHashCode();
        if (QueueIndex != 0) hash ^= QueueIndex.GetHashCode();
        if (info_ != null) hash ^= Info.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    // 写入方法（序列化）
    public void WriteTo(CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    // 内部写入方法（严格遵循字段号、类型、wire_type）
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        // 字段 plan：int32，Tag = (1 << 3) | 0 = 8，写入 Tag=8，再写 int32
        if (Plan != 0)
        {
            output.WriteRawTag(8);
            output.WriteInt32(Plan);
        }

        // 字段 opType：枚举，Tag = (2 << 3) | 0 = 16，写入 Tag=16，再写 enum
        if ((int)OpType != 0) // 跳过枚举默认值（proto3 规则）
        {
            output.WriteRawTag(16);
            // Enums are written as int32 varints.
            output.WriteEnum((int)OpType);
        }

        // 字段 queueIndex：int32，Tag = (3 << 3) | 0 = 24，写入 Tag=24，再写 int32
        if (QueueIndex != 0)
        {
            output.WriteRawTag(24);
            output.WriteInt32(QueueIndex);
        }

        // 字段 info：消息类型，Tag = (4 << 3) | 2 = 34，写入 Tag=34，再写消息字节流
        if (info_ != null)
        {
            output.WriteRawTag(34);
            // WriteMessage writes the nested message's length before its bytes, so a reader knows
            // where it ends.
            output.WriteMessage(Info);
        }

        // 写未知字段（兼容新版本）
        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    // 计算序列化后大小
    public int CalculateSize()
    {
        int size = 0;

        if (Plan != 0)
        {
            size += 1 + CodedOutputStream.ComputeInt32Size(Plan);
        }

        if ((int)OpType != 0)
        {
            size += 1 + CodedOutputStream.ComputeEnumSize((int)OpType);
        }

        if (QueueIndex != 0)
        {
            size += 1 + CodedOutputStream.ComputeInt32Size(QueueIndex);
        }

        if (info_ != null)
        {
            // ComputeMessageSize counts the length prefix as well as the nested bytes.
            size += 1 + CodedOutputStream.ComputeMessageSize(Info);
        }

        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }

        return size;
    }

    // 合并消息
    public void MergeFrom(SkillQueueUpdateReq other)
    {
        if (other == null) return;

        if (other.Plan != 0)
        {
            Plan = other.Plan;
        }

        if ((int)other.OpType != 0)
        {
            OpType = other.OpType;
        }

        if (other.QueueIndex != 0)
        {
            QueueIndex = other.QueueIndex;
        }

        if (other.info_ != null)
        {
            // When both sides have Info, the nested fields are merged one by one instead of
            // replacing the whole object; when only the source has it, an empty SkillData is
            // created first so the merge has a target.
            if (info_ == null) Info = new SkillData();
            Info.MergeFrom(other.Info);
        }

        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    // 读取/反序列化
    public void MergeFrom(CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    // 内部读取方法（严格按字段号匹配 Tag，跳过未知字段）
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4)
            {
                return;
            }

            switch (tag)
            {
                case 8:
                    Plan = input.ReadInt32();
                    break;

                case 16:
                    // Any int on the wire is cast to the enum, including values the enum does not
                    // name, and the value is kept as is.
                    OpType = (SkillLoadOperation)input.ReadEnum();
                    break;

                case 24:
                    QueueIndex = input.ReadInt32();
                    break;

                case 34:
                    // Repeated occurrences of field 4 merge into the same SkillData instance
                    // instead of replacing it.
                    if (info_ == null) Info = new SkillData();
                    input.ReadMessage(Info);
                    break;

                default:
                    // Unhandled tags are kept here so a later write reproduces them after the
                    // known fields.
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}
