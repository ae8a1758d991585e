/*
 * Defines a fixed catalogue of capture tasks, each pairing a byte-sized enum code with a German
 * display label. The constructor is private, so instances come only from the static properties at
 * the end of the class. Each of those properties builds a new object on every read. The codes are
 * grouped by tens: 10s for debtor scans, 20s for creditor scans, 30s for cost scans, 40 for
 * import, 50s for editing and reloading, and 60 for transfer.
 */
namespace Vallalia.Kanzlei.Scan
{
    internal class DocumentAllocToDo 
    {

        /// TodoListe für Erfassung
        /// </summary>
        internal enum ToDoEnum : byte { Nothing, ScanDebitorMultiPage = 10, ScanDebitorSinglePage = 11, ScanKreditorMultiPage = 20, ScanKreditorSinglePage = 21, ScanKostenMultiPage = 30, ScanKostenSinglePage = 31, ImportDocuments = 40, AutoEditSinglePage = 50, EditMultiPage = 51, ReloadDocuments = 52, TransferDocuments = 60 }
        
         /// <summary>
         /// Holds the task code; because the enum is backed by byte, every code must stay within 0
         /// to 255.
         /// </summary>
         private ToDoEnum _id;
         private string _name;

         /// <summary>
         /// Private, so only the static properties below can create instances; their labels are all
         /// non-null literals.
         /// </summary>
         private DocumentAllocToDo(ToDoEnum id, string name)
         {
             _id = id;
             _name = name;
         }

         public ToDoEnum Id
         {
             get
             {
                 return _id;
             }
         }

         public string Name{
             get{
                 return _name;
             }
         }

         /// <summary>
         /// Returns the label, so anything that displays an instance through ToString shows the
         /// German text rather than the type name.
         /// </summary>
         public override string ToString()
         {
             return _name;
         }

         #region Statische Konstruktoren

         /// <summary>
         /// Every getter returns a fresh instance, so two reads are never the same reference;
         /// compare tasks by Id.
         /// </summary>
         public static DocumentAllocToDo Nothing
         {
             get
             {
                 return new DocumentAllocToDo(ToDoEnum.Nothing, "Keine Aktion durchführen");
             }
         }

         public static DocumentAllocToDo ScanDebitorenMultiPage
         {
             get
             {
                 return new DocumentAllocToDo(ToDoEnum.ScanDebitorMultiPage, "Kundenrechnungen");
             }
         }

         /// <summary>
         /// Shares its label with the multi-page variant, so Name cannot tell them apart; only Id
         /// does (11 vs 10).
         /// </summary>
         public static DocumentAllocToDo ScanDebitorenSinglePage
         {
             get
             {
                 return new DocumentAllocToDo(ToDoEnum.ScanDebitorSinglePage, "Kundenrechnungen");
             }
         }

         public static DocumentAllocToDo ScanKreditorenMultiPage
         {
             get
             {
                 return new DocumentAllocToDo(ToDoEnum.ScanKreditorMultiPage, "Lieferantenrechnungen");
             }
         }

         /// <summary>
         /// For scan tasks, the units digit marks the page mode: 0 is multi-page and 1 is
         /// single-page (21 here).
         /// </summary>
         public static DocumentAllocToDo ScanKreditorenSinglePage
         {
             get
             {
                 return new DocumentAllocToDo(ToDoEnum.ScanKreditorSinglePage, "Lieferantenrechnungen");
             }
         }

         public static DocumentAllocToDo ScanKostenMultiPage
         {
             get
             {
                 return new DocumentAllocToDo(ToDoEnum.ScanKostenMultiPage, "Kostenbelege");
             }
         }

         public static DocumentAllocToDo ScanKostenSinglePage
         {
             get
             {
                 return new DocumentAllocToDo(ToDoEnum.ScanKostenSinglePage, "Kostenbelege");
             }
         }
         
         public static DocumentAllocToDo ImportDocuments
         {
            get
             {
                return new DocumentAllocToDo(ToDoEnum.ImportDocuments, "Import von Dokumenten aus fremden Verzeichnissen");
             }
         }

         /// <summary>
         /// Here the digit pattern is reversed: multi-page editing is 51 and automatic single-page
         /// editing is 50.
         /// </summary>
         public static DocumentAllocToDo EditMultiPageDocuments
         {
             get
             {
                 return new DocumentAllocToDo(ToDoEnum.EditMultiPage, "Mehrseitige Belege erstellen");
             }
         }

         public static DocumentAllocToDo AutoEditSinglePageDocuments
         {
             get
             {
                 return new DocumentAllocToDo(ToDoEnum.AutoEditSinglePage, "Einseitige Belege automatisch erstellen");
             }
         }

         public static DocumentAllocToDo ReloadDocuments
         {
             get
             {
                 return new DocumentAllocToDo(ToDoEnum.ReloadDocuments, "Dokumente neu einlesen");
             }
         }

         /// <summary>
         /// The property name differs from its enum member, TransferDocuments (60).
         /// </summary>
         public static DocumentAllocToDo Transfer
         {
             get
             {
                 return new DocumentAllocToDo(ToDoEnum.TransferDocuments, "Dokumente ins Portal transferieren");
             }
         }


         #endregion


    }
}
