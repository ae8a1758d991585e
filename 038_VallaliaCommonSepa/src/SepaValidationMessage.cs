/*
 * Holds one validation finding as a severity level plus text. The three public factories differ
 * only in the level they pass to one private helper, so callers can filter by level.
 */
namespace Vallalia.Common.Sepa
{
    public class SepaValidationMessage
    {
        public SepaValidationMessageLevel Level { get; set; }

        public string Message { get; set; }

        public static SepaValidationMessage CreateInformation(string message)
        {
            return CreateMessage(SepaValidationMessageLevel.Information, message);
        }

        public static SepaValidationMessage CreateWarning(string message)
        {
            return CreateMessage(SepaValidationMessageLevel.Warning, message);
        }

        public static SepaValidationMessage CreateError(string message)
        {
            return CreateMessage(SepaValidationMessageLevel.Error, message);
        }

        /// <summary>
        /// Sets both properties through an object initializer with no checks, so a null or empty
        /// message is stored as given.
        /// </summary>
        private static SepaValidationMessage CreateMessage(SepaValidationMessageLevel level, string message)
        {
            return new SepaValidationMessage {Level = level, Message = message};
        }
    }
}
