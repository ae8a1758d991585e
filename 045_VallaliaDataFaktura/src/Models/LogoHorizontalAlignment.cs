/*
 * Serializable left, center or right placement; its default is Left.
 */
using System;

namespace Vallalia.Data.Faktura.Models
{
    [Serializable]
    public enum LogoHorizontalAlignment
    {
        Left,

        Center,

        Right
    }
}
