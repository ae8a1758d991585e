/*
 * Designer loader that loads nothing: BeginLoad at once reports a successful finish to the host
 * with no error collection, and Flush is rejected with NotSupportedException.
 */
namespace DrariRia.Design
{
    using System;
    using System.ComponentModel.Design;
    using System.ComponentModel.Design.Serialization;

    class BaseObjectDesignerLoader : DesignerLoader
    {
        public override void BeginLoad(IDesignerLoaderHost host)
        {
            host.EndLoad(string.Empty, true, null);
        }

        public override void Flush()
        {
            throw new NotSupportedException();
        }

        // Nothing is loaded, so there is nothing to release.
        public override void Dispose()
        {
        }
    }
}
