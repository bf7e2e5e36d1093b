using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Romsg
{
    public sealed partial class DBGuildDataIncrement
    {
        public static partial class Types
        {
            public sealed partial class guildWartimeInfoFieldIncrement : IMessage<guildWartimeInfoFieldIncrement>, IMessage, IEquatable<guildWartimeInfoFieldIncrement>, IDeepCloneable<guildWartimeInfoFieldIncrement>, IBufferMessage
            {
                private static readonly MessageParser<guildWartimeInfoFieldIncrement> _parser =
                    new MessageParser<guildWartimeInfoFieldIncrement>(() => new guildWartimeInfoFieldIncrement());

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public GuildWartimeInfoIncrement Inc
                {
                    get { return valueCase_ == ValueOneofCase.Inc ? (GuildWartimeInfoIncrement)value_ : null; }
                    set
                    {
                        value_ = value;
                        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
                    }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public ValueOneofCase ValueCase
                {
                    get { return valueCase_; }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void ClearValue()
                {
                    valueCase_ = ValueOneofCase.None;
                    value_ = null;
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public override bool Equals(object other)
                {
                    return Equals(other as guildWartimeInfoFieldIncrement);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public bool Equals(guildWartimeInfoFieldIncrement other)
                {
                    if (other == null)
                        return false;
                    if (ReferenceEquals(other, this))
                        return true;
                    if (!object.Equals(All, other.All))
                        return false;
                    if (!object.Equals(Inc, other.Inc))
                        return false;
                    if (ValueCase != other.ValueCase)
                        return false;
                    return object.Equals(_unknownFields, other._unknownFields);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public override int GetHashCode()
                {
                    int hash = 1;
                    if (valueCase_ == ValueOneofCase.All)
                        hash ^= All.GetHashCode();
                    if (valueCase_ == ValueOneofCase.Inc)
                        hash ^= Inc.GetHashCode();
                    hash ^= (int)valueCase_;
                    if (_unknownFields != null)
                        hash ^= _unknownFields.GetHashCode();
                    return hash;
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public override string ToString()
                {
                    return JsonFormatter.ToDiagnosticString(this);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void WriteTo(CodedOutputStream output)
                {
                    output.WriteRawMessage(this);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                void IBufferMessage.InternalWriteTo(ref WriteContext output)
                {
                    if (valueCase_ == ValueOneofCase.All)
                    {
                        output.WriteRawTag(10);
                        output.WriteMessage(All);
                    }
                    if (valueCase_ == ValueOneofCase.Inc)
                    {
                        output.WriteRawTag(18);
                        output.WriteMessage(Inc);
                    }
                    if (_unknownFields != null)
                        _unknownFields.WriteTo(ref output);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public int CalculateSize()
                {
                    int size = 0;
                    if (valueCase_ == ValueOneofCase.All)
                        size += 1 + CodedOutputStream.ComputeMessageSize(All);
                    if (valueCase_ == ValueOneofCase.Inc)
                        size += 1 + CodedOutputStream.ComputeMessageSize(Inc);
                    if (_unknownFields != null)
                        size += _unknownFields.CalculateSize();
                    return size;
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void MergeFrom(guildWartimeInfoFieldIncrement other)
                {
                    if (other == null)
                        return;
                    switch (other.ValueCase)
                    {
                        case ValueOneofCase.All:
                            if (All == null)
                                All = new GuildWartimeInfo();
                            All.MergeFrom(other.All);
                            break;
                        case ValueOneofCase.Inc:
                            if (Inc == null)
                                Inc = new GuildWartimeInfoIncrement();
                            Inc.MergeFrom(other.Inc);
                            break;
                    }
                    _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void MergeFrom(CodedInputStream input)
                {
                    input.ReadRawMessage(this);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                void IBufferMessage.InternalMergeFrom(ref ParseContext input)
                {
                    uint tag;
                    while ((tag = input.ReadTag()) != 0)
                    {
                        if ((tag & 7) == 4)
                            return;
                        switch (tag)
                        {
                            case 10:
                            {
                                var allValue = new GuildWartimeInfo();
                                if (valueCase_ == ValueOneofCase.All)
                                    allValue.MergeFrom(All);
                                input.ReadMessage(allValue);
                                All = allValue;
                                break;
                            }
                            case 18:
                            {
                                var incValue = new GuildWartimeInfoIncrement();
                                if (valueCase_ == ValueOneofCase.Inc)
                                    incValue.MergeFrom(Inc);
                                input.ReadMessage(incValue);
                                Inc = incValue;
                                break;
                            }
                            default:
                                _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                                break;
                        }
                    }
                }

                public enum ValueOneofCase
                {
                    None = 0,
                    All = 1,
                    Inc = 2,
                }
            }

            [DebuggerDisplay("{ToString(),nq}")]
            public sealed class territoryWarsDataFieldIncrement : IMessage<territoryWarsDataFieldIncrement>, IMessage, IEquatable<territoryWarsDataFieldIncrement>, IDeepCloneable<territoryWarsDataFieldIncrement>, IBufferMessage
            {
                private UnknownFieldSet _unknownFields;
                public const int AllFieldNumber = 1;
                public const int IncFieldNumber = 2;
                private object value_;
                private ValueOneofCase valueCase_;

                private static readonly MessageParser<territoryWarsDataFieldIncrement> _parser =
                    new MessageParser<territoryWarsDataFieldIncrement>(() => new territoryWarsDataFieldIncrement());

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public static MessageParser<territoryWarsDataFieldIncrement> Parser
                {
                    get { return _parser; }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public static MessageDescriptor Descriptor
                {
                    get { return DBGuildDataIncrement.Descriptor.NestedTypes[25]; }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                MessageDescriptor IMessage.Descriptor
                {
                    get { return Descriptor; }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public territoryWarsDataFieldIncrement()
                {
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public territoryWarsDataFieldIncrement(territoryWarsDataFieldIncrement other) : this()
                {
                    switch (other.ValueCase)
                    {
                        case ValueOneofCase.All:
                            All = other.All.Clone();
                            break;
                        case ValueOneofCase.Inc:
                            Inc = other.Inc.Clone();
                            break;
                    }
                    _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public territoryWarsDataFieldIncrement Clone()
                {
                    return new territoryWarsDataFieldIncrement(this);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public TerritoryWarsGuildData All
                {
                    get { return valueCase_ == ValueOneofCase.All ? (TerritoryWarsGuildData)value_ : null; }
                    set
                    {
                        value_ = value;
                        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
                    }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public TerritoryWarsGuildDataIncrement Inc
                {
                    get { return valueCase_ == ValueOneofCase.Inc ? (TerritoryWarsGuildDataIncrement)value_ : null; }
                    set
                    {
                        value_ = value;
                        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
                    }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public ValueOneofCase ValueCase
                {
                    get { return valueCase_; }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void ClearValue()
                {
                    valueCase_ = ValueOneofCase.None;
                    value_ = null;
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public override bool Equals(object other)
                {
                    return Equals(other as territoryWarsDataFieldIncrement);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public bool Equals(territoryWarsDataFieldIncrement other)
                {
                    if (other == null)
                        return false;
                    if (ReferenceEquals(other, this))
                        return true;
                    if (!object.Equals(All, other.All))
                        return false;
                    if (!object.Equals(Inc, other.Inc))
                        return false;
                    if (ValueCase != other.ValueCase)
                        return false;
                    return object.Equals(_unknownFields, other._unknownFields);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public override int GetHashCode()
                {
                    int hash = 1;
                    if (valueCase_ == ValueOneofCase.All)
                        hash ^= All.GetHashCode();
                    if (valueCase_ == ValueOneofCase.Inc)
                        hash ^= Inc.GetHashCode();
                    hash ^= (int)valueCase_;
                    if (_unknownFields != null)
                        hash ^= _unknownFields.GetHashCode();
                    return hash;
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public override string ToString()
                {
                    return JsonFormatter.ToDiagnosticString(this);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void WriteTo(CodedOutputStream output)
                {
                    output.WriteRawMessage(this);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                void IBufferMessage.InternalWriteTo(ref WriteContext output)
                {
                    if (valueCase_ == ValueOneofCase.All)
                    {
                        output.WriteRawTag(10);
                        output.WriteMessage(All);
                    }
                    if (valueCase_ == ValueOneofCase.Inc)
                    {
                        output.WriteRawTag(18);
                        output.WriteMessage(Inc);
                    }
                    if (_unknownFields != null)
                        _unknownFields.WriteTo(ref output);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public int CalculateSize()
                {
                    int size = 0;
                    if (valueCase_ == ValueOneofCase.All)
                        size += 1 + CodedOutputStream.ComputeMessageSize(All);
                    if (valueCase_ == ValueOneofCase.Inc)
                        size += 1 + CodedOutputStream.ComputeMessageSize(Inc);
                    if (_unknownFields != null)
                        size += _unknownFields.CalculateSize();
                    return size;
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void MergeFrom(territoryWarsDataFieldIncrement other)
                {
                    if (other == null)
                        return;
                    switch (other.ValueCase)
                    {
                        case ValueOneofCase.All:
                            if (All == null)
                                All = new TerritoryWarsGuildData();
                            All.MergeFrom(other.All);
                            break;
                        case ValueOneofCase.Inc:
                            if (Inc == null)
                                Inc = new TerritoryWarsGuildDataIncrement();
                            Inc.MergeFrom(other.Inc);
                            break;
                    }
                    _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void MergeFrom(CodedInputStream input)
                {
                    input.ReadRawMessage(this);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                void IBufferMessage.InternalMergeFrom(ref ParseContext input)
                {
                    uint tag;
                    while ((tag = input.ReadTag()) != 0)
                    {
                        if ((tag & 7) == 4)
                            return;
                        switch (tag)
                        {
                            case 10:
                            {
                                var allValue = new TerritoryWarsGuildData();
                                if (valueCase_ == ValueOneofCase.All)
                                    allValue.MergeFrom(All);
                                input.ReadMessage(allValue);
                                All = allValue;
                                break;
                            }
                            case 18:
                            {
                                var incValue = new TerritoryWarsGuildDataIncrement();
                                if (valueCase_ == ValueOneofCase.Inc)
                                    incValue.MergeFrom(Inc);
                                input.ReadMessage(incValue);
                                Inc = incValue;
                                break;
                            }
                            default:
                                _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                                break;
                        }
                    }
                }

                public enum ValueOneofCase
                {
                    None = 0,
                    All = 1,
                    Inc = 2,
                }
            }

            [DebuggerDisplay("{ToString(),nq}")]
            public sealed partial class itemDataFieldIncrement : IMessage<itemDataFieldIncrement>, IMessage, IEquatable<itemDataFieldIncrement>, IDeepCloneable<itemDataFieldIncrement>, IBufferMessage
            {
                private UnknownFieldSet _unknownFields;
                public const int AllFieldNumber = 1;
                public const int IncFieldNumber = 2;
                private object value_;
                private ValueOneofCase valueCase_;

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public static MessageParser<itemDataFieldIncrement> Parser
                {
                    get { return _parser; }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public static MessageDescriptor Descriptor
                {
                    get { return DBGuildDataIncrement.Descriptor.NestedTypes[26]; }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                MessageDescriptor IMessage.Descriptor
                {
                    get { return Descriptor; }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public itemDataFieldIncrement()
                {
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public itemDataFieldIncrement(itemDataFieldIncrement other) : this()
                {
                    switch (other.ValueCase)
                    {
                        case ValueOneofCase.All:
                            All = other.All.Clone();
                            break;
                        case ValueOneofCase.Inc:
                            Inc = other.Inc.Clone();
                            break;
                    }
                    _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public itemDataFieldIncrement Clone()
                {
                    return new itemDataFieldIncrement(this);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public GuildItemData All
                {
                    get { return valueCase_ == ValueOneofCase.All ? (GuildItemData)value_ : null; }
                    set
                    {
                        value_ = value;
                        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
                    }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public GuildItemDataIncrement Inc
                {
                    get { return valueCase_ == ValueOneofCase.Inc ? (GuildItemDataIncrement)value_ : null; }
                    set
                    {
                        value_ = value;
                        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
                    }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public ValueOneofCase ValueCase
                {
                    get { return valueCase_; }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void ClearValue()
                {
                    valueCase_ = ValueOneofCase.None;
                    value_ = null;
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public override bool Equals(object other)
                {
                    return Equals(other as itemDataFieldIncrement);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public bool Equals(itemDataFieldIncrement other)
                {
                    if (other == null)
                        return false;
                    if (ReferenceEquals(other, this))
                        return true;
                    if (!object.Equals(All, other.All))
                        return false;
                    if (!object.Equals(Inc, other.Inc))
                        return false;
                    if (ValueCase != other.ValueCase)
                        return false;
                    return object.Equals(_unknownFields, other._unknownFields);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public override int GetHashCode()
                {
                    int hash = 1;
                    if (valueCase_ == ValueOneofCase.All)
                        hash ^= All.GetHashCode();
                    if (valueCase_ == ValueOneofCase.Inc)
                        hash ^= Inc.GetHashCode();
                    hash ^= (int)valueCase_;
                    if (_unknownFields != null)
                        hash ^= _unknownFields.GetHashCode();
                    return hash;
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public override string ToString()
                {
                    return JsonFormatter.ToDiagnosticString(this);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void WriteTo(CodedOutputStream output)
                {
                    output.WriteRawMessage(this);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                void IBufferMessage.InternalWriteTo(ref WriteContext output)
                {
                    if (valueCase_ == ValueOneofCase.All)
                    {
                        output.WriteRawTag(10);
                        output.WriteMessage(All);
                    }
                    if (valueCase_ == ValueOneofCase.Inc)
                    {
                        output.WriteRawTag(18);
                        output.WriteMessage(Inc);
                    }
                    if (_unknownFields != null)
                        _unknownFields.WriteTo(ref output);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public int CalculateSize()
                {
                    int size = 0;
                    if (valueCase_ == ValueOneofCase.All)
                        size += 1 + CodedOutputStream.ComputeMessageSize(All);
                    if (valueCase_ == ValueOneofCase.Inc)
                        size += 1 + CodedOutputStream.ComputeMessageSize(Inc);
                    if (_unknownFields != null)
                        size += _unknownFields.CalculateSize();
                    return size;
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void MergeFrom(itemDataFieldIncrement other)
                {
                    if (other == null)
                        return;
                    switch (other.ValueCase)
                    {
                        case ValueOneofCase.All:
                            if (All == null)
                                All = new GuildItemData();
                            All.MergeFrom(other.All);
                            break;
                        case ValueOneofCase.Inc:
                            if (Inc == null)
                                Inc = new GuildItemDataIncrement();
                            Inc.MergeFrom(other.Inc);
                            break;
                    }
                    _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void MergeFrom(CodedInputStream input)
                {
                    input.ReadRawMessage(this);
                }
            }
        }
    }
}
