namespace obmeno.Util
{
    public static class CountChar
    {
        /// <summary>
        /// How often the character occurs in the text.
        /// </summary>
        public static int getCountofChar(string text, char character)
        {
            int count = 0;
            foreach (char c in text)
            {
                if (c == character)
                    count++;
            }

            return count;
        }
    }
}
