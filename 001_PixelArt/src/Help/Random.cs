namespace Help
{
    public static class Random
    {
        static readonly System.Random _random = new System.Random();

        /// <summary>
        /// A whole number from min up to, but not including, max.
        /// </summary>
        public static int Next(int min, int max)
        {
            return _random.Next(min, max);
        }
    }
}
