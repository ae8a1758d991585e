/*
 * Entry point that passes the command-line arguments unchanged to Host.RunPiped.
 */
using IFilterTextReader;

namespace x64FilterReader
{
    static class Program
    {
        static void Main(string[] args)
        {
            Host.RunPiped(args);
        }
    }
}
