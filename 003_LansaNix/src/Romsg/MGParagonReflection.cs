/*
 * Builds the protobuf file descriptor for ten paragon-level request and response messages once, in
 * the static constructor, and exposes it through Descriptor. The descriptor bytes are decoded from
 * embedded base64 text and paired with the CLR type, parser and property names of each message.
 */
using Google.Protobuf.Reflection;

namespace Romsg
{
	public static class MGParagonReflection
	{
		/// <summary>
		/// Assigned only by the static constructor, which the runtime finishes before any member is
		/// read, so Descriptor never returns it unset.
		/// </summary>
		private static FileDescriptor descriptor;

		public static FileDescriptor Descriptor => descriptor;

		static MGParagonReflection()
		{
			// The twelve chunks are one base64 string split for length; a malformed chunk makes
			// FromBase64String throw, which fails type initialization.
			byte[] descriptorData = global::System.Convert.FromBase64String(string.Concat(new string[12]
			{
				"ChBNR19QYXJhZ29uLnByb3RvEgVyb21zZyI8ChxQYXJhZ29uTGV2ZWxBbGxv", "Y2F0ZVBvaW50UmVxEgwKBHNsb3QYASABKAUSDgoGcG9pbnRzGAIgASgFIi8K", "HVBhcmFnb25MZXZlbEFsbG9jYXRlUG9pbnRSZXNwEg4KBnJlc3VsdBgBIAEo", "BSI8ChpQYXJhZ29uTGV2ZWxSdW5lSW5zdGFsbFJlcRIMCgRzbG90GAEgASgF", "EhAKCHJ1bmVHdWlkGAIgASgDIi0KG1BhcmFnb25MZXZlbFJ1bmVJbnN0YWxs", "UmVzcBIOCgZyZXN1bHQYASABKAUiKwoZUGFyYWdvbkxldmVsUnVuZVJlbW92", "ZVJlcRIOCgZzbG90SWQYASABKAUiLAoaUGFyYWdvbkxldmVsUnVuZVJlbW92", "ZVJlc3ASDgoGcmVzdWx0GAEgASgFIhkKF1BhcmFnb25MZXZlbFJlc2V0QWxs", "UmVxIioKGFBhcmFnb25MZXZlbFJlc2V0QWxsUmVzcBIOCgZyZXN1bHQYASAB", "KAUiLAoaUGFyYWdvbkxldmVsUmVzZXRTaW5nbGVSZXESDgoGc2xvdElkGAEg", "ASgFIi0KG1BhcmFnb25MZXZlbFJlc2V0U2luZ2xlUmVzcBIOCgZyZXN1bHQY", "ASABKAViBnByb3RvMw=="
			}));
			// The empty dependency array declares no imported files. Each GeneratedClrTypeInfo
			// entry must line up, by position, with a message in the decoded bytes, and its names
			// with that message's fields. A null name list marks a message with no fields.
			descriptor = FileDescriptor.FromGeneratedCode(descriptorData, new FileDescriptor[0], new GeneratedClrTypeInfo(null, null, new GeneratedClrTypeInfo[10]
			{
				new GeneratedClrTypeInfo(typeof(ParagonLevelAllocatePointReq), ParagonLevelAllocatePointReq.Parser, new string[2] { "Slot", "Points" }, null, null, null, null),
				new GeneratedClrTypeInfo(typeof(ParagonLevelAllocatePointResp), ParagonLevelAllocatePointResp.Parser, new string[1] { "Result" }, null, null, null, null),
				new GeneratedClrTypeInfo(typeof(ParagonLevelRuneInstallReq), ParagonLevelRuneInstallReq.Parser, new string[2] { "Slot", "RuneGuid" }, null, null, null, null),
				new GeneratedClrTypeInfo(typeof(ParagonLevelRuneInstallResp), ParagonLevelRuneInstallResp.Parser, new string[1] { "Result" }, null, null, null, null),
				new GeneratedClrTypeInfo(typeof(ParagonLevelRuneRemoveReq), ParagonLevelRuneRemoveReq.Parser, new string[1] { "SlotId" }, null, null, null, null),
				new GeneratedClrTypeInfo(typeof(ParagonLevelRuneRemoveResp), ParagonLevelRuneRemoveResp.Parser, new string[1] { "Result" }, null, null, null, null),
				new GeneratedClrTypeInfo(typeof(ParagonLevelResetAllReq), ParagonLevelResetAllReq.Parser, null, null, null, null, null),
				new GeneratedClrTypeInfo(typeof(ParagonLevelResetAllResp), ParagonLevelResetAllResp.Parser, new string[1] { "Result" }, null, null, null, null),
				new GeneratedClrTypeInfo(typeof(ParagonLevelResetSingleReq), ParagonLevelResetSingleReq.Parser, new string[1] { "SlotId" }, null, null, null, null),
				new GeneratedClrTypeInfo(typeof(ParagonLevelResetSingleResp), ParagonLevelResetSingleResp.Parser, new string[1] { "Result" }, null, null, null, null)
			}));
		}
	}
}
