using System;
using System.Windows;
using Vallalia.Core.UI.Resources;

namespace Vallalia.Core.UI.Attributes
{
    /// <summary>
    /// Vallalia-Attribut, um in Enums (Fields) auf eine Vektorgraphik zu verweisen durch Angabe des Resource-Schlüssels.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class VectorGraphicAttribute : Attribute
    {
        public string VectorIcon { get; private set; }

        public VectorGraphicAttribute(string vectorTextResourceKey)
        {
            //Ich nehme einen Resourcen Key auf um einen Exception im Falle eines falschen Resourcen Key besser steuern zu können.
            //Der Standard Wert ist das Fragezeichen
            if (string.IsNullOrEmpty(vectorTextResourceKey))
            {
                // An empty or missing key falls back to the question mark resource.
                vectorTextResourceKey = VectorTextResource.QuestionMark;
            }

            // An unknown key yields null from the resource manager rather than an exception.
            this.VectorIcon = VectorTextResource.ResourceManager.GetString(vectorTextResourceKey);
        }
    }
}
