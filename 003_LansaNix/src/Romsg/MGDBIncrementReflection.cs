/*
 * Exposes a protobuf file descriptor to callers through a static read-only property backed by one
 * private static field.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Romsg {
    ///<summary>Holder for reflection information generated from MGDBIncrement.proto</summary>
    public static partial class MGDBIncrementReflection {
        #region Descriptor

        /// <summary>
        /// Starts as null; the null-forgiving operator only silences nullable warnings, so reads
        /// see null until the field is assigned.
        /// </summary>
        private static pbr::FileDescriptor descriptor = null!;

        /// <summary>
        /// Returns the field as it stands, with no null check or lazy setup.
        /// </summary>
        public static pbr::FileDescriptor Descriptor {
            get { return descriptor; }
        }
        #endregion
    }
}

#endregion Designer generated code
