using System.Collections.Generic;

namespace LansaNix.Panel;

/// <summary>드롭다운 옵션 하나 (예: 아이템 종류/등급).</summary>
public sealed record PanelOption(long Id, string Name);

/// <summary>아이템 도감 조회 조건 (검색문, 종류·등급 필터, 레벨 범위, 페이지).</summary>
public sealed record PanelItemQuery(
    string Text,
    int Type,
    int Quality,
    int MinLevel,
    int MaxLevel,
    int Page,
    int PageSize);

/// <summary>아이템 도감 목록의 한 행. Icon·MaxLevel·Variants는 선택(폴백: "" / 0 / 1).</summary>
public sealed record PanelItemSummary(
    long Id,
    string Name,
    int Type,
    string TypeName,
    string SubType,
    int Quality,
    string QualityName,
    int Level,
    string Icon = "",
    int MaxLevel = 0,
    int Variants = 1);

/// <summary>아이템 도감 한 페이지(필터 드롭다운용 종류·등급 목록 포함).</summary>
public sealed record PanelItemPage(
    IReadOnlyList<PanelItemSummary> Items,
    int Total,
    int Page,
    int PageSize,
    IReadOnlyList<PanelOption> Types,
    IReadOnlyList<PanelOption> Qualities);

/// <summary>스탯 한 행 (이름과 값).</summary>
public sealed record PanelStat(string Name, string Value);
