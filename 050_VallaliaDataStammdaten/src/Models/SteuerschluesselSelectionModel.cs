/*
 * Holds a Steuerschlüssel for selection lists; for Number 19 and Name "X", FullName gives "19 -
 * X".
 */
using System;

namespace Vallalia.Data.Stammdaten.Models
{
    [Serializable]
    public class SteuerschluesselSelectionModel
    {
        public long Id { get; set; }
        public int Number { get; set; }
        public string Name { get; set; }
        public string FullName => $"{Number} - {Name}";

        public bool? IsAllowedSts { get; set; }
    }
}
