/*
 * Marks a property in the designer with a validation result, using the result's message as its
 * text and an 8x8 icon picked by severity.
 */
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing;
using Vallalia.ComponentModel.Design;
using Vallalia.Properties;

namespace Vallalia.ComponentModel.Design
{
    internal class ValidatorUIItem : PropertyValueUIItem
    {
        private readonly ValidationResult result;
        private readonly Image image;

        /// <summary>
        /// The base always receives the info icon; the Image override below returns the severity
        /// icon instead.
        /// </summary>
        internal ValidatorUIItem(ValidationResult result, PropertyValueUIItemInvokeHandler clickHandler)
            : base(Resources.Info_8x8, clickHandler, result.Message)
        {
            this.result = result;

            // Warning and Error get their own icons; any other result falls back to the info icon.
            switch (result.Result)
            {
                case ValidationResult.Results.Warning:
                    image = Resources.Warning8x8;
                    break;
                case ValidationResult.Results.Error:
                    image = Resources.Error8x8;
                    break;
                default:
                    image = Resources.Info_8x8;
                    break;
            }
        }

        public ValidationResult Result
        {
            get { return result; }
        }

        public override Image Image
        {
            get
            {
                return image;
            }
        }
    }
}
