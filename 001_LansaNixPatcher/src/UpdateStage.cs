/*
 * Defines the five named stages of an update, from scanning through committing.
 */
using System.Security.Cryptography;
using System.Text.Json;
using ZstdSharp;

namespace LansaNix.Patcher;

public enum UpdateStage { Scanning, Downloading, Assembling, Verifying, Committing }
