/*
 * Declares immutable form records nested in PanelSite, each a positional record whose equality
 * compares its constructor values; MailForm embeds a TargetForm, and MailForm and GiftCodeForm
 * both carry lists of PanelMailAttachment.
 */
using System;
using System.Collections.Generic;

namespace LansaNix.Panel;

public sealed partial class PanelSite
{
    internal sealed partial record CodeForm(string Challenge, string Code);

    internal sealed record ScheduleForm(string Kind, int Minutes, string Reason, string Backup);

    /// <summary>
    /// HideStaff is nullable, so null remains a third state distinct from false.
    /// </summary>
    internal sealed record RankingVisibilityForm(bool? HideStaff);

    internal sealed record MaintenanceForm(bool On, string Note);

    internal sealed record RoleForm(string Account, string Role);

    internal sealed record TargetForm(string Kind, string Name, bool OnlineOnly, int MinLevel);

    /// <summary>
    /// Record equality compares Attachments by reference, so two forms holding separate lists with
    /// equal contents are not equal.
    /// </summary>
    internal sealed record MailForm(
        TargetForm Target,
        string Title,
        string Text,
        string Sender,
        List<PanelMailAttachment> Attachments,
        bool Confirm,
        int Expected);

    internal sealed partial record GiftCodeForm(
        string Codes,
        int GenerateCount,
        string Prefix,
        List<PanelMailAttachment> Rewards,
        int MaxUses,
        int PerAccount,
        DateTimeOffset? Starts,
        DateTimeOffset? Expires,
        string Note);
}
