namespace LansaNix.Patcher;

/// <summary>One unit of forward motion, reported for both chunk downloads and reconstructions.</summary>
/// <param name="Stage">What is happening.</param>
/// <param name="BytesDone">Bytes processed so far.</param>
/// <param name="BytesTotal">Bytes expected in total.</param>
/// <param name="File">The file being worked on, if any.</param>
public readonly record struct UpdateProgress(UpdateStage Stage, long BytesDone, long BytesTotal, string? File = null);
