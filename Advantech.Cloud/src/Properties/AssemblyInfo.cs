using System.Runtime.CompilerServices;

// The tests reach the presenters and helpers that are internal to this assembly.
[assembly: InternalsVisibleTo("AdamNET.Tests")]
