/*
 * Positional record grouping a timestamp with Kind, From, To, By and Detail strings, compared by
 * value.
 */
using System;

namespace LansaNix.Server.Updates;

internal sealed record HistoryRecord(DateTimeOffset Utc, string Kind, string From, string To, string By, string Detail);
