namespace CoreB7
{
    /// <summary>
    /// Operating system codes for CoreConfig.Operation_System; 0 means "detect".
    /// </summary>
    public static class CoreDevice
    {
        public const int Android = 1;
        public const int iOS = 2;
    }
}
