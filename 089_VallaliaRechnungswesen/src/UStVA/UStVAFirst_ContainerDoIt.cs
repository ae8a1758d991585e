/*
 * Starts with two empty, mutable maps of UStVAKorrektur, one keyed by int and one by Guid, which
 * callers fill. The properties themselves cannot be replaced.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen.UStVA
{
    [Serializable()]
    public sealed class UStVAFirst_ContainerDoIt : UStVAFirst_ContainerBase

    {
        public UStVAFirst_ContainerDoIt()
        {
            this.LoeschenPoolUStVAZeitraeume = new Dictionary<int, UStVAKorrektur>();
            this.Korrekturen = new Dictionary<Guid, UStVAKorrektur>();
        }

        public Dictionary<int, UStVAKorrektur> LoeschenPoolUStVAZeitraeume { get; }

        public Dictionary<Guid, UStVAKorrektur> Korrekturen { get; }
    }
}
