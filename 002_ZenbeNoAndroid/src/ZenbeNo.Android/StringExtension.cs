namespace ZenbeNo.Droid
{
    public static class StringExtension
    {
        //Last tail_length characters of source (all of it when shorter)
        public static string GetLast(this string source, int tail_length)
        {
            if (tail_length >= source.Length)
                return source;
            return source.Substring(source.Length - tail_length);
        }
    }
}
