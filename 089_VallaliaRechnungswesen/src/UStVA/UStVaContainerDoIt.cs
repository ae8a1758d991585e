/*
 * Holds two UStVAKorrektur maps, one keyed by int and one by guid, created empty; callers fill
 * them through the get-only properties.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen.UStVA
{
    [Serializable]
    public sealed class UStVaContainerDoIt : UStVaContainerBase
    {
        public UStVaContainerDoIt()
        {
            this.LoeschenPoolUStVAZeitraeume = new Dictionary<int, UStVAKorrektur>();
            this.Korrekturen = new Dictionary<Guid, UStVAKorrektur>();
        }

        public Dictionary<int, UStVAKorrektur> LoeschenPoolUStVAZeitraeume { get; }
        public Dictionary<Guid, UStVAKorrektur> Korrekturen { get; }

    } // class
} // ns
