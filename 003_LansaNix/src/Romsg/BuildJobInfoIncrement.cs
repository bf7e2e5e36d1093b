using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;


#nullable enable
namespace Romsg
{
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class BuildJobInfoIncrement : IMessage<BuildJobInfoIncrement>, IMessage, IEquatable<BuildJobInfoIncrement>, IDeepCloneable<BuildJobInfoIncrement>, IBufferMessage
    {
        private static readonly MessageParser<BuildJobInfoIncrement> _parser = new MessageParser<BuildJobInfoIncrement>((Func<BuildJobInfoIncrement>)(() => new BuildJobInfoIncrement()));
        private UnknownFieldSet _unknownFields;
        public const int RecipeListFieldNumber = 10;
        private static readonly MapField<long, BuildJobInfoIncrement.Types.recipeListFieldIncrement>.Codec _map_recipeList_codec = new MapField<long, BuildJobInfoIncrement.Types.recipeListFieldIncrement>.Codec((FieldCodec<long>)FieldCodec.ForInt64((uint)8), (FieldCodec<BuildJobInfoIncrement.Types.recipeListFieldIncrement>)FieldCodec.ForMessage<BuildJobInfoIncrement.Types.recipeListFieldIncrement>((uint)18, BuildJobInfoIncrement.Types.recipeListFieldIncrement.Parser), 82U);
        private readonly MapField<long, BuildJobInfoIncrement.Types.recipeListFieldIncrement> recipeList_ = new MapField<long, BuildJobInfoIncrement.Types.recipeListFieldIncrement>();
        public const int BuffsFieldNumber = 20;
        private BuildJobInfoIncrement.Types.buffsFieldIncrement? buffs_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<BuildJobInfoIncrement> Parser => BuildJobInfoIncrement._parser;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            get => MGDBIncrementReflection.Descriptor.MessageTypes[12];
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public BuildJobInfoIncrement()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public BuildJobInfoIncrement(BuildJobInfoIncrement other)
          : this()
        {
            this.recipeList_ = other.recipeList_.Clone();
            this.buffs_ = other.buffs_ != null ? other.buffs_.Clone() : (BuildJobInfoIncrement.Types.buffsFieldIncrement)null;
            this._unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public BuildJobInfoIncrement Clone() => new BuildJobInfoIncrement(this);

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public MapField<long, BuildJobInfoIncrement.Types.recipeListFieldIncrement> RecipeList => this.recipeList_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public BuildJobInfoIncrement.Types.buffsFieldIncrement? Buffs
        {
            get => this.buffs_;
            set => this.buffs_ = value;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other) => this.Equals(other as BuildJobInfoIncrement);

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(BuildJobInfoIncrement? other)
        {
            if (other == null)
                return false;
            if ((object)other == (object)this)
                return true;
            return this.RecipeList.Equals(other.RecipeList) && object.Equals((object)this.Buffs, (object)other.Buffs) && object.Equals((object)this._unknownFields, (object)other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            hash ^= this.RecipeList.GetHashCode();
            if (this.buffs_ != null)
                hash ^= this.Buffs.GetHashCode();
            if (this._unknownFields != null)
                hash ^= this._unknownFields.GetHashCode();
            return hash;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString() => JsonFormatter.ToDiagnosticString((IMessage)this);

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output) => output.WriteRawMessage((IMessage)this);

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            this.recipeList_.WriteTo(ref output, BuildJobInfoIncrement._map_recipeList_codec);
            if (this.buffs_ != null)
            {
                output.WriteRawTag((byte)162, (byte)1);
                output.WriteMessage((IMessage)this.Buffs);
            }
            if (this._unknownFields == null)
                return;
            this._unknownFields.WriteTo(ref output);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0 + this.recipeList_.CalculateSize(BuildJobInfoIncrement._map_recipeList_codec);
            if (this.buffs_ != null)
                size += 2 + CodedOutputStream.ComputeMessageSize((IMessage)this.Buffs);
            if (this._unknownFields != null)
                size += this._unknownFields.CalculateSize();
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(BuildJobInfoIncrement? other)
        {
            if (other == null)
                return;
            this.recipeList_.MergeFrom((IDictionary<long, BuildJobInfoIncrement.Types.recipeListFieldIncrement>)other.recipeList_);
            if (other.buffs_ != null)
            {
                if (this.buffs_ == null)
                    this.Buffs = new BuildJobInfoIncrement.Types.buffsFieldIncrement();
                this.Buffs.MergeFrom(other.Buffs);
            }
            this._unknownFields = UnknownFieldSet.MergeFrom(this._unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input) => input.ReadRawMessage((IMessage)this);

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint num;
            while ((num = input.ReadTag()) != 0U)
            {
                if ((num & 7U) == 4U)
                    break;
                switch (num)
                {
                    case 82:
                        this.recipeList_.AddEntriesFrom(ref input, BuildJobInfoIncrement._map_recipeList_codec);
                        continue;
                    case 162:
                        if (this.buffs_ == null)
                            this.Buffs = new BuildJobInfoIncrement.Types.buffsFieldIncrement();
                        input.ReadMessage((IMessage)this.Buffs);
                        continue;
                    default:
                        this._unknownFields = UnknownFieldSet.MergeFieldFrom(this._unknownFields, ref input);
                        continue;
                }
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static class Types
        {
            [DebuggerDisplay("{ToString(),nq}")]
            public sealed class recipeListFieldIncrement : IMessage<BuildJobInfoIncrement.Types.recipeListFieldIncrement>, IMessage, IEquatable<BuildJobInfoIncrement.Types.recipeListFieldIncrement>, IDeepCloneable<BuildJobInfoIncrement.Types.recipeListFieldIncrement>, IBufferMessage
            {
                private static readonly MessageParser<BuildJobInfoIncrement.Types.recipeListFieldIncrement> _parser = new MessageParser<BuildJobInfoIncrement.Types.recipeListFieldIncrement>((Func<BuildJobInfoIncrement.Types.recipeListFieldIncrement>)(() => new BuildJobInfoIncrement.Types.recipeListFieldIncrement()));
                private UnknownFieldSet _unknownFields;
                public const int AllFieldNumber = 1;
                public const int IncFieldNumber = 2;
                public const int DelFieldNumber = 3;
                private object value_;
                private BuildJobInfoIncrement.Types.recipeListFieldIncrement.ValueOneofCase valueCase_;

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public static MessageParser<BuildJobInfoIncrement.Types.recipeListFieldIncrement> Parser
                {
                    get => BuildJobInfoIncrement.Types.recipeListFieldIncrement._parser;
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public static MessageDescriptor Descriptor
                {
                    get => BuildJobInfoIncrement.Descriptor.NestedTypes[0];
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                MessageDescriptor IMessage.Descriptor
                {
                    get
                    {
                        return BuildJobInfoIncrement.Types.recipeListFieldIncrement.Descriptor;
                    }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public recipeListFieldIncrement()
                {
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public recipeListFieldIncrement(BuildJobInfoIncrement.Types.recipeListFieldIncrement other)
                  : this()
                {
                    switch (other.ValueCase)
                    {
                        case BuildJobInfoIncrement.Types.recipeListFieldIncrement.ValueOneofCase.All:
                            this.All = other.All;
                            break;
                        case BuildJobInfoIncrement.Types.recipeListFieldIncrement.ValueOneofCase.Inc:
                            this.Inc = other.Inc;
                            break;
                        case BuildJobInfoIncrement.Types.recipeListFieldIncrement.ValueOneofCase.Del:
                            this.Del = other.Del;
                            break;
                    }
                    this._unknownFields = UnknownFieldSet.Clone(other._unknownFields);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public BuildJobInfoIncrement.Types.recipeListFieldIncrement Clone()
                {
                    return new BuildJobInfoIncrement.Types.recipeListFieldIncrement(this);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public bool All
                {
                    get => this.HasAll && (bool)this.value_;
                    set
                    {
                        this.value_ = (object)value;
                        this.valueCase_ = BuildJobInfoIncrement.Types.recipeListFieldIncrement.ValueOneofCase.All;
                    }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public bool HasAll => this.valueCase_ == BuildJobInfoIncrement.Types.recipeListFieldIncrement.ValueOneofCase.All;

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void ClearAll()
                {
                    if (!this.HasAll)
                        return;
                    this.ClearValue();
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public bool Inc
                {
                    get => this.HasInc && (bool)this.value_;
                    set
                    {
                        this.value_ = (object)value;
                        this.valueCase_ = BuildJobInfoIncrement.Types.recipeListFieldIncrement.ValueOneofCase.Inc;
                    }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public bool HasInc => this.valueCase_ == BuildJobInfoIncrement.Types.recipeListFieldIncrement.ValueOneofCase.Inc;

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void ClearInc()
                {
                    if (!this.HasInc)
                        return;
                    this.ClearValue();
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public bool Del
                {
                    get => this.HasDel && (bool)this.value_;
                    set
                    {
                        this.value_ = (object)value;
                        this.valueCase_ = BuildJobInfoIncrement.Types.recipeListFieldIncrement.ValueOneofCase.Del;
                    }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public bool HasDel => this.valueCase_ == BuildJobInfoIncrement.Types.recipeListFieldIncrement.ValueOneofCase.Del;

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void ClearDel()
                {
                    if (!this.HasDel)
                        return;
                    this.ClearValue();
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public BuildJobInfoIncrement.Types.recipeListFieldIncrement.ValueOneofCase ValueCase
                {
                    get => this.valueCase_;
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void ClearValue()
                {
                    this.valueCase_ = BuildJobInfoIncrement.Types.recipeListFieldIncrement.ValueOneofCase.None;
                    this.value_ = (object)null;
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public override bool Equals(object other)
                {
                    return this.Equals(other as BuildJobInfoIncrement.Types.recipeListFieldIncrement);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public bool Equals(BuildJobInfoIncrement.Types.recipeListFieldIncrement? other)
                {
                    if (other == null)
                        return false;
                    if ((object)other == (object)this)
                        return true;
                    if (this.All != other.All)
                        return false;
                    if (this.Inc != other.Inc)
                        return false;
                    if (this.Del != other.Del)
                        return false;
                    return this.ValueCase == other.ValueCase && object.Equals((object)this._unknownFields, (object)other._unknownFields);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public override int GetHashCode()
                {
                    int hash = 1;
                    if (this.HasAll)
                        hash ^= this.All.GetHashCode();
                    if (this.HasInc)
                        hash ^= this.Inc.GetHashCode();
                    if (this.HasDel)
                        hash ^= this.Del.GetHashCode();
                    int num = (int)this.valueCase_;
                    int hashCode = num.GetHashCode();
                    hash ^= hashCode;
                    if (this._unknownFields != null)
                        hash ^= this._unknownFields.GetHashCode();
                    return hash;
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public override string ToString() => JsonFormatter.ToDiagnosticString((IMessage)this);

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void WriteTo(CodedOutputStream output) => output.WriteRawMessage((IMessage)this);

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                void IBufferMessage.InternalWriteTo(ref WriteContext output)
                {
                    if (this.HasAll)
                    {
                        output.WriteRawTag((byte)8);
                        output.WriteBool(this.All);
                    }
                    if (this.HasInc)
                    {
                        output.WriteRawTag((byte)16);
                        output.WriteBool(this.Inc);
                    }
                    if (this.HasDel)
                    {
                        output.WriteRawTag((byte)24);
                        output.WriteBool(this.Del);
                    }
                    if (this._unknownFields == null)
                        return;
                    this._unknownFields.WriteTo(ref output);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public int CalculateSize()
                {
                    int size = 0;
                    if (this.HasAll)
                        size += 2;
                    if (this.HasInc)
                        size += 2;
                    if (this.HasDel)
                        size += 2;
                    if (this._unknownFields != null)
                        size += this._unknownFields.CalculateSize();
                    return size;
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void MergeFrom(BuildJobInfoIncrement.Types.recipeListFieldIncrement? other)
                {
                    if (other == null)
                        return;
                    switch (other.ValueCase)
                    {
                        case BuildJobInfoIncrement.Types.recipeListFieldIncrement.ValueOneofCase.All:
                            this.All = other.All;
                            break;
                        case BuildJobInfoIncrement.Types.recipeListFieldIncrement.ValueOneofCase.Inc:
                            this.Inc = other.Inc;
                            break;
                        case BuildJobInfoIncrement.Types.recipeListFieldIncrement.ValueOneofCase.Del:
                            this.Del = other.Del;
                            break;
                    }
                    this._unknownFields = UnknownFieldSet.MergeFrom(this._unknownFields, other._unknownFields);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void MergeFrom(CodedInputStream input) => input.ReadRawMessage((IMessage)this);

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                void IBufferMessage.InternalMergeFrom(ref ParseContext input)
                {
                    uint num;
                    while ((num = input.ReadTag()) != 0U)
                    {
                        if ((num & 7U) == 4U)
                            break;
                        switch (num)
                        {
                            case 8:
                                this.All = input.ReadBool();
                                continue;
                            case 16:
                                this.Inc = input.ReadBool();
                                continue;
                            case 24:
                                this.Del = input.ReadBool();
                                continue;
                            default:
                                this._unknownFields = UnknownFieldSet.MergeFieldFrom(this._unknownFields, ref input);
                                continue;
                        }
                    }
                }

                public enum ValueOneofCase
                {
                    None = 0,
                    All = 1,
                    Inc = 2,
                    Del = 3,
                }
            }

            [DebuggerDisplay("{ToString(),nq}")]
            public sealed class buffsRepeatedOrigin : IMessage<BuildJobInfoIncrement.Types.buffsRepeatedOrigin>, IMessage, IEquatable<BuildJobInfoIncrement.Types.buffsRepeatedOrigin>, IDeepCloneable<BuildJobInfoIncrement.Types.buffsRepeatedOrigin>, IBufferMessage
            {
                private static readonly MessageParser<BuildJobInfoIncrement.Types.buffsRepeatedOrigin> _parser = new MessageParser<BuildJobInfoIncrement.Types.buffsRepeatedOrigin>((Func<BuildJobInfoIncrement.Types.buffsRepeatedOrigin>)(() => new BuildJobInfoIncrement.Types.buffsRepeatedOrigin()));
                private static readonly FieldCodec<long> _repeated_value_codec = FieldCodec.ForInt64(10U);
                private UnknownFieldSet _unknownFields;
                private readonly RepeatedField<long> value_ = new RepeatedField<long>();
                public const int ValueFieldNumber = 1;

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public static MessageParser<BuildJobInfoIncrement.Types.buffsRepeatedOrigin> Parser
                {
                    get => BuildJobInfoIncrement.Types.buffsRepeatedOrigin._parser;
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public static MessageDescriptor Descriptor
                {
                    get => BuildJobInfoIncrement.Descriptor.NestedTypes[1];
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                MessageDescriptor IMessage.Descriptor
                {
                    get
                    {
                        return BuildJobInfoIncrement.Types.buffsRepeatedOrigin.Descriptor;
                    }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public buffsRepeatedOrigin()
                {
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public buffsRepeatedOrigin(BuildJobInfoIncrement.Types.buffsRepeatedOrigin other)
                  : this()
                {
                    this.value_ = other.value_.Clone();
                    this._unknownFields = UnknownFieldSet.Clone(other._unknownFields);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public BuildJobInfoIncrement.Types.buffsRepeatedOrigin Clone()
                {
                    return new BuildJobInfoIncrement.Types.buffsRepeatedOrigin(this);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public RepeatedField<long> Value => this.value_;

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public override bool Equals(object other)
                {
                    return this.Equals(other as BuildJobInfoIncrement.Types.buffsRepeatedOrigin);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public bool Equals(BuildJobInfoIncrement.Types.buffsRepeatedOrigin? other)
                {
                    if (other == null)
                        return false;
                    if ((object)other == (object)this)
                        return true;
                    return this.value_.Equals(other.value_) && object.Equals((object)this._unknownFields, (object)other._unknownFields);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public override int GetHashCode()
                {
                    int hash = 1 ^ this.value_.GetHashCode();
                    if (this._unknownFields != null)
                        hash ^= this._unknownFields.GetHashCode();
                    return hash;
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public override string ToString() => JsonFormatter.ToDiagnosticString((IMessage)this);

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void WriteTo(CodedOutputStream output) => output.WriteRawMessage((IMessage)this);

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                void IBufferMessage.InternalWriteTo(ref WriteContext output)
                {
                    this.value_.WriteTo(ref output, BuildJobInfoIncrement.Types.buffsRepeatedOrigin._repeated_value_codec);
                    if (this._unknownFields == null)
                        return;
                    this._unknownFields.WriteTo(ref output);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public int CalculateSize()
                {
                    int size = 0 + this.value_.CalculateSize(BuildJobInfoIncrement.Types.buffsRepeatedOrigin._repeated_value_codec);
                    if (this._unknownFields != null)
                        size += this._unknownFields.CalculateSize();
                    return size;
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void MergeFrom(BuildJobInfoIncrement.Types.buffsRepeatedOrigin? other)
                {
                    if (other == null)
                        return;
                    this.value_.Add((IEnumerable<long>)other.value_);
                    this._unknownFields = UnknownFieldSet.MergeFrom(this._unknownFields, other._unknownFields);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void MergeFrom(CodedInputStream input) => input.ReadRawMessage((IMessage)this);

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                void IBufferMessage.InternalMergeFrom(ref ParseContext input)
                {
                    uint num;
                    while ((num = input.ReadTag()) != 0U)
                    {
                        if ((num & 7U) == 4U)
                            break;
                        uint num1 = num;
                        switch ((int)num1)
                        {
                            case 8:
                            case 10:
                                this.value_.AddEntriesFrom(ref input, BuildJobInfoIncrement.Types.buffsRepeatedOrigin._repeated_value_codec);
                                continue;
                            default:
                                this._unknownFields = UnknownFieldSet.MergeFieldFrom(this._unknownFields, ref input);
                                continue;
                        }
                    }
                }
            }

            [DebuggerDisplay("{ToString(),nq}")]
            public sealed class buffsRepeatedIncrement : IMessage<BuildJobInfoIncrement.Types.buffsRepeatedIncrement>, IMessage, IEquatable<BuildJobInfoIncrement.Types.buffsRepeatedIncrement>, IDeepCloneable<BuildJobInfoIncrement.Types.buffsRepeatedIncrement>, IBufferMessage
            {
                private static readonly MessageParser<BuildJobInfoIncrement.Types.buffsRepeatedIncrement> _parser = new MessageParser<BuildJobInfoIncrement.Types.buffsRepeatedIncrement>((Func<BuildJobInfoIncrement.Types.buffsRepeatedIncrement>)(() => new BuildJobInfoIncrement.Types.buffsRepeatedIncrement()));
                private static readonly FieldCodec<long> _repeated_value_codec = FieldCodec.ForInt64(10U);
                private UnknownFieldSet _unknownFields;
                private readonly RepeatedField<long> value_ = new RepeatedField<long>();
                public const int ValueFieldNumber = 1;

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public static MessageParser<BuildJobInfoIncrement.Types.buffsRepeatedIncrement> Parser
                {
                    get => BuildJobInfoIncrement.Types.buffsRepeatedIncrement._parser;
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public static MessageDescriptor Descriptor
                {
                    get => BuildJobInfoIncrement.Descriptor.NestedTypes[2];
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                MessageDescriptor IMessage.Descriptor
                {
                    get
                    {
                        return BuildJobInfoIncrement.Types.buffsRepeatedIncrement.Descriptor;
                    }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public buffsRepeatedIncrement()
                {
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public buffsRepeatedIncrement(BuildJobInfoIncrement.Types.buffsRepeatedIncrement other)
                  : this()
                {
                    this.value_ = other.value_.Clone();
                    this._unknownFields = UnknownFieldSet.Clone(other._unknownFields);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public BuildJobInfoIncrement.Types.buffsRepeatedIncrement Clone()
                {
                    return new BuildJobInfoIncrement.Types.buffsRepeatedIncrement(this);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public RepeatedField<long> Value => this.value_;

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public override bool Equals(object other)
                {
                    return this.Equals(other as BuildJobInfoIncrement.Types.buffsRepeatedIncrement);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public bool Equals(BuildJobInfoIncrement.Types.buffsRepeatedIncrement? other)
                {
                    if (other == null)
                        return false;
                    if ((object)other == (object)this)
                        return true;
                    return this.value_.Equals(other.value_) && object.Equals((object)this._unknownFields, (object)other._unknownFields);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public override int GetHashCode()
                {
                    int hash = 1 ^ this.value_.GetHashCode();
                    if (this._unknownFields != null)
                        hash ^= this._unknownFields.GetHashCode();
                    return hash;
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public override string ToString() => JsonFormatter.ToDiagnosticString((IMessage)this);

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void WriteTo(CodedOutputStream output) => output.WriteRawMessage((IMessage)this);

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                void IBufferMessage.InternalWriteTo(ref WriteContext output)
                {
                    this.value_.WriteTo(ref output, BuildJobInfoIncrement.Types.buffsRepeatedIncrement._repeated_value_codec);
                    if (this._unknownFields == null)
                        return;
                    this._unknownFields.WriteTo(ref output);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public int CalculateSize()
                {
                    int size = 0 + this.value_.CalculateSize(BuildJobInfoIncrement.Types.buffsRepeatedIncrement._repeated_value_codec);
                    if (this._unknownFields != null)
                        size += this._unknownFields.CalculateSize();
                    return size;
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void MergeFrom(BuildJobInfoIncrement.Types.buffsRepeatedIncrement? other)
                {
                    if (other == null)
                        return;
                    this.value_.Add((IEnumerable<long>)other.value_);
                    this._unknownFields = UnknownFieldSet.MergeFrom(this._unknownFields, other._unknownFields);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void MergeFrom(CodedInputStream input) => input.ReadRawMessage((IMessage)this);

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                void IBufferMessage.InternalMergeFrom(ref ParseContext input)
                {
                    uint num;
                    while ((num = input.ReadTag()) != 0U)
                    {
                        if ((num & 7U) == 4U)
                            break;
                        uint num1 = num;
                        switch ((int)num1)
                        {
                            case 8:
                            case 10:
                                this.value_.AddEntriesFrom(ref input, BuildJobInfoIncrement.Types.buffsRepeatedIncrement._repeated_value_codec);
                                continue;
                            default:
                                this._unknownFields = UnknownFieldSet.MergeFieldFrom(this._unknownFields, ref input);
                                continue;
                        }
                    }
                }
            }

            [DebuggerDisplay("{ToString(),nq}")]
            public sealed class buffsFieldIncrement : IMessage<BuildJobInfoIncrement.Types.buffsFieldIncrement>, IMessage, IEquatable<BuildJobInfoIncrement.Types.buffsFieldIncrement>, IDeepCloneable<BuildJobInfoIncrement.Types.buffsFieldIncrement>, IBufferMessage
            {
                private static readonly MessageParser<BuildJobInfoIncrement.Types.buffsFieldIncrement> _parser = new MessageParser<BuildJobInfoIncrement.Types.buffsFieldIncrement>((Func<BuildJobInfoIncrement.Types.buffsFieldIncrement>)(() => new BuildJobInfoIncrement.Types.buffsFieldIncrement()));
                private UnknownFieldSet _unknownFields;
                public const int AllFieldNumber = 1;
                public const int IncFieldNumber = 2;
                private object value_;
                private BuildJobInfoIncrement.Types.buffsFieldIncrement.ValueOneofCase valueCase_;

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public static MessageParser<BuildJobInfoIncrement.Types.buffsFieldIncrement> Parser
                {
                    get => BuildJobInfoIncrement.Types.buffsFieldIncrement._parser;
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public static MessageDescriptor Descriptor
                {
                    get => BuildJobInfoIncrement.Descriptor.NestedTypes[3];
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                MessageDescriptor IMessage.Descriptor
                {
                    get
                    {
                        return BuildJobInfoIncrement.Types.buffsFieldIncrement.Descriptor;
                    }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public buffsFieldIncrement()
                {
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public buffsFieldIncrement(BuildJobInfoIncrement.Types.buffsFieldIncrement other)
                  : this()
                {
                    switch (other.ValueCase)
                    {
                        case BuildJobInfoIncrement.Types.buffsFieldIncrement.ValueOneofCase.All:
                            this.All = other.All.Clone();
                            break;
                        case BuildJobInfoIncrement.Types.buffsFieldIncrement.ValueOneofCase.Inc:
                            this.Inc = other.Inc.Clone();
                            break;
                    }
                    this._unknownFields = UnknownFieldSet.Clone(other._unknownFields);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public BuildJobInfoIncrement.Types.buffsFieldIncrement Clone()
                {
                    return new BuildJobInfoIncrement.Types.buffsFieldIncrement(this);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public BuildJobInfoIncrement.Types.buffsRepeatedOrigin? All
                {
                    get
                    {
                        return this.valueCase_ != BuildJobInfoIncrement.Types.buffsFieldIncrement.ValueOneofCase.All ? (BuildJobInfoIncrement.Types.buffsRepeatedOrigin)null : (BuildJobInfoIncrement.Types.buffsRepeatedOrigin)this.value_;
                    }
                    set
                    {
                        this.value_ = (object)value;
                        this.valueCase_ = value == null ? BuildJobInfoIncrement.Types.buffsFieldIncrement.ValueOneofCase.None : BuildJobInfoIncrement.Types.buffsFieldIncrement.ValueOneofCase.All;
                    }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public BuildJobInfoIncrement.Types.buffsRepeatedIncrement? Inc
                {
                    get
                    {
                        return this.valueCase_ != BuildJobInfoIncrement.Types.buffsFieldIncrement.ValueOneofCase.Inc ? (BuildJobInfoIncrement.Types.buffsRepeatedIncrement)null : (BuildJobInfoIncrement.Types.buffsRepeatedIncrement)this.value_;
                    }
                    set
                    {
                        this.value_ = (object)value;
                        this.valueCase_ = value == null ? BuildJobInfoIncrement.Types.buffsFieldIncrement.ValueOneofCase.None : BuildJobInfoIncrement.Types.buffsFieldIncrement.ValueOneofCase.Inc;
                    }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public BuildJobInfoIncrement.Types.buffsFieldIncrement.ValueOneofCase ValueCase
                {
                    get => this.valueCase_;
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void ClearValue()
                {
                    this.valueCase_ = BuildJobInfoIncrement.Types.buffsFieldIncrement.ValueOneofCase.None;
                    this.value_ = (object)null;
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public override bool Equals(object other)
                {
                    return this.Equals(other as BuildJobInfoIncrement.Types.buffsFieldIncrement);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public bool Equals(BuildJobInfoIncrement.Types.buffsFieldIncrement? other)
                {
                    if (other == null)
                        return false;
                    if ((object)other == (object)this)
                        return true;
                    if (!object.Equals((object)this.All, (object)other.All))
                        return false;
                    if (!object.Equals((object)this.Inc, (object)other.Inc))
                        return false;
                    return this.ValueCase == other.ValueCase && object.Equals((object)this._unknownFields, (object)other._unknownFields);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public override int GetHashCode()
                {
                    int hash = 1;
                    if (this.valueCase_ == BuildJobInfoIncrement.Types.buffsFieldIncrement.ValueOneofCase.All)
                        hash ^= this.All.GetHashCode();
                    if (this.valueCase_ == BuildJobInfoIncrement.Types.buffsFieldIncrement.ValueOneofCase.Inc)
                        hash ^= this.Inc.GetHashCode();
                    int num = (int)this.valueCase_;
                    int hashCode = num.GetHashCode();
                    hash ^= hashCode;
                    if (this._unknownFields != null)
                        hash ^= this._unknownFields.GetHashCode();
                    return hash;
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public override string ToString() => JsonFormatter.ToDiagnosticString((IMessage)this);

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void WriteTo(CodedOutputStream output) => output.WriteRawMessage((IMessage)this);

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                void IBufferMessage.InternalWriteTo(ref WriteContext output)
                {
                    if (this.valueCase_ == BuildJobInfoIncrement.Types.buffsFieldIncrement.ValueOneofCase.All)
                    {
                        output.WriteRawTag((byte)10);
                        output.WriteMessage((IMessage)this.All);
                    }
                    if (this.valueCase_ == BuildJobInfoIncrement.Types.buffsFieldIncrement.ValueOneofCase.Inc)
                    {
                        output.WriteRawTag((byte)18);
                        output.WriteMessage((IMessage)this.Inc);
                    }
                    if (this._unknownFields == null)
                        return;
                    this._unknownFields.WriteTo(ref output);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public int CalculateSize()
                {
                    int size = 0;
                    if (this.valueCase_ == BuildJobInfoIncrement.Types.buffsFieldIncrement.ValueOneofCase.All)
                        size += 1 + CodedOutputStream.ComputeMessageSize((IMessage)this.All);
                    if (this.valueCase_ == BuildJobInfoIncrement.Types.buffsFieldIncrement.ValueOneofCase.Inc)
                        size += 1 + CodedOutputStream.ComputeMessageSize((IMessage)this.Inc);
                    if (this._unknownFields != null)
                        size += this._unknownFields.CalculateSize();
                    return size;
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void MergeFrom(BuildJobInfoIncrement.Types.buffsFieldIncrement? other)
                {
                    if (other == null)
                        return;
                    switch (other.ValueCase)
                    {
                        case BuildJobInfoIncrement.Types.buffsFieldIncrement.ValueOneofCase.All:
                            if (this.All == null)
                                this.All = new BuildJobInfoIncrement.Types.buffsRepeatedOrigin();
                            this.All.MergeFrom(other.All);
                            break;
                        case BuildJobInfoIncrement.Types.buffsFieldIncrement.ValueOneofCase.Inc:
                            if (this.Inc == null)
                                this.Inc = new BuildJobInfoIncrement.Types.buffsRepeatedIncrement();
                            this.Inc.MergeFrom(other.Inc);
                            break;
                    }
                    this._unknownFields = UnknownFieldSet.MergeFrom(this._unknownFields, other._unknownFields);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void MergeFrom(CodedInputStream input) => input.ReadRawMessage((IMessage)this);

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                void IBufferMessage.InternalMergeFrom(ref ParseContext input)
                {
                    uint num;
                    while ((num = input.ReadTag()) != 0U)
                    {
                        if ((num & 7U) == 4U)
                            break;
                        switch (num)
                        {
                            case 10:
                                BuildJobInfoIncrement.Types.buffsRepeatedOrigin message1 = new BuildJobInfoIncrement.Types.buffsRepeatedOrigin();
                                if (this.valueCase_ == BuildJobInfoIncrement.Types.buffsFieldIncrement.ValueOneofCase.All)
                                    message1.MergeFrom(this.All);
                                input.ReadMessage((IMessage)message1);
                                this.All = message1;
                                continue;
                            case 18:
                                BuildJobInfoIncrement.Types.buffsRepeatedIncrement message2 = new BuildJobInfoIncrement.Types.buffsRepeatedIncrement();
                                if (this.valueCase_ == BuildJobInfoIncrement.Types.buffsFieldIncrement.ValueOneofCase.Inc)
                                    message2.MergeFrom(this.Inc);
                                input.ReadMessage((IMessage)message2);
                                this.Inc = message2;
                                continue;
                            default:
                                this._unknownFields = UnknownFieldSet.MergeFieldFrom(this._unknownFields, ref input);
                                continue;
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
        }
    }
}
