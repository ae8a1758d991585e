/*
 * Collects validation findings for the person edit control. CheckInstance wraps a caller's message
 * dictionary in a ValidationData value and passes it to internValidate, which asks every
 * registered validator about one instance and appends Confirm and Error results to
 * validationResults. The dictionary records which messages each result kind has already produced,
 * so repeated calls sharing it report each text only once per kind.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;

using DALC.Framework;
using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.Framework;
using DrariRia.BusinessLogic;
using DrariRia.Setting;
using DrariRia.Abstractions;
using System.Runtime.InteropServices;

using static DrariRia.EditControlExtension;

namespace DrariRia.Controls.Edit
{
    /// <summary>
    /// Steuerelement für Eingabe der Person in die Stammdaten
    /// </summary>
    public partial class EditPersonControl : EditBaseControl
    {
        private delegate void ValidateDelegate(BaseObject instance, PropertyDescriptor parentProperty);

        /// <summary>
        /// None comes first, so it is the value 0 that an unset TabPages holds by default.
        /// </summary>
        enum TabPages
        {
            None,
            Allgemein,
            Ehegatte,
            Anschrift,
            Kinder,
            Eltern,
            Beziehungen,
            Bankverbindung,
            Kontakte,
            Steuern,
            Betreuungsdaten
        }

        private void internValidate(BaseObject instance, PropertyDescriptor parentProperty, ref ValidationData data)
        {
            foreach (IBaseObjectValidator validator in ValidatorService.Validators)
            {
                foreach (var validationResult in validator.Validate(instance, parentProperty))
                {
                    // Results of any other kind are dropped here and never reach
                    // validationResults.
                    if (validationResult.Result.In(ValidationResult.Results.Confirm, ValidationResult.Results.Error))
                    {
                        // The indexer needs entries for both Confirm and Error in messageCheck, or
                        // it throws KeyNotFoundException; a text already seen as Confirm can still
                        // be added once as Error.
                        if (data.messageCheck[validationResult.Result].Contains(validationResult.Message) == false)
                        {
                            this.validationResults.Add(validationResult);
                            data.messageCheck[validationResult.Result].Add(validationResult.Message);
                        }
                    }
                }
            }
        }

        /// <summary>Runs the validators on one instance, with the messages already reported shared (InvokeValidators).</summary>
        private void CheckInstance(BaseObject instance, PropertyDescriptor parentProperty, Dictionary<ValidationResult.Results, List<string>> messageCheck)
        {
            var data = new ValidationData { messageCheck = messageCheck };
            internValidate(instance, parentProperty, ref data);
        }

        [StructLayout(LayoutKind.Auto)]
        private struct ValidationData
        {
            /// <summary>
            /// Holds a reference to the caller's dictionary, so lists filled through it stay
            /// visible after the call returns.
            /// </summary>
            public Dictionary<ValidationResult.Results, List<string>> messageCheck;
        }
    }
}
