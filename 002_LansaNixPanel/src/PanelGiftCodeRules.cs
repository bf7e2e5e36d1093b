/*
 * Immutable gift code rules: rewards, int use limits, optional start and expiry times, and a note.
 */
using System;
using System.Collections.Generic;

namespace LansaNix.Panel;

public sealed record PanelGiftCodeRules(IReadOnlyList<PanelMailAttachment> Rewards, int MaxUses, int PerAccount, DateTimeOffset? Starts, DateTimeOffset? Expires, string Note);
