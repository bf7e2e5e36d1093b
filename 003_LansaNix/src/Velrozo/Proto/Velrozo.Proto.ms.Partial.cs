/*
 * Defines three message types with explicit field presence that read and write themselves in the
 * Protocol Buffers binary format: a deregistration request with a reason, metadata bytes and a
 * process name; its acknowledgement with an address and metadata; and a message with sender,
 * recipient, service name and two byte payloads. Each type keeps every field in a nullable backing
 * field where null means unset. Getters substitute an empty default, setters reject null, and the
 * Has and Clear members test and reset presence. Serialization goes from WriteTo into
 * InternalWriteTo, which emits present fields in field-number order followed by any retained
 * unknown fields; CalculateSize must sum the same pieces. Parsing goes from
 * MergeFrom(CodedInputStream) into InternalMergeFrom, which dispatches on wire tags and keeps
 * unrecognized ones so they survive a round trip.
 */
using Google.Protobuf;
using Google.Protobuf.Reflection;
using System;
using System.Diagnostics;

namespace Velrozo.Proto
{
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class MsDeregistration : IMessage<MsDeregistration>, IDeepCloneable<MsDeregistration>, IEquatable<MsDeregistration>, IBufferMessage
    {
        /// <summary>
        /// One shared parser per type; its factory gives each parse a fresh empty instance, which
        /// InternalMergeFrom then fills.
        /// </summary>
        private static readonly MessageParser<MsDeregistration> _parser = new MessageParser<MsDeregistration>(() => new MsDeregistration());
        public static MessageParser<MsDeregistration> Parser => _parser;

        /// <summary>
        /// Looks up this type at position 5 in the reflection descriptor's message list, so the
        /// index must track the order of messages there; the two sibling types use 6 and 7.
        /// </summary>
        public static MessageDescriptor Descriptor => CommonServiceReflection.Descriptor.MessageTypes[5];
        MessageDescriptor IMessage.Descriptor => Descriptor;

        /// <summary>
        /// Holds fields read from input whose tags this type does not handle. It stays null until
        /// the first such field arrives, and its contents are written back after the known fields.
        /// </summary>
        private UnknownFieldSet _unknownFields;

        /// <summary>
        /// Field numbers fix the wire tags used below: tag = (number &lt;&lt; 3) | 2 for
        /// length-delimited values, so field 1 gives 10, field 2 gives 18 and field 3 gives 26.
        /// </summary>
        public const int ReasonFieldNumber = 1;
        public const int MetadataFieldNumber = 2;
        public const int ProcessNameFieldNumber = 3;

        /// <summary>
        /// Null in any backing field means the field is unset, which is what HasReason, HasMetadata
        /// and HasProcessName test.
        /// </summary>
        private string reason_;
        private ByteString metadata_;
        private string processName_;

        public MsDeregistration()
        {
        }

        /// <summary>
        /// Copies references rather than contents for the string and ByteString values, which is
        /// sound because both types are immutable. Only the unknown-field set is cloned, so later
        /// merges into the copy don't reach the original.
        /// </summary>
        public MsDeregistration(MsDeregistration other) : this()
        {
            reason_ = other.reason_;
            metadata_ = other.metadata_;
            processName_ = other.processName_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        public MsDeregistration Clone() => new MsDeregistration(this);

        public string Reason
        {
            // An unset field reads as the empty string, so the getter can't tell unset from empty;
            // HasReason does.
            get => reason_ ?? ReasonDefaultValue;
            // Null is rejected with an exception; call ClearReason to return the field to unset.
            set => reason_ = ProtoPreconditions.CheckNotNull(value, "value");
        }
        const string ReasonDefaultValue = "";

        public bool HasReason => reason_ != null;
        /// <summary>
        /// Setting the backing field back to null makes the getter return the default again and
        /// drops the field from writes, size and hash.
        /// </summary>
        public void ClearReason() => reason_ = null;
        public ByteString Metadata
        {
            get => metadata_ ?? MetadataDefaultValue;
            set => metadata_ = ProtoPreconditions.CheckNotNull(value, "value");
        }
        private static readonly ByteString MetadataDefaultValue = ByteString.Empty;

        public bool HasMetadata => metadata_ != null;
        public void ClearMetadata() => metadata_ = null;
        public string ProcessName
        {
            get => processName_ ?? ProcessNameDefaultValue;
            set => processName_ = ProtoPreconditions.CheckNotNull(value, "value");
        }
        const string ProcessNameDefaultValue = "";

        public bool HasProcessName => processName_ != null;
        public void ClearProcessName() => processName_ = null;

        /// <summary>
        /// An object of another type becomes null through the as cast, which the typed Equals
        /// rejects.
        /// </summary>
        public override bool Equals(object other) => Equals(other as MsDeregistration);

        /// <summary>
        /// Compares through the getters, so an unset field and one set to its empty default count
        /// as equal; ByteString values compare by content. Unknown fields take part too, so two
        /// messages parsed from input with different extra fields are not equal.
        /// </summary>
        public bool Equals(MsDeregistration other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (Reason != other.Reason)
            {
                return false;
            }
            if (Metadata != other.Metadata)
            {
                return false;
            }
            if (ProcessName != other.ProcessName)
            {
                return false;
            }
            return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// Starts from 1 and XORs in the hash of each present field and of the unknown-field set;
        /// an unset field contributes nothing.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 1;
            if (HasReason)
            {
                hash ^= Reason.GetHashCode();
            }
            if (HasMetadata)
            {
                hash ^= Metadata.GetHashCode();
            }
            if (HasProcessName)
            {
                hash ^= ProcessName.GetHashCode();
            }
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        /// <summary>
        /// Renders the message as diagnostic JSON, which the DebuggerDisplay attribute also shows.
        /// </summary>
        public override string ToString() => JsonFormatter.ToDiagnosticString(this);

        /// <summary>
        /// Routes through the library, which calls InternalWriteTo with a write context over the
        /// stream.
        /// </summary>
        public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

        /// <summary>
        /// Writes each present field as its tag byte followed by a length-prefixed value, in field
        /// order. With only Reason set to "ok", the output is 10, 2, then the two UTF-8 bytes.
        /// </summary>
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (HasReason)
            {
                output.WriteRawTag(10);
                output.WriteString(Reason);
            }
            if (HasMetadata)
            {
                output.WriteRawTag(18);
                output.WriteBytes(Metadata);
            }
            if (HasProcessName)
            {
                output.WriteRawTag(26);
                output.WriteString(ProcessName);
            }
            if (_unknownFields != null)
            {
                // Unknown fields go last, so content this type doesn't recognize is passed on
                // rather than lost.
                _unknownFields.WriteTo(ref output);
            }
        }

        /// <summary>
        /// Must agree byte for byte with InternalWriteTo. Each present field costs one tag byte,
        /// since every tag here is below 128, plus its length prefix and payload; Reason "abc" adds
        /// 1 + 1 + 3 = 5.
        /// </summary>
        public int CalculateSize()
        {
            int size = 0;
            if (HasReason)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(Reason);
            }
            if (HasMetadata)
            {
                size += 1 + CodedOutputStream.ComputeBytesSize(Metadata);
            }
            if (HasProcessName)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(ProcessName);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        /// <summary>
        /// Copies only the fields that are present in other, overwriting this message's values and
        /// leaving the rest as they are. A null other changes nothing, and unknown fields from both
        /// sides are combined.
        /// </summary>
        public void MergeFrom(MsDeregistration other)
        {
            if (other == null)
            {
                return;
            }
            if (other.HasReason)
            {
                Reason = other.Reason;
            }
            if (other.HasMetadata)
            {
                Metadata = other.Metadata;
            }
            if (other.HasProcessName)
            {
                ProcessName = other.ProcessName;
            }
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// Hands the stream to the library, which calls InternalMergeFrom; existing values stay
        /// unless the input sets them.
        /// </summary>
        public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            // ReadTag yields 0 at the end of input, which ends the loop.
            while ((tag = input.ReadTag()) != 0)
            {
                // Wire type 4 ends an enclosing group, so parsing of this message stops there.
                if ((tag & 7) == 4)
                {
                    return;
                }
                switch (tag)
                {
                    // A field repeated in the input is read each time, so the last occurrence
                    // wins.
                    case 10:
                        Reason = input.ReadString();
                        break;
                    case 18:
                        Metadata = input.ReadBytes();
                        break;
                    case 26:
                        ProcessName = input.ReadString();
                        break;
                    // Any other tag, including a known field number arriving with an unexpected
                    // wire type, is kept in the unknown-field set rather than dropped.
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }

    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class MsDeregistrationAck : IMessage<MsDeregistrationAck>, IDeepCloneable<MsDeregistrationAck>, IEquatable<MsDeregistrationAck>, IBufferMessage
    {
        private static readonly MessageParser<MsDeregistrationAck> _parser = new MessageParser<MsDeregistrationAck>(() => new MsDeregistrationAck());
        public static MessageParser<MsDeregistrationAck> Parser => _parser;

        /// <summary>
        /// Sits at position 6 in the same descriptor list as the deregistration message.
        /// </summary>
        public static MessageDescriptor Descriptor => CommonServiceReflection.Descriptor.MessageTypes[6];
        MessageDescriptor IMessage.Descriptor => Descriptor;

        private UnknownFieldSet _unknownFields;

        /// <summary>
        /// Address uses tag 10 and Metadata uses tag 18, the same layout as the first two fields of
        /// MsDeregistration.
        /// </summary>
        public const int AddressFieldNumber = 1;
        public const int MetadataFieldNumber = 2;

        private string address_;
        private ByteString metadata_;

        public MsDeregistrationAck()
        {
        }

        /// <summary>
        /// As in MsDeregistration, the immutable field values are shared and only the unknown
        /// fields are cloned.
        /// </summary>
        public MsDeregistrationAck(MsDeregistrationAck other) : this()
        {
            address_ = other.address_;
            metadata_ = other.metadata_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        public MsDeregistrationAck Clone() => new MsDeregistrationAck(this);

        public string Address
        {
            // Unset reads as empty; HasAddress tells the two apart.
            get => address_ ?? AddressDefaultValue;
            set => address_ = ProtoPreconditions.CheckNotNull(value, "value");
        }
        private static readonly string AddressDefaultValue = "";

        public bool HasAddress => address_ != null;
        public void ClearAddress() => address_ = null;
        public ByteString Metadata
        {
            get => metadata_ ?? MetadataDefaultValue;
            set => metadata_ = ProtoPreconditions.CheckNotNull(value, "value");
        }
        private static readonly ByteString MetadataDefaultValue = ByteString.Empty;

        public bool HasMetadata => metadata_ != null;
        public void ClearMetadata() => metadata_ = null;

        public override bool Equals(object other) => Equals(other as MsDeregistrationAck);

        /// <summary>
        /// Follows the same rules as MsDeregistration.Equals: getter values, content comparison for
        /// Metadata, then unknown fields.
        /// </summary>
        public bool Equals(MsDeregistrationAck other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (Address != other.Address)
            {
                return false;
            }
            if (Metadata != other.Metadata)
            {
                return false;
            }
            return Equals(_unknownFields, other._unknownFields);
        }

        public override int GetHashCode()
        {
            int hash = 1;
            if (HasAddress)
            {
                hash ^= Address.GetHashCode();
            }
            if (HasMetadata)
            {
                hash ^= Metadata.GetHashCode();
            }
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        public override string ToString() => JsonFormatter.ToDiagnosticString(this);

        public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

        /// <summary>
        /// Writes Address then Metadata, each only when present; an instance with nothing set and
        /// no unknown fields writes zero bytes.
        /// </summary>
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (HasAddress)
            {
                output.WriteRawTag(10);
                output.WriteString(Address);
            }
            if (HasMetadata)
            {
                output.WriteRawTag(18);
                output.WriteBytes(Metadata);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        /// <summary>
        /// An empty acknowledgement sizes to 0; Address "xyz" alone gives 1 + 1 + 3 = 5.
        /// </summary>
        public int CalculateSize()
        {
            int size = 0;
            if (HasAddress)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(Address);
            }
            if (HasMetadata)
            {
                size += 1 + CodedOutputStream.ComputeBytesSize(Metadata);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        /// <summary>
        /// Present fields in other replace this message's values; absent ones leave the existing
        /// values in place.
        /// </summary>
        public void MergeFrom(MsDeregistrationAck other)
        {
            if (other == null)
            {
                return;
            }
            if (other.HasAddress)
            {
                Address = other.Address;
            }
            if (other.HasMetadata)
            {
                Metadata = other.Metadata;
            }
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

        /// <summary>
        /// Parses like MsDeregistration. It loops until tag 0 or an end-group tag, fills the fields
        /// for tags 10 and 18, and sends everything else to the unknown fields.
        /// </summary>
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
                    case 10:
                        Address = input.ReadString();
                        break;
                    case 18:
                        Metadata = input.ReadBytes();
                        break;
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }

    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class StatefulMsg : IMessage<StatefulMsg>, IDeepCloneable<StatefulMsg>, IEquatable<StatefulMsg>, IBufferMessage
    {
        private static readonly MessageParser<StatefulMsg> _parser = new MessageParser<StatefulMsg>(() => new StatefulMsg());
        public static MessageParser<StatefulMsg> Parser => _parser;

        /// <summary>
        /// Takes position 7 in the descriptor's message list.
        /// </summary>
        public static MessageDescriptor Descriptor => CommonServiceReflection.Descriptor.MessageTypes[7];
        MessageDescriptor IMessage.Descriptor => Descriptor;

        private UnknownFieldSet _unknownFields;

        /// <summary>
        /// The five length-delimited fields give tags 10, 18, 26, 34 and 42, that is, field number
        /// times 8 plus 2.
        /// </summary>
        public const int FromFieldNumber = 1;
        public const int ToFieldNumber = 2;
        public const int ServiceFieldNumber = 3;
        public const int ParamsFieldNumber = 4;
        public const int ContextFieldNumber = 5;

        /// <summary>
        /// From, To and Service hold text; Params and Context hold raw bytes whose contents this
        /// type does not interpret.
        /// </summary>
        private string from_;
        private string to_;
        private string service_;
        private ByteString params_;
        private ByteString context_;

        public StatefulMsg()
        {
        }

        /// <summary>
        /// Shares the immutable strings and byte payloads and clones only the unknown-field set, so
        /// the copy costs little even with large Params or Context.
        /// </summary>
        public StatefulMsg(StatefulMsg other) : this()
        {
            from_ = other.from_;
            to_ = other.to_;
            service_ = other.service_;
            params_ = other.params_;
            context_ = other.context_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        public StatefulMsg Clone() => new StatefulMsg(this);

        public string From
        {
            get => from_ ?? FromDefaultValue;
            set => from_ = ProtoPreconditions.CheckNotNull(value, "value");
        }
        private static readonly string FromDefaultValue = "";

        public bool HasFrom => from_ != null;
        public void ClearFrom() => from_ = null;
        public string To
        {
            get => to_ ?? ToDefaultValue;
            set => to_ = ProtoPreconditions.CheckNotNull(value, "value");
        }
        private static readonly string ToDefaultValue = "";

        public bool HasTo => to_ != null;
        public void ClearTo() => to_ = null;
        public string Service
        {
            get => service_ ?? ServiceDefaultValue;
            set => service_ = ProtoPreconditions.CheckNotNull(value, "value");
        }
        private static readonly string ServiceDefaultValue = "";

        public bool HasService => service_ != null;
        public void ClearService() => service_ = null;
        public ByteString Params
        {
            get => params_ ?? ParamsDefaultValue;
            set => params_ = ProtoPreconditions.CheckNotNull(value, "value");
        }
        private static readonly ByteString ParamsDefaultValue = ByteString.Empty;

        public bool HasParams => params_ != null;
        public void ClearParams() => params_ = null;
        public ByteString Context
        {
            get => context_ ?? ContextDefaultValue;
            set => context_ = ProtoPreconditions.CheckNotNull(value, "value");
        }
        private static readonly ByteString ContextDefaultValue = ByteString.Empty;

        public bool HasContext => context_ != null;
        public void ClearContext() => context_ = null;

        public override bool Equals(object other) => Equals(other as StatefulMsg);

        /// <summary>
        /// Compares the five fields by value in the order From, To, Service, Params, Context, and
        /// the first mismatch returns false. If all five match, the unknown fields are compared
        /// last.
        /// </summary>
        public bool Equals(StatefulMsg other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (From != other.From)
            {
                return false;
            }
            if (To != other.To)
            {
                return false;
            }
            if (Service != other.Service)
            {
                return false;
            }
            if (Params != other.Params)
            {
                return false;
            }
            if (Context != other.Context)
            {
                return false;
            }
            return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// XOR makes the result independent of the order in which fields are hashed; unset fields
        /// leave it unchanged.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 1;
            if (HasFrom)
            {
                hash ^= From.GetHashCode();
            }
            if (HasTo)
            {
                hash ^= To.GetHashCode();
            }
            if (HasService)
            {
                hash ^= Service.GetHashCode();
            }
            if (HasParams)
            {
                hash ^= Params.GetHashCode();
            }
            if (HasContext)
            {
                hash ^= Context.GetHashCode();
            }
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        public override string ToString() => JsonFormatter.ToDiagnosticString(this);

        public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

        /// <summary>
        /// Fields go out in ascending field number, and CalculateSize must count exactly this set.
        /// With only a three-byte Context, the output is 42, 3, then the bytes.
        /// </summary>
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (HasFrom)
            {
                output.WriteRawTag(10);
                output.WriteString(From);
            }
            if (HasTo)
            {
                output.WriteRawTag(18);
                output.WriteString(To);
            }
            if (HasService)
            {
                output.WriteRawTag(26);
                output.WriteString(Service);
            }
            if (HasParams)
            {
                output.WriteRawTag(34);
                output.WriteBytes(Params);
            }
            if (HasContext)
            {
                output.WriteRawTag(42);
                output.WriteBytes(Context);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        /// <summary>
        /// Sums the five fields plus the unknown fields; From "a" with a 4-byte Params gives (1 + 1
        /// + 1) + (1 + 1 + 4) = 9.
        /// </summary>
        public int CalculateSize()
        {
            int size = 0;
            if (HasFrom)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(From);
            }
            if (HasTo)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(To);
            }
            if (HasService)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(Service);
            }
            if (HasParams)
            {
                size += 1 + CodedOutputStream.ComputeBytesSize(Params);
            }
            if (HasContext)
            {
                size += 1 + CodedOutputStream.ComputeBytesSize(Context);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        /// <summary>
        /// Lets a partial message update another because only present fields are applied. A message
        /// that sets only To changes To and keeps From, Service, Params and Context.
        /// </summary>
        public void MergeFrom(StatefulMsg other)
        {
            if (other == null)
            {
                return;
            }
            if (other.HasFrom)
            {
                From = other.From;
            }
            if (other.HasTo)
            {
                To = other.To;
            }
            if (other.HasService)
            {
                Service = other.Service;
            }
            if (other.HasParams)
            {
                Params = other.Params;
            }
            if (other.HasContext)
            {
                Context = other.Context;
            }
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

        /// <summary>
        /// Reads tags until the end of input or an end-group tag. Tags 10 through 42 fill the five
        /// fields, with strings decoded as UTF-8 and byte fields read as ByteString, and any other
        /// tag is kept as an unknown field.
        /// </summary>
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
                    case 10:
                        From = input.ReadString();
                        break;
                    case 18:
                        To = input.ReadString();
                        break;
                    case 26:
                        Service = input.ReadString();
                        break;
                    // Each read replaces Params wholesale; byte payloads from repeated occurrences
                    // are not concatenated.
                    case 34:
                        Params = input.ReadBytes();
                        break;
                    case 42:
                        Context = input.ReadBytes();
                        break;
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }
}
