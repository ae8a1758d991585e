/*
 * Application message carrying a read-only copy of command-line arguments. The parameterless
 * constructor takes the current process's arguments, whose first element is the program file name.
 */
namespace Vallalia.ApplicationServices
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    [Serializable]
    public class CommandLineMessage : ApplicationMessage
    {
        ReadOnlyCollection<string> arguments;

        public CommandLineMessage()
            : this(Environment.GetCommandLineArgs())
        { }

        public CommandLineMessage(string[] arguments)
        {
            List<string> list;

            if(arguments == null)
                list = new List<string>();
            else
                list = new List<string>(arguments);
            
            // The list copies the array, so later changes to the caller's array don't show here,
            // and a null array gives an empty collection rather than null.
            this.arguments = list.AsReadOnly();
        }

        public ReadOnlyCollection<string> Arguments
        {
            get { return this.arguments; }
        }
    }
}
