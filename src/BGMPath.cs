namespace KanKikuchi.AudioManager
{
    /// <summary>
    /// Paths of the game's music.
    /// </summary>
    public static class BGMPath
    {
        public const string CHASER = "BGM/chaser";
    }
}
