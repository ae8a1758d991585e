/*
 * Holds an editable copy of a firma's standard release list and exposes it as two boolean flags
 * for radio-button binding. Load clones the firma's list, so edits stay off the original until
 * Commit copies the Aktiv flags back, matched by FreizugebendeFirmaId. Each setter raises
 * PropertyChanged for both flags, then ReleaseChanged, so the owning control can refresh its grid.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;


namespace DrariRia.Controls.Edit {
  partial class EditFirmenfreigabeControl {

    public class ViewModel : INotifyPropertyChanged {
      public event EventHandler<EventArgs> ReleaseChanged;

      /// <summary>
      /// Replaced on each Load, by an empty list when no firma is given or by a clone otherwise, so
      /// bindings must be pointed at the new instance afterwards.
      /// </summary>
      public StandardFirmafreigaben Freigaben { get; private set; }

      internal Firma EditCurrentFirma { get; private set; }

      private Firma CurrentFirma { get; set; }


      /// <summary>
      /// False until Load has run; after that it reports the clone's Changed flag, not that of the
      /// firma's own list.
      /// </summary>
      internal bool HasChanges { get { return Freigaben?.Changed ?? false; } }

      public bool IsGlobal {
        get {
          var freigaben = Freigaben;
          // With no list loaded, both this flag and HasDefinedFirms report true.
          if (freigaben == null)
            return true;
          return !freigaben.GetAktive().Any();
        }
        set {
          // The binding writes false to the option being unchecked; only the true write acts, so
          // one click runs GlobalRelease once.
          if (!value)
            return;

          Freigaben.GlobalRelease();

          OnPropertyChanged("IsGlobal");
          OnPropertyChanged("HasDefinedFirms");
          OnReleaseChanged();
        }
      }

      public bool HasDefinedFirms {
        get {
          var freigaben = Freigaben;
          if (freigaben == null)
            return true;
          return freigaben.GetAktive().Any();
        }
        set {
          if (!value)
            return;

          // With no firma loaded there is no id to release for, so checking this option changes
          // nothing and raises no events.
          if (EditCurrentFirma == null)
            return;
          Freigaben.ReleaseForFirmaId(EditCurrentFirma.Id);

          OnPropertyChanged("HasDefinedFirms");
          OnPropertyChanged("IsGlobal");
          OnReleaseChanged();
        }
      }

      internal void Load(Vallalia.ManagerPool pool, Firma firma) {
        if (firma == null) {
          EditCurrentFirma = null;
          Freigaben = new StandardFirmafreigaben(null);
        } else {
          CurrentFirma = pool.CurrentFirma;
          EditCurrentFirma = firma;

          // Loading before cloning keeps the clone from being taken of a list that was never
          // filled.
          if (!EditCurrentFirma.StandardFirmafreigabenLoaded)
            pool.GetManager<FirmaManager>().LoadStandardFirmafreigaben(EditCurrentFirma);

          Freigaben = DeepClone(EditCurrentFirma.StandardFirmafreigaben);
        }

        OnPropertyChanged("IsGlobal");
        OnPropertyChanged("HasDefinedFirms");
      }

      internal void Commit() {
        if (Freigaben == null)
          return;

        // Only Aktiv is copied back; clone entries with no match in the firma's list are skipped.
        foreach (StandardFirmafreigabe freigabe in Freigaben) {
          StandardFirmafreigabe editFreigabe = EditCurrentFirma.StandardFirmafreigaben.Find(x => x.FreizugebendeFirmaId == freigabe.FreizugebendeFirmaId);

          if (editFreigabe != null)
            editFreigabe.Aktiv = freigabe.Aktiv;
        }
      }

      /// <summary>
      /// Round-trips through BinaryFormatter, so the object graph must be serializable or Serialize
      /// throws.
      /// </summary>
      private static T DeepClone<T>(T obj) {
        using (var ms = new MemoryStream()) {
          var formatter = new BinaryFormatter();
          formatter.Serialize(ms, obj);
          ms.Position = 0;

          return (T)formatter.Deserialize(ms);
        }
      }

      protected virtual void OnReleaseChanged() {
        var handler = ReleaseChanged;
        if (handler != null)
          handler(this, EventArgs.Empty);
      }

      // PropertyChanged-Ereignishandler. 
      public event PropertyChangedEventHandler PropertyChanged;

      protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) {
        if (PropertyChanged != null)
          PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
  }
}
