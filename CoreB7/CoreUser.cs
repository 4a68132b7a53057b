namespace CoreB7
{
    /// <summary>
    /// Syncs the signed-in user's data with the server.
    /// </summary>
    public static class CoreUserSync
    {
        public static void Check_Sync_Init()
        {
        }

        /// <summary>
        /// Sends the device's push token to the server while a user is signed in.
        /// </summary>
        public static void Send_Push_Token(string Push_Token)
        {
        }
    }

    /// <summary>
    /// Sign-in and account pages of the core.
    /// </summary>
    public static class CoreUser
    {
        public static bool Open_Core_Page(string Page_Navigation_Name)
        {
            return false;
        }
    }
}
