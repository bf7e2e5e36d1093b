/*
 * Immutable record of a siege window's start, end and running flag.
 */
namespace LansaNix.Panel;

public sealed record PanelSiegeWindow(
    DateTimeOffset Start,
    DateTimeOffset End,
    bool Running);
