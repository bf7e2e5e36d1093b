namespace LansaNix.Panel;

/// <summary>A refused account request the user should see.</summary>
public sealed class PanelRefusalException(string message) : Exception(message);

/// <summary>An item that can be chosen, with its name and icon.</summary>
public sealed record PanelItemChoice(long Id, string Name, string Icon = "");

/// <summary>Who a message reaches.</summary>
public sealed record PanelMailTarget(
    string Kind,
    string Name,
    bool OnlineOnly,
    int MinLevel);

/// <summary>Who a message would reach.</summary>
public sealed record PanelMailRecipients(
    int Count,
    IReadOnlyList<string> Sample);

public sealed record PanelMailAttachment(int Item, int Count);

/// <summary>A message and whatever it carries.</summary>
public sealed record PanelMail(
    string Title,
    string Text,
    string Sender,
    IReadOnlyList<PanelMailAttachment> Attachments);

public sealed record PanelMailResult(int Delivered, int Failed);
