namespace Vallalia.Common.Properties;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
internal class vallalia
{

    private static global::System.Resources.ResourceManager _resources_man;

    private static global::System.Globalization.CultureInfo _resources_culture;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal vallalia()
    {
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager
    {
        get
        {
            if ((_resources_man is null))
            {
                global::System.Resources.ResourceManager resourceMan = new global::System.Resources.ResourceManager("Vallalia.Common.Properties.vallalia", typeof(vallalia).Assembly);
                _resources_man = resourceMan;
            }
            return _resources_man;
        }
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo Culture
    {
        get
        {
            return _resources_culture;
        }
        set
        {
            _resources_culture = value;
        }
    }

    internal static string CockpitName
    {
        get
        {
            return ResourceManager.GetString("CockpitName", _resources_culture);
        }
    }

    internal static string CompanyAddress
    {
        get
        {
            return ResourceManager.GetString("CompanyAddress", _resources_culture);
        }
    }

    internal static string CompanyForm
    {
        get
        {
            return ResourceManager.GetString("CompanyForm", _resources_culture);
        }
    }

    internal static string CompanyName
    {
        get
        {
            return ResourceManager.GetString("CompanyName", _resources_culture);
        }
    }

    internal static string CompanyTitle
    {
        get
        {
            return ResourceManager.GetString("CompanyTitle", _resources_culture);
        }
    }

    internal static string EMail
    {
        get
        {
            return ResourceManager.GetString("EMail", _resources_culture);
        }
    }

    internal static string Fax
    {
        get
        {
            return ResourceManager.GetString("Fax", _resources_culture);
        }
    }

    internal static global::System.Drawing.Icon vallaliaIcon
    {
        get
        {
            object obj = ResourceManager.GetObject("vallaliaIcon", _resources_culture);
            return ((global::System.Drawing.Icon)(obj));
        }
    }

    internal static global::System.Drawing.Bitmap vallaliaLogo
    {
        get
        {
            object obj = ResourceManager.GetObject("vallaliaLogo", _resources_culture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }

    internal static string Homepage
    {
        get
        {
            return ResourceManager.GetString("Homepage", _resources_culture);
        }
    }

    internal static string Hotline
    {
        get
        {
            return ResourceManager.GetString("Hotline", _resources_culture);
        }
    }

    internal static string InfoSystemName
    {
        get
        {
            return ResourceManager.GetString("InfoSystemName", _resources_culture);
        }
    }

    internal static string Phone
    {
        get
        {
            return ResourceManager.GetString("Phone", _resources_culture);
        }
    }
}
