using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace Romsg;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class DBTMMarketDataIncrement : IMessage<DBTMMarketDataIncrement>, IBufferMessage
{
	private static readonly MessageParser<DBTMMarketDataIncrement> _parser = new(() => new DBTMMarketDataIncrement());
	private UnknownFieldSet _unknownFields;

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public static MessageParser<DBTMMarketDataIncrement> Parser => _parser;

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public static MessageDescriptor Descriptor => MGDBIncrementReflection.Descriptor.MessageTypes[17];

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	MessageDescriptor IMessage.Descriptor => Descriptor;

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public DBTMMarketDataIncrement()
	{
	}

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public DBTMMarketDataIncrement(DBTMMarketDataIncrement other) : this()
	{
		careSkuNums_ = other.careSkuNums_.Clone();
		priceInfo_ = other.priceInfo_ != null ? other.priceInfo_.Clone() : null;
		spuCopySaleHistory_ = other.spuCopySaleHistory_.Clone();
		_unknownFields = UnknownFieldSet.Clone(other._unknownFields);
	}

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public DBTMMarketDataIncrement Clone()
	{
		return new DBTMMarketDataIncrement(this);
	}

	public const int CareSkuNumsFieldNumber = 30;

	private static readonly MapField<string, Types.careSkuNumsFieldIncrement>.Codec _map_careSkuNums_codec =
		new(FieldCodec.ForString(10, ""), FieldCodec.ForMessage(18, Types.careSkuNumsFieldIncrement.Parser), 242);

	private readonly MapField<string, Types.careSkuNumsFieldIncrement> careSkuNums_ = new();

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public MapField<string, Types.careSkuNumsFieldIncrement> CareSkuNums => careSkuNums_;

	public const int PriceInfoFieldNumber = 50;
	private Types.priceInfoFieldIncrement priceInfo_;

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public Types.priceInfoFieldIncrement PriceInfo
	{
		get => priceInfo_;
		set => priceInfo_ = value;
	}

	public const int SpuCopySaleHistoryFieldNumber = 60;

	private static readonly MapField<long, Types.spuCopySaleHistoryFieldIncrement>.Codec _map_spuCopySaleHistory_codec =
		new(FieldCodec.ForInt64(8, 0L), FieldCodec.ForMessage(18, Types.spuCopySaleHistoryFieldIncrement.Parser), 482);

	private readonly MapField<long, Types.spuCopySaleHistoryFieldIncrement> spuCopySaleHistory_ = new();

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public MapField<long, Types.spuCopySaleHistoryFieldIncrement> SpuCopySaleHistory => spuCopySaleHistory_;

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public override bool Equals(object other)
	{
		return Equals(other as DBTMMarketDataIncrement);
	}

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public bool Equals(DBTMMarketDataIncrement other)
	{
		if (other is null) return false;
		if (ReferenceEquals(other, this)) return true;
		if (!CareSkuNums.Equals(other.CareSkuNums)) return false;
		if (!object.Equals(PriceInfo, other.PriceInfo)) return false;
		if (!SpuCopySaleHistory.Equals(other.SpuCopySaleHistory)) return false;
		return Equals(_unknownFields, other._unknownFields);
	}

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public override int GetHashCode()
	{
		int hash = 1;
		hash ^= CareSkuNums.GetHashCode();
		if (priceInfo_ != null) hash ^= PriceInfo.GetHashCode();
		hash ^= SpuCopySaleHistory.GetHashCode();
		if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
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
		careSkuNums_.WriteTo(ref output, _map_careSkuNums_codec);
		if (priceInfo_ != null)
		{
			output.WriteRawTag(146, 3);
			output.WriteMessage(PriceInfo);
		}
		spuCopySaleHistory_.WriteTo(ref output, _map_spuCopySaleHistory_codec);
		if (_unknownFields != null)
		{
			_unknownFields.WriteTo(ref output);
		}
	}

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public int CalculateSize()
	{
		int size = 0;
		size += careSkuNums_.CalculateSize(_map_careSkuNums_codec);
		if (priceInfo_ != null)
		{
			size += 2 + CodedOutputStream.ComputeMessageSize(PriceInfo);
		}
		size += spuCopySaleHistory_.CalculateSize(_map_spuCopySaleHistory_codec);
		if (_unknownFields != null)
		{
			size += _unknownFields.CalculateSize();
		}
		return size;
	}

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public void MergeFrom(DBTMMarketDataIncrement other)
	{
		if (other == null) return;
		careSkuNums_.MergeFrom(other.careSkuNums_);
		if (other.priceInfo_ != null)
		{
			if (priceInfo_ == null)
			{
				PriceInfo = new Types.priceInfoFieldIncrement();
			}
			PriceInfo.MergeFrom(other.PriceInfo);
		}
		spuCopySaleHistory_.MergeFrom(other.spuCopySaleHistory_);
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
			if ((tag & 7) == 4) return;
			switch (tag)
			{
				default:
					_unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
					break;
				case 242:
					careSkuNums_.AddEntriesFrom(ref input, _map_careSkuNums_codec);
					break;
				case 402:
					if (priceInfo_ == null)
					{
						PriceInfo = new Types.priceInfoFieldIncrement();
					}
					input.ReadMessage(PriceInfo);
					break;
				case 482:
					spuCopySaleHistory_.AddEntriesFrom(ref input, _map_spuCopySaleHistory_codec);
					break;
			}
		}
	}

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public static class Types
	{
		[DebuggerDisplay("{ToString(),nq}")]
		public sealed class careSkuNumsFieldIncrement : IMessage<careSkuNumsFieldIncrement>, IBufferMessage
		{
			private static readonly MessageParser<careSkuNumsFieldIncrement> _parser = new(() => new careSkuNumsFieldIncrement());
			private UnknownFieldSet _unknownFields;

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public static MessageParser<careSkuNumsFieldIncrement> Parser => _parser;

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public static MessageDescriptor Descriptor => DBTMMarketDataIncrement.Descriptor.NestedTypes[0];

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			MessageDescriptor IMessage.Descriptor => Descriptor;

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public careSkuNumsFieldIncrement()
			{
			}

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public careSkuNumsFieldIncrement(careSkuNumsFieldIncrement other) : this()
			{
				switch (other.ValueCase)
				{
					case ValueOneofCase.All:
						All = other.All;
						break;
					case ValueOneofCase.Inc:
						Inc = other.Inc;
						break;
					case ValueOneofCase.Del:
						Del = other.Del;
						break;
				}
				_unknownFields = UnknownFieldSet.Clone(other._unknownFields);
			}

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public careSkuNumsFieldIncrement Clone()
			{
				return new careSkuNumsFieldIncrement(this);
			}

			public const int AllFieldNumber = 1;

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public long All
			{
				get => HasAll ? (long)value_ : 0L;
				set
				{
					value_ = value;
					valueCase_ = ValueOneofCase.All;
				}
			}

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public bool HasAll => valueCase_ == ValueOneofCase.All;

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public void ClearAll()
			{
				if (HasAll) ClearValue();
			}

			public const int IncFieldNumber = 2;

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public long Inc
			{
				get => HasInc ? (long)value_ : 0L;
				set
				{
					value_ = value;
					valueCase_ = ValueOneofCase.Inc;
				}
			}

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public bool HasInc => valueCase_ == ValueOneofCase.Inc;

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public void ClearInc()
			{
				if (HasInc) ClearValue();
			}

			public const int DelFieldNumber = 3;

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public bool Del
			{
				get => HasDel && (bool)value_;
				set
				{
					value_ = value;
					valueCase_ = ValueOneofCase.Del;
				}
			}

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public bool HasDel => valueCase_ == ValueOneofCase.Del;

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public void ClearDel()
			{
				if (HasDel) ClearValue();
			}

			private object value_;

			public enum ValueOneofCase
			{
				None = 0,
				All = 1,
				Inc = 2,
				Del = 3,
			}

			private ValueOneofCase valueCase_ = ValueOneofCase.None;

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public ValueOneofCase ValueCase => valueCase_;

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
				return Equals(other as careSkuNumsFieldIncrement);
			}

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public bool Equals(careSkuNumsFieldIncrement other)
			{
				if (other is null) return false;
				if (ReferenceEquals(other, this)) return true;
				if (All != other.All) return false;
				if (Inc != other.Inc) return false;
				if (Del != other.Del) return false;
				if (ValueCase != other.ValueCase) return false;
				return object.Equals(_unknownFields, other._unknownFields);
			}

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public override int GetHashCode()
			{
				int hash = 1;
				if (HasAll) hash ^= All.GetHashCode();
				if (HasInc) hash ^= Inc.GetHashCode();
				if (HasDel) hash ^= Del.GetHashCode();
				hash ^= (int)valueCase_;
				if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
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
				if (HasAll)
				{
					output.WriteRawTag(8);
					output.WriteInt64(All);
				}
				if (HasInc)
				{
					output.WriteRawTag(16);
					output.WriteInt64(Inc);
				}
				if (HasDel)
				{
					output.WriteRawTag(24);
					output.WriteBool(Del);
				}
				if (_unknownFields != null)
				{
					_unknownFields.WriteTo(ref output);
				}
			}

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public int CalculateSize()
			{
				int size = 0;
				if (HasAll)
				{
					size += 1 + CodedOutputStream.ComputeInt64Size(All);
				}
				if (HasInc)
				{
					size += 1 + CodedOutputStream.ComputeInt64Size(Inc);
				}
				if (HasDel)
				{
					size += 1 + 1;
				}
				if (_unknownFields != null)
				{
					size += _unknownFields.CalculateSize();
				}
				return size;
			}

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public void MergeFrom(careSkuNumsFieldIncrement other)
			{
				if (other == null) return;
				switch (other.ValueCase)
				{
					case ValueOneofCase.All:
						All = other.All;
						break;
					case ValueOneofCase.Inc:
						Inc = other.Inc;
						break;
					case ValueOneofCase.Del:
						Del = other.Del;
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
					if ((tag & 7) == 4) return;
					switch (tag)
					{
						default:
							_unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
							break;
						case 8:
							All = input.ReadInt64();
							break;
						case 16:
							Inc = input.ReadInt64();
							break;
						case 24:
							Del = input.ReadBool();
							break;
					}
				}
			}
		}

		[DebuggerDisplay("{ToString(),nq}")]
		public sealed class priceInfoFieldIncrement : IMessage<priceInfoFieldIncrement>, IBufferMessage
		{
			private static readonly MessageParser<priceInfoFieldIncrement> _parser = new(() => new priceInfoFieldIncrement());
			private UnknownFieldSet _unknownFields;

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public static MessageParser<priceInfoFieldIncrement> Parser => _parser;

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public static MessageDescriptor Descriptor => DBTMMarketDataIncrement.Descriptor.NestedTypes[1];

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			MessageDescriptor IMessage.Descriptor => Descriptor;

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public priceInfoFieldIncrement()
			{
			}

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public priceInfoFieldIncrement(priceInfoFieldIncrement other) : this()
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
			public priceInfoFieldIncrement Clone()
			{
				return new priceInfoFieldIncrement(this);
			}

			public const int AllFieldNumber = 1;

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public SpuPriceInfo All
			{
				get => valueCase_ == ValueOneofCase.All ? (SpuPriceInfo)value_ : null;
				set
				{
					value_ = value;
					valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
				}
			}

			public const int IncFieldNumber = 2;

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public SpuPriceInfoIncrement Inc
			{
				get => valueCase_ == ValueOneofCase.Inc ? (SpuPriceInfoIncrement)value_ : null;
				set
				{
					value_ = value;
					valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
				}
			}

			private object value_;

			public enum ValueOneofCase
			{
				None = 0,
				All = 1,
				Inc = 2,
			}

			private ValueOneofCase valueCase_ = ValueOneofCase.None;

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public ValueOneofCase ValueCase => valueCase_;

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
				return Equals(other as priceInfoFieldIncrement);
			}

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public bool Equals(priceInfoFieldIncrement other)
			{
				if (other is null) return false;
				if (ReferenceEquals(other, this)) return true;
				if (!object.Equals(All, other.All)) return false;
				if (!object.Equals(Inc, other.Inc)) return false;
				if (ValueCase != other.ValueCase) return false;
				return object.Equals(_unknownFields, other._unknownFields);
			}

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public override int GetHashCode()
			{
				int hash = 1;
				if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
				if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
				hash ^= (int)valueCase_;
				if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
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
				{
					_unknownFields.WriteTo(ref output);
				}
			}

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public int CalculateSize()
			{
				int size = 0;
				if (valueCase_ == ValueOneofCase.All)
				{
					size += 1 + CodedOutputStream.ComputeMessageSize(All);
				}
				if (valueCase_ == ValueOneofCase.Inc)
				{
					size += 1 + CodedOutputStream.ComputeMessageSize(Inc);
				}
				if (_unknownFields != null)
				{
					size += _unknownFields.CalculateSize();
				}
				return size;
			}

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public void MergeFrom(priceInfoFieldIncrement other)
			{
				if (other == null) return;
				switch (other.ValueCase)
				{
					case ValueOneofCase.All:
						if (All == null)
						{
							All = new SpuPriceInfo();
						}
						All.MergeFrom(other.All);
						break;
					case ValueOneofCase.Inc:
						if (Inc == null)
						{
							Inc = new SpuPriceInfoIncrement();
						}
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
					if ((tag & 7) == 4) return;
					switch (tag)
					{
						default:
							_unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
							break;
						case 10:
						{
							var subBuilder = new SpuPriceInfo();
							if (valueCase_ == ValueOneofCase.All)
							{
								subBuilder.MergeFrom(All);
							}
							input.ReadMessage(subBuilder);
							All = subBuilder;
							break;
						}
						case 18:
						{
							var subBuilder = new SpuPriceInfoIncrement();
							if (valueCase_ == ValueOneofCase.Inc)
							{
								subBuilder.MergeFrom(Inc);
							}
							input.ReadMessage(subBuilder);
							Inc = subBuilder;
							break;
						}
					}
				}
			}
		}

		[DebuggerDisplay("{ToString(),nq}")]
		public sealed class spuCopySaleHistoryFieldIncrement : IMessage<spuCopySaleHistoryFieldIncrement>, IBufferMessage
		{
			private static readonly MessageParser<spuCopySaleHistoryFieldIncrement> _parser = new(() => new spuCopySaleHistoryFieldIncrement());
			private UnknownFieldSet _unknownFields;

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public static MessageParser<spuCopySaleHistoryFieldIncrement> Parser => _parser;

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public static MessageDescriptor Descriptor => DBTMMarketDataIncrement.Descriptor.NestedTypes[2];

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			MessageDescriptor IMessage.Descriptor => Descriptor;

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public spuCopySaleHistoryFieldIncrement()
			{
			}

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public spuCopySaleHistoryFieldIncrement(spuCopySaleHistoryFieldIncrement other) : this()
			{
				switch (other.ValueCase)
				{
					case ValueOneofCase.All:
						All = other.All.Clone();
						break;
					case ValueOneofCase.Inc:
						Inc = other.Inc.Clone();
						break;
					case ValueOneofCase.Del:
						Del = other.Del;
						break;
				}
				_unknownFields = UnknownFieldSet.Clone(other._unknownFields);
			}

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public spuCopySaleHistoryFieldIncrement Clone()
			{
				return new spuCopySaleHistoryFieldIncrement(this);
			}

			public const int AllFieldNumber = 1;

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public copySaleHistoryInfo All
			{
				get => valueCase_ == ValueOneofCase.All ? (copySaleHistoryInfo)value_ : null;
				set
				{
					value_ = value;
					valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
				}
			}

			public const int IncFieldNumber = 2;

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public copySaleHistoryInfoIncrement Inc
			{
				get => valueCase_ == ValueOneofCase.Inc ? (copySaleHistoryInfoIncrement)value_ : null;
				set
				{
					value_ = value;
					valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
				}
			}

			public const int DelFieldNumber = 3;

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public bool Del
			{
				get => HasDel && (bool)value_;
				set
				{
					value_ = value;
					valueCase_ = ValueOneofCase.Del;
				}
			}

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public bool HasDel => valueCase_ == ValueOneofCase.Del;

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public void ClearDel()
			{
				if (HasDel) ClearValue();
			}

			private object value_;

			public enum ValueOneofCase
			{
				None = 0,
				All = 1,
				Inc = 2,
				Del = 3,
			}

			private ValueOneofCase valueCase_ = ValueOneofCase.None;

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public ValueOneofCase ValueCase => valueCase_;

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
				return Equals(other as spuCopySaleHistoryFieldIncrement);
			}

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public bool Equals(spuCopySaleHistoryFieldIncrement other)
			{
				if (other is null) return false;
				if (ReferenceEquals(other, this)) return true;
				if (!object.Equals(All, other.All)) return false;
				if (!object.Equals(Inc, other.Inc)) return false;
				if (Del != other.Del) return false;
				if (ValueCase != other.ValueCase) return false;
				return object.Equals(_unknownFields, other._unknownFields);
			}

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public override int GetHashCode()
			{
				int hash = 1;
				if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
				if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
				if (HasDel) hash ^= Del.GetHashCode();
				hash ^= (int)valueCase_;
				if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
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
				if (HasDel)
				{
					output.WriteRawTag(24);
					output.WriteBool(Del);
				}
				if (_unknownFields != null)
				{
					_unknownFields.WriteTo(ref output);
				}
			}

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public int CalculateSize()
			{
				int size = 0;
				if (valueCase_ == ValueOneofCase.All)
				{
					size += 1 + CodedOutputStream.ComputeMessageSize(All);
				}
				if (valueCase_ == ValueOneofCase.Inc)
				{
					size += 1 + CodedOutputStream.ComputeMessageSize(Inc);
				}
				if (HasDel)
				{
					size += 1 + 1;
				}
				if (_unknownFields != null)
				{
					size += _unknownFields.CalculateSize();
				}
				return size;
			}

			[DebuggerNonUserCode]
			[GeneratedCode("protoc", null)]
			public void MergeFrom(spuCopySaleHistoryFieldIncrement other)
			{
				if (other == null) return;
				switch (other.ValueCase)
				{
					case ValueOneofCase.All:
						if (All == null)
						{
							All = new copySaleHistoryInfo();
						}
						All.MergeFrom(other.All);
						break;
					case ValueOneofCase.Inc:
						if (Inc == null)
						{
							Inc = new copySaleHistoryInfoIncrement();
						}
						Inc.MergeFrom(other.Inc);
						break;
					case ValueOneofCase.Del:
						Del = other.Del;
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
					if ((tag & 7) == 4) return;
					switch (tag)
					{
						default:
							_unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
							break;
						case 10:
						{
							var subBuilder = new copySaleHistoryInfo();
							if (valueCase_ == ValueOneofCase.All)
							{
								subBuilder.MergeFrom(All);
							}
							input.ReadMessage(subBuilder);
							All = subBuilder;
							break;
						}
						case 18:
						{
							var subBuilder = new copySaleHistoryInfoIncrement();
							if (valueCase_ == ValueOneofCase.Inc)
							{
								subBuilder.MergeFrom(Inc);
							}
							input.ReadMessage(subBuilder);
							Inc = subBuilder;
							break;
						}
						case 24:
							Del = input.ReadBool();
							break;
					}
				}
			}
		}
	}
}
