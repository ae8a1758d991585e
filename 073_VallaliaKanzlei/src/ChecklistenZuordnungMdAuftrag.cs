/*
 * Concrete checklist assignment type that inherits every member unchanged from
 * ChecklistenZuordnungBase.
 */
using Vallalia.Stamm.Kanzlei;

namespace Vallalia.Kanzlei
{
	public class ChecklistenZuordnungMdAuftrag : ChecklistenZuordnungBase
	{
	}
}
