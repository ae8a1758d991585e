namespace Vallalia.Kanzlei.Scan.VallaliaSmartFix {
    using System.Web.Services;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void UpdateCreateKreditorenCompletedEventHandler(object sender, UpdateCreateKreditorenCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void UpdateCreateKreditorenExCompletedEventHandler(object sender, UpdateCreateKreditorenExCompletedEventArgs e);
}
