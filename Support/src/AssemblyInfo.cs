using System.Runtime.CompilerServices;

// The tests make a language manager without a WPF application.
[assembly: InternalsVisibleTo("Support.Tests")]
