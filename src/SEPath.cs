namespace KanKikuchi.AudioManager
{
    /// <summary>
    /// Paths of the game's sound effects.
    /// </summary>
    public static class SEPath
    {
        public const string SE = "SE/";
        public const string OPENMENU = "SE/openmenu";
        public const string SWITCHKEY = "SE/switchkey";
        public const string MONOOTO = "SE/monooto";
    }
}
