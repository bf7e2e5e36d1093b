/*
 * Immutable value record for one deleted character: id, name, class, level, deletion time and
 * name-free flag.
 */
namespace LansaNix.Panel;

public sealed record PanelDeletedCharacter(
    long Id,
    string Name,
    string Class,
    int Level,
    DateTimeOffset Deleted,
    bool NameFree);
