/*
 * Positional record pairing Kind, From, To and By strings with an At timestamp, compared by value.
 */
using System;

namespace LansaNix.Server.Updates;

internal sealed record PendingRecord(string Kind, string From, string To, string By, DateTimeOffset At);
