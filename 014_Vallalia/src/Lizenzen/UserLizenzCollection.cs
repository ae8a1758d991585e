/*
 * Loads a signed XML license for one user into a two-level lookup, feature ID then remote mandant
 * ID, and answers license checks from it. LoadXml always clears first and records its outcome in
 * State. CheckLizenz and GetLicensedMandantenIds read State first, so only state Ok reaches the
 * per-mandant lookup. WebFeatureComparer orders features by tree: a parent before its descendants,
 * features under the same parent by name, ignoring case.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml;

namespace Vallalia.Lizenzen
{
	[Serializable]
	[DebuggerDisplay("ProgCount: {dict.Count}, Count: {Count} ausgestellt am: {AusgestelltAm}, gültig bis: {ValidUntil}")]
	[DataContract]
	public class UserLizenzCollection : IEnumerable<UserLizenz>
	{
		/// <summary>
		/// Each feature/mandant pair holds at most one license.
		/// </summary>
		[DataMember] private readonly Dictionary<int, Dictionary<long, UserLizenz>> dict; // FeatureID, MandID

		public UserLizenzCollection()
		{
			this.dict = new Dictionary<int, Dictionary<long, UserLizenz>>();
		}

		[DataMember]
		public LicenseState State { get; set; }

		[DataMember]
		public DateTime ValidUntil { get; private set; }

		[DataMember]
		public DateTime AusgestelltAm { get; private set; }

		public void Clear()
		{
			this.dict.Clear();
			// None is the state CheckLizenz reports as result None.
			this.State = LicenseState.None;
			this.ValidUntil = DateTime.MinValue;
			this.AusgestelltAm = DateTime.MinValue;
		}

		public LicenseState LoadXml(long userId, string license)
		{
			this.Clear();
			// Null or empty input leaves State None.
			if (String.IsNullOrEmpty(license)) { return this.State; }
			// The literal "empty" means a valid license without entries: unlimited validity, State
			// Empty, reported by CheckLizenz as ProgNotLicensed.
			if (license == "empty")
			{
				this.ValidUntil = DateTime.MaxValue;
				return this.State = LicenseState.Empty;
			}
			try
			{
				// Whitespace is preserved so the document VerifySignature checks matches the
				// received text.
				var doc = new XmlDocument { PreserveWhitespace = true };
				doc.LoadXml(license);
				if (!LicenseEncoder.VerifySignature(doc))
				{
					return this.State = LicenseState.Corrupt;
				}
				// A license issued for another user counts as Corrupt, like a bad signature.
				if (doc.DocumentElement.GetLongAttribute("userId") != userId)
				{
					return this.State = LicenseState.Corrupt;
				}

				this.ValidUntil = doc.DocumentElement.GetDateAttribute("gültigBis");
				// ValidUntil is set before this test, so callers see the expiry date even for
				// Outdated; the last valid day itself still passes.
				if (DateTime.Today > this.ValidUntil)
				{
					return this.State = LicenseState.Outdated;
				}
				this.AusgestelltAm = doc.DocumentElement.GetDateTimeAttribute("ausgestelltAm");

				foreach (XmlElement progNode in doc.GetElementsByTagName("Prog"))
				{
					var featureId = progNode.GetIntAttribute("id");
					var featureName = progNode.GetAttribute("name");
					var dict = new Dictionary<long, UserLizenz>();
					// Add throws on a duplicate Prog id or a duplicate Mand id within one Prog;
					// the catch turns that into Corrupt.
					this.dict.Add(featureId, dict);

					// GetElementsByTagName searches all descendants of progNode, not just its
					// direct children.
					foreach (XmlElement mandNode in progNode.GetElementsByTagName("Mand"))
					{
						var remoteMandId = mandNode.GetLongAttribute("id");
						var von = mandNode.GetDateAttribute("von");
						var bis = mandNode.GetDateAttribute("bis");
						var maximum = mandNode.GetIntAttribute("Anzahl");

						var lizenz = new UserLizenz
						{
							FeatureId = featureId,
							FeatureName = featureName,
							RemoteMandId = remoteMandId,
							BeginntAm = von,
							MaxCount = maximum
						};
						lizenz.SetEndetAm(bis);
						dict.Add(lizenz.RemoteMandId, lizenz);
					}
				}

				return this.State = LicenseState.Ok;
			}
			catch (Exception ex)
			{
				// Any failure, such as malformed XML or a missing or unreadable attribute, is
				// logged and becomes Corrupt instead of propagating.
				Trace.TraceError("Fehler beim Deserialisieren der Lizenz: {0}", ex);
				return this.State = LicenseState.Corrupt;
			}
		}

		public LicenseCheckResult CheckLizenz(WebFeatureId featureId, long mandantId, int anzahl)
		{
			switch (this.State)
			{
				case LicenseState.Corrupt: return LicenseCheckResult.LicenceCorrupt;
				case LicenseState.Outdated: return LicenseCheckResult.LicenseExpired;
				case LicenseState.KanzleiDisabled: return LicenseCheckResult.KanzleiGesperrt;
				case LicenseState.ServiceDisabled: return LicenseCheckResult.Ok; // Prüfung wird erst bei Abrechnung stattfinden
				case LicenseState.Empty: return LicenseCheckResult.ProgNotLicensed;

				case LicenseState.Ok:
					break;
				case LicenseState.None:
				default:
					return LicenseCheckResult.None;
			}
			if (!this.dict.TryGetValue((int)featureId, out var mandantenDict))
			{
				return LicenseCheckResult.ProgNotLicensed;
			}
			if (!mandantenDict.TryGetValue(mandantId, out var lic))
			{
				return LicenseCheckResult.MandNotLicensed;
			}
			var today = DateTime.Today;
			// Both ends are inclusive: today equal to BeginntAm or EndetAm passes.
			if (lic.BeginntAm > today || today > lic.EndetAm)
			{
				return LicenseCheckResult.LicenseExpired;
			}
			// MaxCount 0 or less means no limit; with MaxCount 5, anzahl 5 passes and anzahl 6
			// gives MaxCountReached.
			if ((lic.MaxCount > 0) && (anzahl > lic.MaxCount))
			{
				return LicenseCheckResult.MaxCountReached;
			}
			return LicenseCheckResult.Ok;
		}

		public IEnumerable<long> GetLicensedMandantenIds(WebFeatureId featureId)
		{
			// As an iterator, these checks run when enumeration starts, not when the method is
			// called.
			if (this.State != LicenseState.Ok) { yield break; }
			if (!this.dict.TryGetValue((int)featureId, out var mand)) { yield break; }

			var today = DateTime.Today;
			foreach (var kvp in mand)
			{
				// The same inclusive date window as CheckLizenz.
				if (kvp.Value.BeginntAm > today) continue;
				if (kvp.Value.EndetAm < today) continue;
				yield return kvp.Key;
			}
		}

		public int Count
		{
			get
			{
				// Counts licenses across all features, not features; the debugger display shows
				// both.
				var count = 0;
				foreach (var dict in this.dict.Values)
				{
					count += dict.Count;
				}
				return count;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public IEnumerator<UserLizenz> GetEnumerator()
		{
			foreach (var dict in this.dict.Values)
			{
				foreach (var lic in dict.Values)
				{
					yield return lic;
				}
			}
		}
	}

	internal class WebFeatureComparer : Comparer<WebFeature>
	{
		public static readonly WebFeatureComparer Default = new WebFeatureComparer();

		private WebFeatureComparer()
		{
		}

		/// <summary>
		/// Identical references give 0 and null sorts first. When one side is deeper, the deeper
		/// side climbs to its parent, and an ancestor sorts before its own descendants.
		/// </summary>
		public override int Compare(WebFeature x, WebFeature y)
		{
			if (ReferenceEquals(x, y)) return 0;
			if (x == null) return -1;
			if (y == null) return 1;
			// Same parent reference, including two root features, so the names decide in the
			// current culture, ignoring case.
			if (ReferenceEquals(x.Parent, y.Parent))
			{
				return StringComparer.CurrentCultureIgnoreCase.Compare(x.Name, y.Name);
			}
			// x is a root and y is not: x's own child sorts after it, otherwise y climbs one
			// level.
			if (x.Parent == null) // y.Parent!=null
			{
				if (ReferenceEquals(x, y.Parent))
				{
					return -1;
				}
				return Compare(x, y.Parent);
			}
			if (y.Parent == null) // x.Parent!=null
			{
				if (ReferenceEquals(x.Parent, y))
				{
					return 1;
				}
				return Compare(x.Parent, y);
			}

			var dx = x.Level;
			var dy = y.Level;
			int cp;
			// Climbing x gives 0 only when x's ancestor is y, and then x, as the descendant, sorts
			// after it; e.g. x with x.Parent == y yields 1.
			if (dx > dy)
			{
				cp = Compare(x.Parent, y);
				return cp == 0 ? 1 : cp;
			}
			if (dx < dy)
			{
				cp = Compare(x, y.Parent);
				return cp == 0 ? -1 : cp;
			}
			// At equal depth the parents' order decides, and names decide only when the parents
			// compare equal.
			cp = Compare(x.Parent, y.Parent);
			if (cp != 0)
			{
				return cp;
			}

			return StringComparer.CurrentCultureIgnoreCase.Compare(x.Name, y.Name);
		}
	}
}
