/*
 * Template group that also lists its FBKorrBaustein entries as a typed binding list.
 */
using Vallalia.ComponentModel;

namespace DrariRia
{
    public interface IFBVorlagenGruppeBausteine : IFBVorlagenGruppe
    {
        BindingListView<FBKorrBaustein> VorlagenBausteine { get; }
    }
}
