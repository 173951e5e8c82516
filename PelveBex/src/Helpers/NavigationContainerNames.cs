namespace PelveBex.Helpers
{
    /// <summary>
    /// Names the app's two root navigation containers are registered under.
    /// </summary>
    public static class NavigationContainerNames
    {
        public const string AuthenticationContainer = "AuthenticationContainer";
        public const string MainContainer = "MainContainer";
    }
}
