/*
 * Sealed exception that takes only a message, which its primary constructor passes to Exception.
 */
using System;

namespace LansaNix.Server.Updates;

public sealed class UpdateException(string message) : Exception(message);
