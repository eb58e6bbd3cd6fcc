namespace Le.Helpers
{
    public static class NavigationHelper
    {
        /// <summary>
        /// Whether navigation waits for a process to finish
        /// </summary>
        public static bool IsLocked { get; set; }

        public static void UnlockProcess()
        {
            IsLocked = false;
        }
    }
}
