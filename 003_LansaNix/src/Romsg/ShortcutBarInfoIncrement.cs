using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Romsg
{
	[DebuggerDisplay("{ToString(),nq}")]
	public sealed class ShortcutBarInfoIncrement : IMessage<ShortcutBarInfoIncrement>, IMessage, IEquatable<ShortcutBarInfoIncrement>, IDeepCloneable<ShortcutBarInfoIncrement>, IBufferMessage
	{
		private static readonly MessageParser<ShortcutBarInfoIncrement> _parser = new MessageParser<ShortcutBarInfoIncrement>(() => new ShortcutBarInfoIncrement());

		private UnknownFieldSet _unknownFields;

		private int _hasBits0;

		public const int SlotIndexFieldNumber = 10;

		private int slotIndex_;

		private static readonly int SlotIndexDefaultValue = 0;

		public const int ItemGuidFieldNumber = 20;

		private long itemGuid_;

		private static readonly long ItemGuidDefaultValue = 0L;

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public static MessageParser<ShortcutBarInfoIncrement> Parser => _parser;

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public static MessageDescriptor Descriptor => MGPackIncrementReflection.Descriptor.MessageTypes[6];

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		MessageDescriptor IMessage.Descriptor => Descriptor;

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public int SlotIndex
		{
			get
			{
				if ((_hasBits0 & 1) != 0)
				{
					return slotIndex_;
				}
				return SlotIndexDefaultValue;
			}
			set
			{
				_hasBits0 |= 1;
				slotIndex_ = value;
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public bool HasSlotIndex => (_hasBits0 & 1) != 0;

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public void ClearSlotIndex()
		{
			_hasBits0 &= -2;
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public long ItemGuid
		{
			get
			{
				if ((_hasBits0 & 2) != 0)
				{
					return itemGuid_;
				}
				return ItemGuidDefaultValue;
			}
			set
			{
				_hasBits0 |= 2;
				itemGuid_ = value;
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public bool HasItemGuid => (_hasBits0 & 2) != 0;

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public void ClearItemGuid()
		{
			_hasBits0 &= -3;
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public ShortcutBarInfoIncrement()
		{
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public ShortcutBarInfoIncrement(ShortcutBarInfoIncrement other)
			: this()
		{
			_hasBits0 = other._hasBits0;
			slotIndex_ = other.slotIndex_;
			itemGuid_ = other.itemGuid_;
			_unknownFields = UnknownFieldSet.Clone(other._unknownFields);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public ShortcutBarInfoIncrement Clone()
		{
			return new ShortcutBarInfoIncrement(this);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public override bool Equals(object other)
		{
			return Equals(other as ShortcutBarInfoIncrement);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public bool Equals(ShortcutBarInfoIncrement other)
		{
			if (other == null)
			{
				return false;
			}
			if (other == this)
			{
				return true;
			}
			if (SlotIndex != other.SlotIndex)
			{
				return false;
			}
			if (ItemGuid != other.ItemGuid)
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
			if (HasSlotIndex)
			{
				num ^= SlotIndex.GetHashCode();
			}
			if (HasItemGuid)
			{
				num ^= ItemGuid.GetHashCode();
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
			if (HasSlotIndex)
			{
				output.WriteRawTag(80);
				output.WriteInt32(SlotIndex);
			}
			if (HasItemGuid)
			{
				output.WriteRawTag(160, 1);
				output.WriteInt64(ItemGuid);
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
			if (HasSlotIndex)
			{
				num += 1 + CodedOutputStream.ComputeInt32Size(SlotIndex);
			}
			if (HasItemGuid)
			{
				num += 2 + CodedOutputStream.ComputeInt64Size(ItemGuid);
			}
			if (_unknownFields != null)
			{
				num += _unknownFields.CalculateSize();
			}
			return num;
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public void MergeFrom(ShortcutBarInfoIncrement other)
		{
			if (other != null)
			{
				if (other.HasSlotIndex)
				{
					SlotIndex = other.SlotIndex;
				}
				if (other.HasItemGuid)
				{
					ItemGuid = other.ItemGuid;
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
					SlotIndex = input.ReadInt32();
					break;
				case 160u:
					ItemGuid = input.ReadInt64();
					break;
				}
			}
		}
	}
}
