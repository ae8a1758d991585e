using Galvira.Swift;

namespace Galvira.FinTS {
/// <summary>
/// Assembles a reclassification order.
/// </summary>
/// <remarks>
/// FinReclassificationBuilder constructs a reclassification order, usually for
/// one or more securities positions, binding the values and creating a
/// complete order segment for a message.
/// </remarks>
public class FinReclassificationBuilder : FinSingOrderBuilder {

	//----------

	/// <summary>
	/// Constructs a new reclassification order factory.
	/// </summary>
	/// <param name="aContact">Communications parameters.</param>
	public FinReclassificationBuilder(FinContact aContact) : base(aContact) {
		FinOrderSegmentInfo[] vSegmentInfos = {
			new FinOrderSegmentInfo("HKUMB", "HIUMBS", 2, 300),
			new FinOrderSegmentInfo("HKUMB", "HIUMBS", 1, 220),
			};
		Init(vSegmentInfos);
	}

	//----------

}

}
