/*
 * Positional record holding Tag, Version, Folder, a Bytes count, the Sha256 string, a Staged
 * timestamp, Platform and Archive.
 */
using System;

namespace LansaNix.Server.Updates;

internal sealed record StagedRecord(string Tag, string Version, string Folder, long Bytes,
                                    string Sha256, DateTimeOffset Staged, string Platform, string Archive);
