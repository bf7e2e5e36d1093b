namespace LansaNix.Panel;

/// <summary>The body of a refused API request: the sentence the page shows.</summary>
internal sealed record PageError<T>(T Error);

/// <summary>The body of an API request that answers with a single value.</summary>
internal sealed record Result<T>(T Value);
