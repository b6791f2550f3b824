// What net48 lacks of the .NET 7+ library that 001's linked files call: C# 14 extension members (in namespace System,
// which every file uses) and the index and range types the compiler needs for ^1 and [5..].
namespace System
{
    internal static class NetMembers
    {
        extension(decimal)
        {
            public static bool IsInteger(decimal value) => value == decimal.Truncate(value);
        }

        extension(IO.File)
        {
            public static Threading.Tasks.Task WriteAllTextAsync(string path, string contents)
            {
                IO.File.WriteAllText(path, contents);
                return Threading.Tasks.Task.CompletedTask;
            }
        }

        extension(string text)
        {
            public string[] Split(string separator) => text.Split([separator], StringSplitOptions.None);
        }
    }

    internal readonly struct Index(int value, bool fromEnd = false)
    {
        public int GetOffset(int length) => fromEnd ? length - value : value;
        public static implicit operator Index(int value) => new(value);
    }

    internal readonly struct Range(Index start, Index end)
    {
        public Index Start => start;
        public Index End => end;
    }
}
