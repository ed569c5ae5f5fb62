namespace WorkSpacesClient.Windows.InSession.Pcoip
{
    /// <summary>
    /// System.Math has no Clamp on .NET Framework; this namespace's code takes it from here.
    /// </summary>
    internal static class Math
    {
        public static int Clamp(int value, int min, int max)
        {
            return value < min ? min : value > max ? max : value;
        }
    }
}
