/*
 * Wraps one permission record for a user or a group as a bindable row, exposing the five
 * permission flags as booleans that keep a fixed chain: Read, Write, Create, DeleteDocuments,
 * Delete. Granting a right also grants every right below it, and revoking a right also revokes
 * every right above it, through setters that call each other one step at a time. Every real change
 * sets Changed and raises PropertyChanged for each affected property, and Data exposes the
 * underlying record to internal callers.
 */
using System;
using System.ComponentModel;

using Vallalia.Security;

using DrariRia;


namespace Vallalia.Kanzlei
{
	/// <summary>
	/// PermissionItem
	/// </summary>
   public class ProzPermissionItem : INotifyPropertyChanged, ICloneable
   {
      public event PropertyChangedEventHandler  PropertyChanged;

      /// <summary>
      /// Both internal constructors funnel through here, so an item always holds a non-null entity
      /// and record. If Delete is present without DeleteDocuments, the flag is added directly to
      /// the record, without setting Changed or raising an event.
      /// </summary>
      private ProzPermissionItem(IEntity entity, ProzPermissionData permission)
      {
         this.entity     = entity     ?? throw new ArgumentNullException("entity");
         this.data       = permission    ?? throw new ArgumentNullException("permission");

         if (MayDelete && !MayDeleteDocuments)
         {
            // This is covered by the Delete permission anyway
            this.data.Permission |= ProzPermission.DeleteDocuments;
         }
      }

      internal ProzPermissionItem(Sachbearbeiter sb, ProzPermissionData permission)
         :
         this((IEntity)sb, permission)
      {
      }

      internal ProzPermissionItem(UserGroup gruppe, ProzPermissionData permission)
         :
         this((IEntity)gruppe, permission)
      {
      }

      private void OnPropertyChanged(string propertyName)
      {
         PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
      }

      public IEntity Entity
      {
         get { return this.entity; }
      }

      /// <summary>
      /// Returns null when the entity is a group; Gruppe behaves the same way for a user.
      /// </summary>
      public Sachbearbeiter Sb
      {
         get { return this.entity as Sachbearbeiter; }
      }

      public UserGroup Gruppe
      {
         get { return this.entity as UserGroup; }
      }

      public AccountType EntityType
      {
         get { return this.entity.EntityType; }
      }

      public string EntityTypeName
      {
         get { return this.entity.TypeName; }
      }

      public string Name
      {
         get { return this.entity.Name; }
      }

      public long Nummer
      {
         get { return this.entity.Nummer; }
      }

      /// <summary>
      /// Only the Read flag is checked, because the setters make every higher right depend on Read.
      /// </summary>
      public bool IsEmpty
      {
         get { return !MayRead; }
      }

      public string ReportMail
      {
         get { return this.data.MailReportAddress; }
         set
         {
            // Assigning the current value does nothing, so Changed stays as it was.
            if (this.data.MailReportAddress != value)
            {
               this.data.MailReportAddress = value;

               Changed = true;

               OnPropertyChanged(nameof(ReportMail));
            }
         }
      }

      public bool MayRead
      {
         get { return (this.data.Permission & ProzPermission.Read) == ProzPermission.Read; }
         set
         {
            // Granting Read has no cascade, because it is the bottom of the chain.
            if (value)
            {
               if (!this.data.Permission.HasFlag(ProzPermission.Read))
               {
                  this.data.Permission |= ProzPermission.Read;
                  Changed = true;
                  OnPropertyChanged(nameof(MayRead));
               }
            }
            else
            {
               if (this.data.Permission.HasFlag(ProzPermission.Read))
               {
                  this.data.Permission &= ~ProzPermission.Read;

                  Changed = true;
                  OnPropertyChanged(nameof(MayRead));

                  // The cascade runs upward one step at a time. Clearing Read on a record holding
                  // all five rights clears Write, then Create, then DeleteDocuments, then Delete.
                  MayWrite = false;
               }
            }
         }
      }

