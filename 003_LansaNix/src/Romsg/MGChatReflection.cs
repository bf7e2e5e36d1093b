#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

    /// <summary>
    /// Static, so it is never instantiated. Its only state is the single descriptor field, which
    /// the type initializer fills and the Descriptor property reads. Nothing in this class writes
    /// that field after construction, so every caller sees the same FileDescriptor instance for the
    /// life of the app domain.
    /// </summary>
    public static class MGChatReflection {

        #region Descriptor
        /// <summary>
        /// Returns the one FileDescriptor that covers every enum and message listed in the static
        /// constructor. Because the class has an explicit static constructor, the runtime runs it
        /// before this getter's first use, so callers never see the descriptor half built. If
        /// construction throws, the runtime wraps the error in a TypeInitializationException. Every
        /// later access to this class then throws that same exception again instead of retrying, so
        /// a bad schema or type list breaks all protobuf reflection over these chat messages, not
        /// just one call.
        /// </summary>
        public static pbr::FileDescriptor Descriptor {
            // The getter takes no lock and does no null check. It relies on the runtime's
            // guarantee that the type initializer has finished before any static member of the
            // class is used.
            get { return descriptor; }
        }
        /// <summary>
        /// Assigned exactly once, in the last statement of the static constructor, and never
        /// reassigned. If FromGeneratedCode throws, the assignment never happens, and the class
        /// stays unusable because of the failed initializer.
        /// </summary>
        private static pbr::FileDescriptor descriptor;

        /// <summary>
        /// The runtime runs this once per app domain, on the first touch of any static member. The
        /// steps must run in this order: decode the bytes first, then build the descriptor from
        /// them. Reading MGCommonReflection.Descriptor inside the call below forces that class's
        /// own initializer to finish first. That makes the imported schema available before this
        /// file's descriptor, whose messages may refer to it, is resolved.
        /// </summary>
        static MGChatReflection() {
            // string.Concat joins the pieces in the order written, and the result is decoded as a
            // whole. Only the order and content of the pieces matter, not where the breaks fall; a
            // four-character base64 group may span two pieces. Changing any character changes the
            // decoded schema bytes. Text that is not valid base64 makes FromBase64String throw
            // FormatException, which aborts the initializer. The decoded bytes must declare the
            // same enums and messages, in the same order, that the type lists passed to
            // FromGeneratedCode name. Editing one side without the other breaks the match.
            byte[] descriptorData = global::System.Convert.FromBase64String(
                string.Concat(
                    "Cg1NR19DaGF0LnByb3RvEgVyb21zZxoPTUdfQ29tbW9uLnByb3RvIjgKDkNv",
                    "bW1vbkxpbmtJbmZvEhIKCnRlbXBsYXRlSWQYASABKAUSEgoKY29tbW9uRGF0",
                    "YRgCIAEoCSI2ChFTb3VuZFRyYW5zbWlzc2lvbhISCgpwbGF5ZXJOYW1lGAEg",
                    "ASgJEg0KBXdvcmRzGAIgASgJIlMKFUR1bmdlb25DbGVhckJyb2FkQ2FzdBIW",
                    "Cg50ZWFtTGVhZGVyTmFtZRgBIAEoCRIOCgZib3NzSWQYAiABKAUSEgoKcGxh",
                    "eWVyTmFtZRgDIAMoCSJvChdGcmllbmRHaWZ0QnJvYWRDYXN0SW5mbxISCgpw",
                    "bGF5ZXJOYW1lGAEgASgJEg0KBXdvcmRzGAIgASgJEg4KBml0ZW1JZBgDIAEo",
                    "AxISCgp0YXJnZXROYW1lGAQgASgJEg0KBWNvdW50GAUgASgFIp4BCg9Ob3Jt",
                    "YWxFeHRyYURhdGESFQoNaUNoYW5uZWxJbmRleBgBIAEoBRISCgpiSXNFeHBv",
                    "c2VkGAIgASgIEg8KB2JJc0NvcHkYAyABKAgSJQoJZUNoYXRUeXBlGAQgASgO",
                    "MhIucm9tc2cuU2VuZE1zZ1R5cGUSDwoHaVJvbGVJZBgFIAEoBBIXCg9pVWlX",
                    "b3JkVGVtcGxhdGUYBiABKAUitwEKF1NpbmdsZVNoYXJlSXRlbUxpbmtEYXRh",
                    "EhAKCGl0ZW1OYW1lGAEgASgJEg4KBml0ZW1JZBgCIAEoBRISCgppbnN0YW5j",
                    "ZUlkGAMgASgEEhcKD2l0ZW1EYXRhSnNvblN0chgEIAEoCRISCgpzdGFydElu",
                    "ZGV4GAUgASgFEhAKCGVuZEluZGV4GAYgASgFEicKBHR5cGUYByABKA4yGS5y",
                    "b21zZy5TZXJ2ZXJDaGF0VGVtcGxhdGUijgEKEEFsbFNoYXJlSXRlbURhdGES",
                    "FAoMY2hhbm5lbEluZGV4GAEgASgFEiQKCHNlbmRUeXBlGAIgASgOMhIucm9t",
                    "c2cuU2VuZE1zZ1R5cGUSEAoIc2VuZGVySWQYAyABKAQSLAoEZGF0YRgEIAMo",
                    "CzIeLnJvbXNnLlNpbmdsZVNoYXJlSXRlbUxpbmtEYXRhIqIBChBMb2NhdGlv",
                    "bkxpbmtEYXRhEg8KB2NvbnRlbnQYASABKAkSDQoFbWFwSWQYAiABKAUSCQoB",
                    "eBgDIAEoBRIJCgF5GAQgASgFEgkKAXoYBSABKAUSEgoKc3RhcnRJbmRleBgG",
                    "IAEoBRIQCghlbmRJbmRleBgHIAEoBRInCgR0eXBlGAggASgOMhkucm9tc2cu",
                    "U2VydmVyQ2hhdFRlbXBsYXRlIpQBChFNZW50aW9uZWRMaW5rRGF0YRIVCg1y",
                    "ZXBseVRhcmdldElkGAEgASgEEhkKEXJlcGx5Q2hhbm5lbEluZGV4GAIgASgF",
                    "EhIKCnN0YXJ0SW5kZXgYAyABKAUSEAoIZW5kSW5kZXgYBCABKAUSJwoEdHlw",
                    "ZRgFIAEoDjIZLnJvbXNnLlNlcnZlckNoYXRUZW1wbGF0ZSJOChtHdWlsZFRv",
                    "b2xQZXJtaXNzaW9uQ2FzdEluZm8SLwoPd2FydGltZVRvb2xUeXBlGAEgASgO",
                    "MhYucm9tc2cuV2FydGltZVRvb2xUeXBlIjcKD0JhdHRsZVNob3V0SW5mbxIS",
                    "CgpwbGF5ZXJOYW1lGAEgASgJEhAKCG5wY0NmZ0lEGAIgASgDIjAKGkd1aWxk",
                    "Q2FtcEZpcmVBZGRBY2NlbGVyYW50EhIKCnBsYXllck5hbWUYASABKAkiPQoY",
                    "R3VpbGRDYW1wRmlyZUx1Y2t5UGxheWVyEhIKCnBsYXllck5hbWUYASADKAkS",
                    "DQoFbGV2ZWwYAiABKAUiLQoXR3VpbGRDYW1wRmlyZUJvc3NLaWxsZXISEgoK",
                    "cGxheWVyTmFtZRgBIAEoCSI0Cg9NdnBLaWxsZXJOb3RpZnkSDQoFbXZwSWQY",
                    "ASABKAMSEgoKcGxheWVyTmFtZRgCIAEoCSIwChBNdnBSZWZyZXNoTm90aWZ5",
                    "Eg0KBW12cElkGAEgASgFEg0KBW1hcElkGAIgASgDIpcBCgxOcGNTaG91dElu",
                    "Zm8SEwoLbnBjQ29uZmlnSWQYASABKAMSEgoKbnBjUG9pbnRJZBgCIAEoBRIN",
                    "CgVtYXBJZBgDIAEoAxITCgtucGNFbnRpdHlJZBgEIAEoAxIUCgxucGNDYW1w",
                    "SW5kZXgYBSABKAMSEAoIVGFyZ2V0SWQYBiABKAMSEgoKVGFyZ2V0Q2FtcBgH",
                    "IAEoBSJBCgxNYXBTaG91dEluZm8SDQoFbWFwSWQYASABKAUSEwoLbWFwRW50",
                    "aXR5SWQYAiABKAMSDQoFc3RhZ2UYAyABKAUiXQoPUGxheWVyU2hvdXRJbmZv",
                    "EhAKCHBsYXllcklkGAEgASgDEhIKCnBsYXllckNhbXAYAiABKAUSEAoIdGFy",
                    "Z2V0SWQYAyABKAMSEgoKVGFyZ2V0Q2FtcBgEIAEoBSKiAgoSR3VpbGRDdXN0",
                    "b21pemVJbmZvEg8KB2d1aWxkSWQYASABKAMSEQoJZ3VpbGROYW1lGAIgASgJ",
                    "Eg0KBWxldmVsGAMgASgFEhYKDmpvaW5MZXZlbExpbWl0GAQgASgFEg8KB2Nv",
                    "bnRlbnQYBSABKAkSJgoIaGVhZEljb24YBiABKAsyFC5yb21zZy5HdWlsZEhl",
                    "YWRJY29uEhMKC2hlbHBlckNvdW50GAcgASgFEhYKDmhlbHBlck1heENvdW50",
                    "GAggASgFEhAKCHBsYXllcklkGAkgASgDEhIKCm1lbWJlck5hbWUYCiABKAkS",
                    "EAoIb2ZmaWNpYWwYCyABKAUSDgoGdGVhbUlkGAwgASgDEhMKC21lbWJlck5h",
                    "bWUyGA0gASgJIlkKG0FkdmVudHVyZUdyb3VwQ3VzdG9taXplSW5mbxINCgV0",
                    "b2tlbhgBIAEoAxISCgpwbGF5ZXJOYW1lGAIgASgJEhcKD2FkdmVudEdyb3Vw",
                    "TmFtZRgDIAEoCSK3CAoRQ2hhdEN1c3RvbWl6ZURhZGESMwoRc291bmRUcmFu",
                    "c21pc3Npb24YASABKAsyGC5yb21zZy5Tb3VuZFRyYW5zbWlzc2lvbhI2ChBk",
                    "dW5nZW9uQ2xlYXJEYXRhGAIgASgLMhwucm9tc2cuRHVuZ2VvbkNsZWFyQnJv",
                    "YWRDYXN0EjYKDmZyaWVuZEdpZnREYXRhGAMgASgLMh4ucm9tc2cuRnJpZW5k",
                    "R2lmdEJyb2FkQ2FzdEluZm8SMwoRZHVwZ2VvbkdhdGhlckRhdGEYBCABKAsy",
                    "GC5yb21zZy5EdW5nZW9uR2F0aGVyRGF0YRJHChtndWlsZFRvb2xQZXJtaXNz",
                    "aW9uQ2FzdEluZm8YBSABKAsyIi5yb21zZy5HdWlsZFRvb2xQZXJtaXNzaW9u",
                    "Q2FzdEluZm8SEQoJaW50UGFyYW1zGAYgAygDEioKCmJhdHRsZUluZm8YByAB",
                    "KAsyFi5yb21zZy5CYXR0bGVTaG91dEluZm8SLQoMdHJlYXN1cmVCb3NzGAgg",
                    "ASgLMhcucm9tc2cuVHJlYXN1cmVCb3NzSW5mbxI8ChFhZGRBY2NlbGVyYW50",
                    "SW5mbxgJIAEoCzIhLnJvbXNnLkd1aWxkQ2FtcEZpcmVBZGRBY2NlbGVyYW50",
                    "EjgKD2x1Y2t5UGxheWVySW5mbxgKIAEoCzIfLnJvbXNnLkd1aWxkQ2FtcEZp",
                    "cmVMdWNreVBsYXllchIyCgpib3NzS2lsbGVyGAsgASgLMh4ucm9tc2cuR3Vp",
                    "bGRDYW1wRmlyZUJvc3NLaWxsZXISIwoGcGFyYW1zGAwgASgLMhMucm9tc2cu",
                    "TGFuZ3VhZ2VEYXRhEisKCm12cFJlZnJlc2gYDSABKAsyFy5yb21zZy5NdnBS",
                    "ZWZyZXNoTm90aWZ5EikKCW12cEtpbGxlchgOIAEoCzIWLnJvbXNnLk12cEtp",
                    "bGxlck5vdGlmeRI1ChJhdWN0aW9uU3VjY2VlZEluZm8YDyABKAsyGS5yb21z",
                    "Zy5BdWN0aW9uU3VjY2VlZEluZm8SKQoMbnBjU2hvdXRJbmZvGBAgASgLMhMu",
                    "cm9tc2cuTnBjU2hvdXRJbmZvEikKDG1hcFNob3V0SW5mbxgRIAEoCzITLnJv",
                    "bXNnLk1hcFNob3V0SW5mbxIvCg9wbGF5ZXJTaG91dEluZm8YEiABKAsyFi5y",
                    "b21zZy5QbGF5ZXJTaG91dEluZm8SNgoRb25lUGllY2VCb2FyZENhc3QYEyAB",
                    "KAsyGy5yb21zZy5PbmVQaWVjZU1hcEJyb2FkQ2FzdBI1ChJndWlsZEN1c3Rv",
                    "bWl6ZURhdGEYFCABKAsyGS5yb21zZy5HdWlsZEN1c3RvbWl6ZUluZm8SOwoP",
                    "YWR2ZW50R3JvdXBEYXRhGBUgASgLMiIucm9tc2cuQWR2ZW50dXJlR3JvdXBD",
                    "dXN0b21pemVJbmZvIiYKFE9uZVBpZWNlTWFwQnJvYWRDYXN0Eg4KBm1hcElk",
                    "cxgBIAMoBSI4ChJBdWN0aW9uU3VjY2VlZEluZm8SEgoKcGxheWVyTmFtZRgB",
                    "IAEoCRIOCgZpdGVtSWQYAiABKAMiNQoQVHJlYXN1cmVCb3NzSW5mbxISCgpw",
                    "bGF5ZXJOYW1lGAEgASgJEg0KBW1hcElkGAIgASgFIkMKDUNoYXRQYXJhbWV0",
                    "ZXISDgoGcGFyYW1zGAEgAygJEiIKBHR5cGUYAiABKA4yFC5yb21zZy5DaGF0",
                    "UGFyYW1UeXBlIhEKD0lNU0RLVXNlclNpZ1JlcSJYCg9JTVNES1VzZXJTaWdS",
                    "c3ASDgoGcmVzdWx0GAEgASgFEg8KB3VzZXJTaWcYAiABKAkSEAoIc2RrQXBw",
                    "SUQYAyABKAUSEgoKZXhwaXJlVGltZRgEIAEoAyIlChJKb2luQ2hhdENoYW5u",
                    "ZWxSZXESDwoHZ3JvdXBJZBgBIAEoCSJMChJKb2luQ2hhdENoYW5uZWxSc3AS",
                    "DgoGcmVzdWx0GAEgASgFEiYKA3JlcRgCIAEoCzIZLnJvbXNnLkpvaW5DaGF0",
                    "Q2hhbm5lbFJlcSJHChlNdXRlUGxheWVySW5DaGFubmVsTm90aWZ5EhoKEmNo",
                    "YXRDaGFubmVsR3JvdXBJZBgBIAEoCRIOCgZpc011dGUYAiABKAgqkQEKDUJy",
                    "b2FkQ2FzdFR5cGUSFgoSQlJPQURDQVNUX1RZUEVfTUlOEAASGQoVQlJPQURD",
                    "QVNUX1RZUEVfU1lTVEVNEAESGgoWQlJPQURDQVNUX1RZUEVfTUFSUVVFRRAC",
                    "EhkKFUJST0FEQ0FTVF9UWVBFX0JBVFRMRRADEhYKEkJST0FEQ0FTVF9UWVBF",
                    "X01BWBAEKpcBCg1WaWV3R3JvdXBUeXBlEhYKElZJRVdHUk9VUF9UWVBFX01J",
                    "ThAAEhgKFFZJRVdHUk9VUF9UWVBFX0dVSUxEEAESHQoZVklFV0dST1VQX1RZ",
                    "UEVfR1ZHX0JBVFRMRRACEh0KGVZJRVdHUk9VUF9UWVBFX0dWR19DQVNUTEUQ",
                    "AxIWChJWSUVXR1JPVVBfVFlQRV9NQVgQBCqLAwoPQ2hhdENoYW5uZWxUeXBl",
                    "EhgKFENIQVRDSEFOTkVMX1RZUEVfTUlOEAASGgoWQ0hBVENIQU5ORUxfVFlQ",
                    "RV9XT1JMRBABEhoKFkNIQVRDSEFOTkVMX1RZUEVfR1VJTEQQAhIZChVDSEFU",
                    "Q0hBTk5FTF9UWVBFX1RFQU0QAxIbChdDSEFUQ0hBTk5FTF9UWVBFX05FQVJC",
                    "WRAEEh8KG0NIQVRDSEFOTkVMX1RZUEVfU0VDUkVUQ0hBVBAFEhsKF0NIQVRD",
                    "SEFOTkVMX1RZUEVfU0NIT09MEAYSHQoZQ0hBVENIQU5ORUxfVFlQRV9UUkVF",
                    "SE9MRRAHEhwKGENIQVRDSEFOTkVMX1RZUEVfUkVDUlVJVBAIEhsKF0NIQVRD",
                    "SEFOTkVMX1RZUEVfU1lTVEVNEAkSHAoYQ0hBVENIQU5ORUxfVFlQRV9CQVJS",
                    "T09NEAoSHgoaQ0hBVENIQU5ORUxfVFlQRV9UT1BMVVhVUlkQCxIYChRDSEFU",
                    "Q0hBTk5FTF9UWVBFX01BWBAMKj0KC1NlbmRNc2dUeXBlEgwKCENoYXROb25l",
                    "EAASDwoLUHJpdmF0ZUNoYXQQARIPCgtDaGFubmVsQ2hhdBACKoMDChJTZXJ2",
                    "ZXJDaGF0VGVtcGxhdGUSFgoSQ0hBVF9URU1QTEFURV9OT05FEAASGQoVQ0hB",
                    "VF9URU1QTEFURV9SRUNSVUlUEAESIwofQ0hBVF9URU1QTEFURV9TT1VORFRS",
                    "QU5TTUlTU0lPThACEh4KGkNIQVRfVEVNUExBVEVfRFVOR0VPTkNMRUFSEAMS",
                    "GwoXQ0hBVF9URU1QTEFURV9JVEVNU0hBUkUQBBIYChRDSEFUX1RFTVBMQVRF",
                    "X05PUk1BTBAFEh8KG0NIQVRfVEVNUExBVEVfTE9DQVRJT05TSEFSRRAGEhsK",
                    "F0NIQVRfVEVNUExBVEVfTUVOVElPTkVEEAcSHwobQ0hBVF9URU1QTEFURV9D",
                    "UkVBVEVfSEVMUEVSEGQSHwobQ0hBVF9URU1QTEFURV9HVUlMRF9SRUNSVUlU",
                    "EGUSHAoYQ0hBVF9URU1QTEFURV9FTElURV9URUFNEGYSIAocQ0hBVF9URU1Q",
                    "TEFURV9BRFZFTlRVUkVHUk9VUBBnKrQGCg1DaGF0UGFyYW1UeXBlEhUKEUNI",
                    "QVRfUEFSQU1fU1RSSU5HEAASFgoSQ0hBVF9QQVJBTV9URU5CT1NTEAESGgoW",
                    "Q0hBVF9QQVJBTV9TVFJJTkdfTElTVBACEhMKD0NIQVRfUEFSQU1fSVRFTRAD",
                    "EhcKE0NIQVRfUEFSQU1fTlBDX05BTUUQBBIZChVDSEFUX1BBUkFNX0lOVDY0",
                    "X0xJU1QQBRISCg5DSEFUX1BBUkFNX01BUBAGEhQKEENIQVRfUEFSQU1fSU5U",
                    "NjQQBxITCg9DSEFUX1BBUkFNX1RZUEUQCBIYChRDSEFUX1BBUkFNX1BMQVlF",
                    "Ul9JRBAJEhoKFkNIQVRfUEFSQU1fUExBWUVSX0NBTVAQChIXChNDSEFUX1BB",
                    "UkFNX05QQ19JQ09OEAsSHQoZQ0hBVF9QQVJBTV9OUENfUE9JTlRfSUNPThAM",
                    "EhcKE0NIQVRfUEFSQU1fTlBDX0NBTVAQDRIfChtDSEFUX1BBUkFNX1BMQVlF",
                    "Ul9OQU1FX0NBTVAQDhIhCh1DSEFUX1BBUkFNX0dVSUxEX1BJQ1RSVUVfTkFN",
                    "RRAPEhwKGENIQVRfUEFSQU1fR1VJTERfQVJFQV9JRBAQEiAKHENIQVRfUEFS",
                    "QU1fTUVTU0FHRV9DT1VOVERPV04QERIVChFDSEFUX1BBUkFNX0dBVEhFUhAS",
                    "EhcKE0NIQVRfUEFSQU1fTUFQX0xJU1QQExIcChhDSEFUX1BBUkFNX0NBTVBG",
                    "SVJFX1NIT1cQFBIbChdDSEFUX1BBUkFNX0xJRkVKT0JfR0FNRRAVEh0KGUNI",
                    "QVRfUEFSQU1fR1VJTERfT0ZGSUNJQUwQFhIgChxDSEFUX1BBUkFNX0NBTVBG",
                    "SVJFX0FGRklYX0lEEBcSIQodQ0hBVF9QQVJBTV9PTkVQSUVDRV9TQ0VORUxJ",
                    "TkUQGBIYChRDSEFUX1BBUkFNX1RJTUVTVEFNUBAZEh0KGUNIQVRfUEFSQU1f",
                    "V09STERfUE9TSVRJT04QGhIhCh1DSEFUX1BBUkFNX1BMQVlFUl9QTEFDRUhP",
                    "TERFUhAbEhoKFkNIQVRfUEFSQU1fUExBWUVSX05BTUUQHGIGcHJvdG8z"));
            // Parses the bytes into a FileDescriptor and resolves its import against the single
            // dependency passed in. It then pairs the CLR types with schema entries by position:
            // the six types in the first array with the file's enums, and the thirty-one entries
            // in the nested array with its messages. Each message entry supplies its Parser and
            // the C# property names of its fields, in field order; for example, CommonLinkInfo
            // gives TemplateId, then CommonData. The four trailing nulls mean no oneofs, nested
            // enums, extensions or nested types. IMSDKUserSigReq passes null names because it has
            // no fields. The outer null means the file declares no extensions.
            descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
                new pbr::FileDescriptor[] { global::Romsg.MGCommonReflection.Descriptor, },
                new pbr::GeneratedClrTypeInfo(new[] { typeof(global::Romsg.BroadCastType), typeof(global::Romsg.ViewGroupType), typeof(global::Romsg.ChatChannelType), typeof(global::Romsg.SendMsgType), typeof(global::Romsg.ServerChatTemplate), typeof(global::Romsg.ChatParamType), }, null, new pbr::GeneratedClrTypeInfo[] {
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CommonLinkInfo), global::Romsg.CommonLinkInfo.Parser, new[]{ "TemplateId", "CommonData" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SoundTransmission), global::Romsg.SoundTransmission.Parser, new[]{ "PlayerName", "Words" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DungeonClearBroadCast), global::Romsg.DungeonClearBroadCast.Parser, new[]{ "TeamLeaderName", "BossId", "PlayerName" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FriendGiftBroadCastInfo), global::Romsg.FriendGiftBroadCastInfo.Parser, new[]{ "PlayerName", "Words", "ItemId", "TargetName", "Count" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.NormalExtraData), global::Romsg.NormalExtraData.Parser, new[]{ "IChannelIndex", "BIsExposed", "BIsCopy", "EChatType", "IRoleId", "IUiWordTemplate" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SingleShareItemLinkData), global::Romsg.SingleShareItemLinkData.Parser, new[]{ "ItemName", "ItemId", "InstanceId", "ItemDataJsonStr", "StartIndex", "EndIndex", "Type" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AllShareItemData), global::Romsg.AllShareItemData.Parser, new[]{ "ChannelIndex", "SendType", "SenderId", "Data" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.LocationLinkData), global::Romsg.LocationLinkData.Parser, new[]{ "Content", "MapId", "X", "Y", "Z", "StartIndex", "EndIndex", "Type" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MentionedLinkData), global::Romsg.MentionedLinkData.Parser, new[]{ "ReplyTargetId", "ReplyChannelIndex", "StartIndex", "EndIndex", "Type" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildToolPermissionCastInfo), global::Romsg.GuildToolPermissionCastInfo.Parser, new[]{ "WartimeToolType" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BattleShoutInfo), global::Romsg.BattleShoutInfo.Parser, new[]{ "PlayerName", "NpcCfgID" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildCampFireAddAccelerant), global::Romsg.GuildCampFireAddAccelerant.Parser, new[]{ "PlayerName" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildCampFireLuckyPlayer), global::Romsg.GuildCampFireLuckyPlayer.Parser, new[]{ "PlayerName", "Level" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildCampFireBossKiller), global::Romsg.GuildCampFireBossKiller.Parser, new[]{ "PlayerName" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MvpKillerNotify), global::Romsg.MvpKillerNotify.Parser, new[]{ "MvpId", "PlayerName" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MvpRefreshNotify), global::Romsg.MvpRefreshNotify.Parser, new[]{ "MvpId", "MapId" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.NpcShoutInfo), global::Romsg.NpcShoutInfo.Parser, new[]{ "NpcConfigId", "NpcPointId", "MapId", "NpcEntityId", "NpcCampIndex", "TargetId", "TargetCamp" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MapShoutInfo), global::Romsg.MapShoutInfo.Parser, new[]{ "MapId", "MapEntityId", "Stage" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerShoutInfo), global::Romsg.PlayerShoutInfo.Parser, new[]{ "PlayerId", "PlayerCamp", "TargetId", "TargetCamp" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildCustomizeInfo), global::Romsg.GuildCustomizeInfo.Parser, new[]{ "GuildId", "GuildName", "Level", "JoinLevelLimit", "Content", "HeadIcon", "HelperCount", "HelperMaxCount", "PlayerId", "MemberName", "Official", "TeamId", "MemberName2" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AdventureGroupCustomizeInfo), global::Romsg.AdventureGroupCustomizeInfo.Parser, new[]{ "Token", "PlayerName", "AdventGroupName" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChatCustomizeDada), global::Romsg.ChatCustomizeDada.Parser, new[]{ "SoundTransmission", "DungeonClearData", "FriendGiftData", "DupgeonGatherData", "GuildToolPermissionCastInfo", "IntParams", "BattleInfo", "TreasureBoss", "AddAccelerantInfo", "LuckyPlayerInfo", "BossKiller", "Params", "MvpRefresh", "MvpKiller", "AuctionSucceedInfo", "NpcShoutInfo", "MapShoutInfo", "PlayerShoutInfo", "OnePieceBoardCast", "GuildCustomizeData", "AdventGroupData" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.OnePieceMapBroadCast), global::Romsg.OnePieceMapBroadCast.Parser, new[]{ "MapIds" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AuctionSucceedInfo), global::Romsg.AuctionSucceedInfo.Parser, new[]{ "PlayerName", "ItemId" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TreasureBossInfo), global::Romsg.TreasureBossInfo.Parser, new[]{ "PlayerName", "MapId" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChatParameter), global::Romsg.ChatParameter.Parser, new[]{ "Params", "Type" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.IMSDKUserSigReq), global::Romsg.IMSDKUserSigReq.Parser, null, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.IMSDKUserSigRsp), global::Romsg.IMSDKUserSigRsp.Parser, new[]{ "Result", "UserSig", "SdkAppID", "ExpireTime" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.JoinChatChannelReq), global::Romsg.JoinChatChannelReq.Parser, new[]{ "GroupId" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.JoinChatChannelRsp), global::Romsg.JoinChatChannelRsp.Parser, new[]{ "Result", "Req" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MutePlayerInChannelNotify), global::Romsg.MutePlayerInChannelNotify.Parser, new[]{ "ChatChannelGroupId", "IsMute" }, null, null, null, null)
                }));
        }
        #endregion

    }
}

#endregion Designer generated code
