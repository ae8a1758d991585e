/*
 * Lets a handler return an object for the given arguments, with InstanceSearched recording whether
 * a result was provided.
 */
using System;

namespace Vallalia.Beratung
{
    public class BausteinDynamicInstanceEventArgs : EventArgs
    {
        private Object instance;
        private bool instanceSearched;
        private readonly IBausteinDynamicInstanceArguments arguments;

        public BausteinDynamicInstanceEventArgs(IBausteinDynamicInstanceArguments arguments)
        {
            this.arguments = arguments;
        }

        public IBausteinDynamicInstanceArguments Arguments
        {
            get { return arguments; }
        }

        public Object Instance
        {
            get { return instance; }
            set
            {
                // Setting Instance also sets InstanceSearched to whether the value is non-null, so
                // assigning null resets it to false. To force it true after a null result, set
                // InstanceSearched after Instance.
                instance = value;
                instanceSearched = (value != null);
            }
        }

        public bool InstanceSearched
        {
            get { return instanceSearched; }
            set { instanceSearched = value; }
        }
    }
}
