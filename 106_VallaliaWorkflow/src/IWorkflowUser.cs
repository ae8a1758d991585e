/*
 * Read-only user description that callers compare through IEquatable<IWorkflowUser>. It carries an
 * AccountType, several numeric ids, name strings and WPF display data.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Vallalia.Security;

namespace Vallalia.Workflow
{
    public interface IWorkflowUser : IEquatable<IWorkflowUser>
    {
        AccountType Type { get; }
        long Id { get; }
        int Nummer { get; }
        string Initialen { get; }
        string ShortName { get; }
        string NameVorname { get; }
        long SbId { get; }
        long WebId { get; }
        string NummerNameVorname { get; }
        string DbKennung { get; }

        bool IsActive { get; }
        bool IsCurrentUser { get; }
        string TooltipPersonType { get; }
        string UserIcon { get; }
        Brush IconBrush { get; }

        /// <summary>
        /// The property has no setter, but ICollection still lets callers add or remove
        /// WorkflowFirma entries on the returned instance.
        /// </summary>
        ICollection<WorkflowFirma> Firmen { get; }
    }
}