      public bool MayWrite
      {
         get { return (this.data.Permission & ProzPermission.Write) == ProzPermission.Write; }
         set
         {
            if (value)
            {
               if (!this.data.Permission.HasFlag(ProzPermission.Write))
               {
                  this.data.Permission |= ProzPermission.Write;
                  Changed = true;
                  OnPropertyChanged(nameof(MayWrite));
                  // Granting Write also grants Read. Each setter cascades only when its flag
                  // actually changes, so the recursion stops at the first right that is already
                  // set.
                  MayRead = true;
               }
            }
            else
            {
               if (this.data.Permission.HasFlag(ProzPermission.Write))
               {
                  this.data.Permission &= ~ProzPermission.Write;

                  Changed = true;
                  OnPropertyChanged(nameof(MayWrite));

                  // Revoking Write removes Create and, through that setter, every right above it.
                  MayCreate = false;
               }
            }
         }
      }

      public bool MayCreate
      {
         get { return (this.data.Permission & ProzPermission.Create) == ProzPermission.Create; }
         set
         {
            if (value)
            {
               if (!this.data.Permission.HasFlag(ProzPermission.Create))
               {
                  this.data.Permission |= ProzPermission.Create;

                  Changed = true;
                  OnPropertyChanged(nameof(MayCreate));

                  // Create requires Write, and through that setter Read as well.
                  MayWrite = true;
               }
            }
            else
            {
               if (this.data.Permission.HasFlag(ProzPermission.Create))
               {
                  this.data.Permission &= ~ProzPermission.Create;

                  Changed = true;
                  OnPropertyChanged(nameof(MayCreate));

                  // Revoking Create removes DeleteDocuments and therefore Delete too.
                  MayDeleteDocuments = false;
               }
            }
         }
      }

      public bool MayDeleteDocuments
      {
         get { return (this.data.Permission & ProzPermission.DeleteDocuments) == ProzPermission.DeleteDocuments; }
         set
         {
            if (value)
            {
               if (!this.data.Permission.HasFlag(ProzPermission.DeleteDocuments))
               {
                  this.data.Permission |= ProzPermission.DeleteDocuments;

                  Changed = true;
                  OnPropertyChanged(nameof(MayDeleteDocuments));

                  // Granting DeleteDocuments pulls in Create, Write and Read.
                  MayCreate = true;
               }
            }
            else
            {
               if (this.data.Permission.HasFlag(ProzPermission.DeleteDocuments))
               {
                  this.data.Permission &= ~ProzPermission.DeleteDocuments;

                  Changed = true;
                  OnPropertyChanged(nameof(MayDeleteDocuments));

                  // Losing DeleteDocuments also removes Delete, which depends on it.
                  MayDelete = false;
               }
            }
         }
      }

      public bool MayDelete
      {
         get { return (this.data.Permission & ProzPermission.Delete) == ProzPermission.Delete; }
         set
         {
            if (value)
            {
               if (!this.data.Permission.HasFlag(ProzPermission.Delete))
               {
                  this.data.Permission |= ProzPermission.Delete;

                  Changed = true;
                  OnPropertyChanged(nameof(MayDelete));

                  // Granting Delete on an empty record raises five events in this order:
                  // MayDelete, MayDeleteDocuments, MayCreate, MayWrite, MayRead.
                  MayDeleteDocuments = true;
               }
            }
            else
            {
               // Revoking Delete has no cascade, because it is the top of the chain.
               if (this.data.Permission.HasFlag(ProzPermission.Delete))
               {
                  this.data.Permission &= ~ProzPermission.Delete;

                  Changed = true;
                  OnPropertyChanged(nameof(MayDelete));
               }
            }
         }
      }

      /// <summary>
      /// Set to true by every setter that changes the record. No setter in this class resets it;
      /// only internal callers can clear it.
      /// </summary>
      public bool Changed
      {
         get
         {
            return this.changed;
         }
         internal set
         {
            this.changed = value;
         }
      }

      internal ProzPermissionData Data
      {
         get { return this.data; }
      }

      /// <summary>
      /// Copies the record and builds a new item over the same entity, so edits to the clone leave
      /// this item's flags alone. The copy starts with Changed false, and the constructor's Delete
      /// rule is applied to it again.
      /// </summary>
      public object Clone()
      {
         return new ProzPermissionItem(this.entity, (ProzPermissionData)this.data.Clone());
      }

      private readonly IEntity entity;

      private readonly ProzPermissionData data;

      private bool changed;
   }
}
