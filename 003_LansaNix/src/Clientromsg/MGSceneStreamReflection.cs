/*
 * Builds the protobuf file descriptor for the scene stream messages once and exposes it through a
 * read-only property. The static constructor decodes embedded Base64 descriptor bytes, then binds
 * them to the MapElement and MapInfo classes and their parsers, so reflection over those messages
 * works from first use of this class.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
namespace Clientromsg {

  /// <summary>Holder for reflection information generated from MGSceneStream.proto</summary>
  public static class MGSceneStreamReflection {
    #region Descriptor
        /// <summary>
        /// Assigned only in the static constructor; callers read it through Descriptor.
        /// </summary>
        private static pbr::FileDescriptor descriptor;

        public static pbr::FileDescriptor Descriptor {
            get { return descriptor; }
        }

        /// <summary>
        /// The runtime runs this before any member of the class is first accessed, so Descriptor
        /// sees the built value.
        /// </summary>
        static MGSceneStreamReflection()
        {
            // Throws FormatException if the joined text is not valid Base64.
            byte[] descriptorData = global::System.Convert.FromBase64String(
                string.Concat(
                  "ChRNR19TY2VuZVN0cmVhbS5wcm90bxILY2xpZW50cm9tc2ci+gEKCk1hcEVs",
                  "ZW1lbnQSGQoRbV9rV29ybGRNYXRyaXg0WDQYASADKAISFAoMbV9rTWVzaFBh",
                  "dGhzGAIgAygJEhgKEG1fa01hdGVyaWFsUGF0aHMYAyADKAkSHQoVbV9MaWdo",
                  "dG1hcFNjYWxlT2Zmc2V0GAQgAygCEiUKHW1fUmVhbHRpbWVMaWdodG1hcFNj",
                  "YWxlT2Zmc2V0GAUgAygCEhgKEG1faWxpZ2h0bWFwSW5kZXgYBiADKAUSIAoY",
                  "bV9pcmVhbHRpbWVMaWdodG1hcEluZGV4GAcgAygFEg0KBW1fa0lEGAggAygF",
                  "EhAKCG1fa1JhbmdlGAkgAygCIpYBCgdNYXBJbmZvEhAKCG1fZldpZHRoGAEg",
                  "ASgCEhEKCW1fZkhlaWd0aBgCIAEoAhIVCg1tX2lTcGxpdENvdW50GAMgASgF",
                  "Eg4KBm1faUNvbBgEIAEoBRIOCgZtX2lSb3cYBSABKAUSLwoObV9rTWFwRWxl",
                  "bWVudHMYBiADKAsyFy5jbGllbnRyb21zZy5NYXBFbGVtZW50YgZwcm90bzM="));
            // The empty array means no imported files. Each property-name list follows its
            // message's field order, which is how reflection pairs fields with properties.
            descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
                new pbr::FileDescriptor[] { },
                new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Clientromsg.MapElement), global::Clientromsg.MapElement.Parser, new[]{ "MKWorldMatrix4X4", "MKMeshPaths", "MKMaterialPaths", "MLightmapScaleOffset", "MRealtimeLightmapScaleOffset", "MIlightmapIndex", "MIrealtimeLightmapIndex", "MKID", "MKRange" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Clientromsg.MapInfo), global::Clientromsg.MapInfo.Parser, new[]{ "MFWidth", "MFHeigth", "MISplitCount", "MICol", "MIRow", "MKMapElements" }, null, null, null, null)
          }));
        }
        #endregion

  }
}

#endregion Designer generated code
