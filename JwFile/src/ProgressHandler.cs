/*
 * Callback type that receives an integer percent and returns a bool to native callers.
 */
using System.Runtime.InteropServices;

/// <summary>
/// U1 marshals the returned bool as a single byte instead of the default four-byte Win32 BOOL.
/// </summary>
[return: MarshalAsAttribute(UnmanagedType.U1)]
public delegate bool ProgressHandler(int percent);
