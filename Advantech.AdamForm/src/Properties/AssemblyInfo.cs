using System.Runtime.CompilerServices;

// The tests reach the secure-mode protocol helpers (internal) directly.
[assembly: InternalsVisibleTo("AdamNET.Tests")]
