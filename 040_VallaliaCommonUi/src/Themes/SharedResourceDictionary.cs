namespace Vallalia.Common.Ui.Themes;

using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;
using System.Collections.Generic;

/// <summary>
/// Diese Klasse ist von ResourceDictionary abgeletet, erzeugt aber wenn die Source gesetzt wird ein Singleton aus dem DIctionary
/// Damit knnen fr UI Elemnte, wie Buttonleisten Teile der Dictionaries aus MainWindow genutzt werden, besonders wertvoll beim Zeichnen im Designer
/// </summary>
/// <example>
///    <SharedResourceDictionary.Source>
///        <iact:SharedResourceDictionary Source="LadeOeffnenDictionaryMenu.xaml" />
///    </SharedResourceDictionary.Source>
/// </example>
public sealed class SharedResourceDictionary : ResourceDictionary
{
    /// <summary>
    /// Keyed by the resolved URI. The first instance to load a URI becomes the shared copy, and
    /// later instances merge it. Entries are never removed.
    /// </summary>
    public static readonly Dictionary<Uri, ResourceDictionary> SharedDictionaries = [];
    private Uri _sourceUri;

    private bool? _isInDesignMode;

    /// <summary>
    /// Der zu ladende Dictionary
    /// </summary>
    /// <value>The sources.</value>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new Uri Source
    {
        // Instances that merged the shared copy have no base Source, so the URI as given is
        // reported, before any siteoforigin rewrite.
        get => base.Source ?? _sourceUri;
        set
        {
            _sourceUri = value;

            // In the designer every instance loads its own copy and the cache is bypassed.
            if (IsInDesignMode)
            {
                base.Source = value;
                return;
            }

            if (value == null)
            {
                return;
            }
            lock (((ICollection)SharedDictionaries).SyncRoot)
            {
                var baseUri = ((IUriContext)this).BaseUri;
                if (!value.IsAbsoluteUri && baseUri != null)
                    value = new Uri(baseUri, value);
                var appPath = AppDomain.CurrentDomain.BaseDirectory;
                // A siteoforigin pack URI is turned into an absolute path under the base
                // directory, but only when that directory lacks a trailing backslash. The
                // rewritten URI is also the cache key.
                if (value.ToString().StartsWith("pack://siteoforigin", StringComparison.OrdinalIgnoreCase) && !appPath.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
                    value = new Uri(AppDomain.CurrentDomain.BaseDirectory + value.LocalPath, UriKind.Absolute);

                if (!SharedDictionaries.ContainsKey(value))
                {
                    //für die Dictionaries:
                    // Schlüssel   :  Die Absolute Location des Dictionaries, auch wenn angegeben via Pack://siteoforigin
                    //                  Packt das absolute Site of Origin hier zusätzlich dazu
                    // item/value  :  Die Referendz des Dictionaries
                    base.Source = value;
                    // This instance holds the resources itself and is what later instances merge.
                    SharedDictionaries.Add(value, this);
                    return;
                }
            }

            // Later instances load nothing themselves; they share the first instance's resources,
            // so a change there is seen by all of them.
            lock (((ICollection)MergedDictionaries).SyncRoot)
            {
                //Der Singleton wird dem aktuellem Dictionary injeziert
                MergedDictionaries.Add(SharedDictionaries[value]);
            }
        }
    }

    private bool IsInDesignMode
    {
        get
        {
            return (bool)(_isInDesignMode ??= DesignerProperties.GetIsInDesignMode(new DependencyObject()));
        }
    }
}
