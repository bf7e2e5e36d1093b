/*
 * Immutable gift code snapshot compared by value: reward attachments and text, use limits, an
 * optional start and expiry window, a disabled flag, creator details, and the current use count.
 */
using System;
using System.Collections.Generic;

namespace LansaNix.Panel;

public sealed record PanelGiftCode(string Code, IReadOnlyList<PanelMailAttachment> Rewards, string RewardText, long MaxUses, long PerAccount, DateTimeOffset? Starts, DateTimeOffset? Expires, bool Disabled, string CreatedBy, DateTimeOffset Created, string Note, long Uses, string State);
