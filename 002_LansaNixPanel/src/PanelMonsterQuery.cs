/*
 * Carries monster search filters (text, element, race, size, rank, level range) plus paging.
 */
namespace LansaNix.Panel;

public sealed record PanelMonsterQuery(
    string Text,
    int Element,
    int Race,
    int Size,
    string Rank,
    int MinLevel,
    int MaxLevel,
    int Page,
    int PageSize);
