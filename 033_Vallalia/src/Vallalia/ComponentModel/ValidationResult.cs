/*
 * Holds an immutable validation outcome: a Results severity, a message, the checked BaseObject and
 * an optional property descriptor. The public constructors require an instance and a defined enum
 * value. The private constructor creates the shared Ok and None results, which have an empty
 * message and a null Instance. The descriptor is not serialized, so a deserialized result has a
 * null Descriptor.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
namespace Vallalia.ComponentModel
{
    [Serializable]
    [DebuggerDisplay("{Result} {Message}")]
    public class ValidationResult
    {
        /// <summary>
        /// None is 0 and the later members take 1 to 7 in order of declaration, so inserting a
        /// member would renumber every member after it.
        /// </summary>
        [Serializable]
        public enum Results { None = 0, Ok, Info, Warning, Error, Confirm, EntryFault, Advice, } // guess: Confirm, EntryFault and Advice (used by 095 EditPersonControl) appended
        /// <summary>
        /// These shared results have a null Instance, which the public constructors never allow.
        /// </summary>
        public static readonly ValidationResult Ok = new ValidationResult(Results.Ok);
		public static readonly ValidationResult None = new ValidationResult(Results.None);
        /// <summary>
        /// A shared zero-length array for methods that report no results.
        /// </summary>
        public static readonly ValidationResult[] Empty = Array.Empty<ValidationResult>();
        private readonly Results result;
        private readonly string message;
        private readonly BaseObject instance;
        [NonSerialized]
        private readonly PropertyDescriptor descriptor;

        public ValidationResult(BaseObject instance, Results result, string message)
            :this(instance, null, result, message)
        {
        } // end constructor

        public ValidationResult(BaseObject instance, PropertyDescriptor descriptor, Results result, string message)
        {
            this.instance = instance ?? throw new ArgumentNullException(nameof(instance));
            // Casts such as (Results)99 fail this check and raise InvalidEnumArgumentException.
            if (!Enum.IsDefined(typeof(Results), result))
                throw new InvalidEnumArgumentException(nameof(result), (int)result, typeof(Results));

            this.result = result;
            this.message = message;
            this.descriptor = descriptor;
        } // end constructor

        private ValidationResult(Results result)
        {
            this.result = result;
            message = String.Empty;
        } // end constructor

        public string Message
        {
            get
            { 
                return message; 
            } // end get
        } // end Message
        
        /// <summary>
        /// The attribute only informs designers and serializers; it does not set the field.
        /// </summary>
        [DefaultValue(Results.None)]
        public Results Result
        {
            get 
            { 
                return result; 
            } // end get
        } // end Result

        [Browsable(false)]
        public BaseObject Instance
        {
            get
            {
                return instance;
            } // end get
        } // end Instance

        [Browsable(false)]
        public PropertyDescriptor Descriptor
        {
            get
            {
                return descriptor;
            } // end get
        } // end Descriptor
    }

}
