using System;
using System.Collections.Generic;
using System.Windows;

namespace Vallalia.Core.UI.Builders
{
	/// <summary>
	/// What ConfigureCoreUi hands to the providers and to the caller: the WPF application and the
	/// resource dictionaries merged into it.
	/// </summary>
	public sealed class CoreUiBuilderContext
	{
		private readonly List<string> _resources = new List<string>();

		public CoreUiBuilderContext(Application application)
		{
			Application = application ?? throw new ArgumentNullException(nameof(application));
		}

		public Application Application { get; }

		/// <summary>
		/// The resources added so far, in order.
		/// </summary>
		public IReadOnlyList<string> Resources => _resources;

		/// <summary>
		/// Merges the resource dictionary at <paramref name="xamlResource"/> (a pack URI or a relative
		/// one) into the application's resources; one already added is not added again.
		/// </summary>
		public void AddResource(string xamlResource)
		{
			if (string.IsNullOrWhiteSpace(xamlResource)) throw new ArgumentException("Die Ressource muss angegeben sein.", nameof(xamlResource));
			if (_resources.Contains(xamlResource)) return;

			_resources.Add(xamlResource);
			Application.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(xamlResource, UriKind.RelativeOrAbsolute) });
		}
	}
}
