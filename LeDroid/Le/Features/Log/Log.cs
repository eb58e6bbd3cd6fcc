/*
 * Writes error lines to standard error in the form "E/tag: message", optionally followed by the
 * method and line in parentheses.
 */
using System;

namespace Le.Features.Log
{
    public static class Log
    {
        public static void Error(string tag, string message)
        {
            Console.Error.WriteLine($"E/{tag}: {message}");
        }

        public static void Error(string tag, string message, string method, int line)
        {
            Console.Error.WriteLine($"E/{tag}: {message} ({method}:{line})");
        }
    }
}
