/*
 * Base for report sections. Each section belongs to one report, which is given at construction and
 * is never null, and it keeps its own list of value parse providers; RegisterValueParseProvider
 * appends to that list without null or duplicate checks.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Common.Reporting
{
    public abstract class SectionBase : ISection
    {
        public XamlReport Report { get; private set; }

        protected IList<IValueParseProvider> ValueParseProviders { get; } = new List<IValueParseProvider>();

        public string? Name { get; set; }

        protected SectionBase(XamlReport report)
        {
            if (report == null)
            {
                throw new ArgumentNullException(nameof(report));
            }
            Report = report;
        }

        public void RegisterValueParseProvider(IValueParseProvider provider)
        {
            this.ValueParseProviders.Add(provider);
        }
    }
}
