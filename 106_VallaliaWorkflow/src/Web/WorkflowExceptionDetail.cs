using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Vallalia.Workflow.Web
{
    /// <summary>
    /// Represents information about an exception.
    /// </summary>
    [DataContract]
    public class WorkflowExceptionDetail
    {
        [DataMember]
        private readonly string message;

        /// <summary>
        /// Null when built from a WorkflowException or the public constructor.
        /// </summary>
        [DataMember]
        private readonly string typeName;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowExceptionDetail"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public WorkflowExceptionDetail(string message)
        {
            this.message = message;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowExceptionDetail"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="typeName">The name of the exception type.</param>
        private WorkflowExceptionDetail(string message, string typeName)
            : this(message)
        {
            this.typeName = typeName;
        }

        /// <summary>
        /// Creates and initializes a new <see cref="WorkflowExceptionDetail"/> instance.
        /// </summary>
        /// <param name="exception">The <see cref="WorkflowException"/> to base the <see cref="WorkflowExceptionDetail"/> on.</param>
        /// <returns>A new <see cref="WorkflowExceptionDetail"/> instance.</returns>
        public static WorkflowExceptionDetail FromException(WorkflowException exception)
        {
            // A null exception or a null message both raise ArgumentNullException. No type name is
            // stored, so ToException yields a WorkflowException.
            string message = exception?.Message;
            if (message == null)
            {
                throw new ArgumentNullException("exception");
            }
            return new WorkflowExceptionDetail(message);
        }

        /// <summary>
        /// Creates and initializes a new <see cref="WorkflowExceptionDetail"/> instance.
        /// </summary>
        /// <param name="exception">The <see cref="Exception"/> to base the <see cref="WorkflowExceptionDetail"/> on.</param>
        /// <returns>A new <see cref="WorkflowExceptionDetail"/> instance.</returns>
        public static WorkflowExceptionDetail FromException(Exception exception)
        {
            Type type = exception?.GetType();
            if (type == null)
            {
                throw new ArgumentNullException("exception");
            }
            Type exceptionType = type;
            // The assembly-qualified name lets Type.GetType find types outside the calling
            // assembly and the core library.
            return new WorkflowExceptionDetail(exception.Message, exceptionType.AssemblyQualifiedName);
        }

        /// <summary>
        /// Returns an <see cref="Exception"/> which will contain the information
        /// of the <see cref="WorkflowExceptionDetail"/>.
        /// </summary>
        /// <returns>Type: <see cref="Exception"/>.
        /// An <see cref="Exception"/> which will contain the information of
        /// the <see cref="WorkflowExceptionDetail"/>.
        /// </returns>
        public Exception ToException()
        {
            if (!string.IsNullOrEmpty(this.typeName))
            {
                // Type.GetType returns null instead of throwing when the name or its assembly
                // cannot be resolved on this side, so an unknown type falls back to
                // WorkflowException.
                Type type = Type.GetType(this.typeName, false);
                if (type != null && typeof(Exception).IsAssignableFrom(type))
                {
                    // Only types with a public constructor taking a single string can be rebuilt;
                    // any other type falls back as well.
                    ConstructorInfo constructor = type.GetConstructor(new Type[] { typeof(string) });
                    if (constructor != null)
                    {
                        ConstructorInfo constructorInfo = constructor;
                        object[] args = new string[] { this.message };
                        return (Exception)constructorInfo.Invoke(args);
                    }
                }
            }
            // Only the message crosses the boundary, so stack trace and inner exceptions are not
            // carried.
            return new WorkflowException(this.message);
        }
    }
}
