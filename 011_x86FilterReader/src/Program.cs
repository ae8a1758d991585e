/*
 * Entry point that passes its command-line arguments unchanged to Host.RunPiped.
 */
using IFilterTextReader;

namespace x86FilterReader
{
    static class Program
    {
        static void Main(string[] args)
        {
            Host.RunPiped(args);
        }
    }
}
