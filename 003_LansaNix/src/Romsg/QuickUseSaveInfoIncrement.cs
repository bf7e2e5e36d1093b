using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Romsg
{
	[DebuggerDisplay("{ToString(),nq}")]
	public sealed class QuickUseSaveInfoIncrement : IMessage<QuickUseSaveInfoIncrement>, IMessage, IEquatable<QuickUseSaveInfoIncrement>, IDeepCloneable<QuickUseSaveInfoIncrement>, IBufferMessage
	{
		private static readonly MessageParser<QuickUseSaveInfoIncrement> _parser = new MessageParser<QuickUseSaveInfoIncrement>(() => new QuickUseSaveInfoIncrement());

		private UnknownFieldSet _unknownFields;

		private int _hasBits0;

		public const int LieQuickUseFieldNumber = 10;

		private int lieQuickUse_;

		private static readonly int LieQuickUseDefaultValue = 0;

		public const int ItemEntryFieldNumber = 20;

		private int itemEntry_;

		private static readonly int ItemEntryDefaultValue = 0;

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public static MessageParser<QuickUseSaveInfoIncrement> Parser => _parser;

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public static MessageDescriptor Descriptor => MGPackIncrementReflection.Descriptor.MessageTypes[5];

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		MessageDescriptor IMessage.Descriptor => Descriptor;

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public int LieQuickUse
		{
			get
			{
				if ((_hasBits0 & 1) != 0)
				{
					return lieQuickUse_;
				}
				return LieQuickUseDefaultValue;
			}
			set
			{
				_hasBits0 |= 1;
				lieQuickUse_ = value;
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public bool HasLieQuickUse => (_hasBits0 & 1) != 0;

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public void ClearLieQuickUse()
		{
			_hasBits0 &= -2;
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public int ItemEntry
		{
			get
			{
				if ((_hasBits0 & 2) != 0)
				{
					return itemEntry_;
				}
				return ItemEntryDefaultValue;
			}
			set
			{
				_hasBits0 |= 2;
				itemEntry_ = value;
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public bool HasItemEntry => (_hasBits0 & 2) != 0;

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public void ClearItemEntry()
		{
			_hasBits0 &= -3;
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public QuickUseSaveInfoIncrement()
		{
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public QuickUseSaveInfoIncrement(QuickUseSaveInfoIncrement other)
			: this()
		{
			_hasBits0 = other._hasBits0;
			lieQuickUse_ = other.lieQuickUse_;
			itemEntry_ = other.itemEntry_;
			_unknownFields = UnknownFieldSet.Clone(other._unknownFields);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public QuickUseSaveInfoIncrement Clone()
		{
			return new QuickUseSaveInfoIncrement(this);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public override bool Equals(object other)
		{
			return Equals(other as QuickUseSaveInfoIncrement);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public bool Equals(QuickUseSaveInfoIncrement other)
		{
			if (other == null)
			{
				return false;
			}
			if (other == this)
			{
				return true;
			}
			if (LieQuickUse != other.LieQuickUse)
			{
				return false;
			}
			if (ItemEntry != other.ItemEntry)
			{
				return false;
			}
			return object.Equals(_unknownFields, other._unknownFields);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public override int GetHashCode()
		{
			int num = 1;
			if (HasLieQuickUse)
			{
				num ^= LieQuickUse.GetHashCode();
			}
			if (HasItemEntry)
			{
				num ^= ItemEntry.GetHashCode();
			}
			if (_unknownFields != null)
			{
				num ^= _unknownFields.GetHashCode();
			}
			return num;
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
			if (HasLieQuickUse)
			{
				output.WriteRawTag(80);
				output.WriteInt32(LieQuickUse);
			}
			if (HasItemEntry)
			{
				output.WriteRawTag(160, 1);
				output.WriteInt32(ItemEntry);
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
			int num = 0;
			if (HasLieQuickUse)
			{
				num += 1 + CodedOutputStream.ComputeInt32Size(LieQuickUse);
			}
			if (HasItemEntry)
			{
				num += 2 + CodedOutputStream.ComputeInt32Size(ItemEntry);
			}
			if (_unknownFields != null)
			{
				num += _unknownFields.CalculateSize();
			}
			return num;
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public void MergeFrom(QuickUseSaveInfoIncrement other)
		{
			if (other != null)
			{
				if (other.HasLieQuickUse)
				{
					LieQuickUse = other.LieQuickUse;
				}
				if (other.HasItemEntry)
				{
					ItemEntry = other.ItemEntry;
				}
				_unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
			}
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
			uint num;
			while ((num = input.ReadTag()) != 0)
			{
				if ((num & 7u) == 4)
				{
					break;
				}
				switch (num)
				{
				default:
					_unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
					break;
				case 80u:
					LieQuickUse = input.ReadInt32();
					break;
				case 160u:
					ItemEntry = input.ReadInt32();
					break;
				}
			}
		}
	}
}
